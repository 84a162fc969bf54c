/*
 * A mood-selection page: button handlers send a chosen mood to Middleware.Interfaces.Effect,
 * either as a fixed numeric id or as one of the CustomMood slots. While the page is visible, it
 * listens to the shared Gfp.Instance.Fireplace and returns to the navigation root once the flame
 * turns on. Size changes of the dynamic and static tab contents reset their horizontal scroll.
 * Event subscriptions are added in OnAppearing and removed in the same set in OnDisappearing.
 */
using System;
using System.ComponentModel;
using NorvaTro.Gfp.Interfaces;
using NorvaTro.Gfp.Controllers;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;
using Component = NorvaTro.Gfp.Design.Component;
namespace NorvaTro.Gfp.Hmi.Views
{
    using Gfp = NorvaTro.Gfp.Controllers.Gfp;

    public partial class MoodBottom : ContentPage
    {
        public MoodBottom()
        {
            InitializeComponent();
            // When the current effect reports IsMoodUid, the page opens on the custom tab. The
            // index is looked up with IndexOf, so the tab's position in the XAML can change
            // without breaking this.
            if(Gfp.Instance.Effect.IsMoodUid)
            {
                tabView.SelectedIndex = tabView.Items.IndexOf(tabCustom);
            }
        }
        protected override void OnAppearing()
        {
            base.OnAppearing();
            // These three subscriptions must stay paired with the removals in OnDisappearing.
            // Otherwise the singleton Fireplace keeps a reference to this page, and the handlers
            // keep firing after it is gone.
            Gfp.Instance.Fireplace.PropertyChanged += ShowControlWhenFireplaceIsStarting;
            tabDynamic.Content.SizeChanged += Scroll;
            tabStatic.Content.SizeChanged += Scroll;
        }
        protected override void OnDisappearing()
        {
            Gfp.Instance.Fireplace.PropertyChanged -= ShowControlWhenFireplaceIsStarting;
            tabDynamic.Content.SizeChanged -= Scroll;
            tabStatic.Content.SizeChanged -= Scroll;
            // Handlers are detached before the base call, so none of them runs during the base
            // disappearing logic.
            base.OnDisappearing();
        }
        private async void ShowControlWhenFireplaceIsStarting(object sender, PropertyChangedEventArgs e)
        {
            switch(e.PropertyName)
            {
                // nameof yields the plain property name "FlameState", which is the name the
                // Fireplace's PropertyChanged event is compared against.
                case nameof(Gfp.Instance.Fireplace.FlameState):
                {
                    // Only the On state leaves this screen; every other flame state just logs
                    // and stays.
                    if(Gfp.Instance.Fireplace.FlameState.Value == FlameState.On)
                    {
                        // Pops the whole navigation stack, not just this page, once the flame is
                        // on.
                        await Navigation.PopToRootAsync();
                    }
                    else
                    {
                        Logging.Log(this, 2, 0, $"{Component.Onbekend}", LogLevel.Info, "De haard dient te starten."); ;
                    }
                    break;
                }
                default:
                {
                    // Changes to any other Fireplace property are only logged at Info level and
                    // otherwise ignored.
                    Logging.Log(this, 2, 0, $"{Component.Onbekend}", LogLevel.Info, "PropertyName '" + e.PropertyName + "' wordt niet ondersteund.");
                    break;
                }
            }
        }
        private void ShowMaintenanceExpired(object sender, EventArgs e)
        {
            // Opens the MaintenanceExpired view only when the flag is set; otherwise the event
            // does nothing.
            if(Middleware.Interfaces.FenveDex.IsMaintenanceExpired)
            {
                Application.ShowView<MaintenanceExpired>();
            }
        }
        private async void Scroll(object sender, EventArgs e)
        {
            // Both casts sit inside the try. If a tab's Content is not a ScrollView, the
            // InvalidCastException is caught and logged instead of escaping this async void
            // handler.
            try
            {
                // Scrolls to x = 0 while keeping the current ScrollY, without animation. Only the
                // horizontal position is reset when the content size changes.
                await ((ScrollView)sender).ScrollToAsync(0, ((ScrollView)sender).ScrollY, animated: false);
            }
            catch(Exception exception)
            {
                Logging.Log(this, 2, 0, $"{Component.Onbekend}", LogLevel.Error_2, $"{exception}");
            }
        }
        private void SetMoodPine(object sender, EventArgs e)
        {
            // Scene handlers pass fixed mood ids straight to Middleware.Interfaces.Effect.SetMood; the ids must match
            // what Middleware.Interfaces.Effect.SetMood expects.
            Middleware.Interfaces.Effect.SetMood(200002);
        }
        private void SetMoodCampfire(object sender, EventArgs e)
        {
            Middleware.Interfaces.Effect.SetMood(200003);
        }
        private void SetMoodBeachFire(object sender, EventArgs e)
        {
            Middleware.Interfaces.Effect.SetMood(200004);
        }
        private void SetMoodSparkyFire(object sender, EventArgs e)
        {
            Middleware.Interfaces.Effect.SetMood(200005);
        }
        private void SetMoodRelaxZen(object sender, EventArgs e)
        {
            Middleware.Interfaces.Effect.SetMood(200015);
        }
        private void SetMoodParty(object sender, EventArgs e)
        {
            Middleware.Interfaces.Effect.SetMood(200042);
        }
        private void SetMoodGraffiti(object sender, EventArgs e)
        {
            Middleware.Interfaces.Effect.SetMood(200043);
        }
        private void SetMoodHypnosis(object sender, EventArgs e)
        {
            Middleware.Interfaces.Effect.SetMood(200048);
        }
        private void SetMoodWhite(object sender, EventArgs e)
        {
            // Colour handlers pass small ids, while scene handlers pass ids in the 200000 range.
            // Both kinds go through the same SetMood call.
            Middleware.Interfaces.Effect.SetMood(100);
        }
        private void SetMoodRed(object sender, EventArgs e)
        {
            Middleware.Interfaces.Effect.SetMood(12);
        }
        private void SetMoodOrange(object sender, EventArgs e)
        {
            Middleware.Interfaces.Effect.SetMood(23);
        }
        private void SetMoodYellow(object sender, EventArgs e)
        {
            Middleware.Interfaces.Effect.SetMood(34);
        }
        private void SetMoodGreen(object sender, EventArgs e)
        {
            Middleware.Interfaces.Effect.SetMood(45);
        }
        private void SetMoodCyan(object sender, EventArgs e)
        {
            Middleware.Interfaces.Effect.SetMood(56);
        }
        private void SetMoodBlue(object sender, EventArgs e)
        {
            Middleware.Interfaces.Effect.SetMood(67);
        }
        private void SetMoodPurple(object sender, EventArgs e)
        {
            Middleware.Interfaces.Effect.SetMood(78);
        }
        private void SetMyMood1(object sender, EventArgs e)
        {
            CustomMood myMood = CustomMood.MyMood1;
            // Custom moods go through SetMyMood with the enum slot instead of a numeric id.
            Middleware.Interfaces.Effect.SetMyMood(myMood);
        }
        private void SetMyMood2(object sender, EventArgs e)
        {
            CustomMood myMood = CustomMood.MyMood2;
            Middleware.Interfaces.Effect.SetMyMood(myMood);
        }
        private void SetMyMood3(object sender, EventArgs e)
        {
            CustomMood myMood = CustomMood.MyMood3;
            Middleware.Interfaces.Effect.SetMyMood(myMood);
        }
        private void ShowMoodEdit(object sender, EventArgs e)
        {
            // The current mood id's offset from MyMoodIdBase is cast to CustomMood. For example,
            // an id 5 above the base becomes (CustomMood)5, and the editor opens only if that
            // value matches one of the three slots below.
            CustomMood myMood = (CustomMood)(Gfp.Instance.Effect.MoodId.Value - Gfp.Instance.MyMoodIdBase);
            switch(myMood)
            {
                case CustomMood.MyMood1:
                case CustomMood.MyMood2:
                case CustomMood.MyMood3:
                {
                    // Activator passes myMood as the constructor argument. MoodEdit therefore
                    // needs a public constructor accepting a CustomMood; if it has none, the call
                    // fails at runtime (MissingMethodException) rather than at compile time.
                    Application.ShowView((Page)Activator.CreateInstance(typeof(MoodEdit), myMood));
                    break;
                }
                default:
                {
                    // X4 logs the unsupported offset as four hex digits; for example, an offset of
                    // 26 is logged as 001A.
                    Logging.Log(this, 2, 0, $"{Component.Onbekend}", LogLevel.Warn, $"{nameof(myMood)} = {(int)myMood:X4} wordt niet ondersteund.");
                    break;
                }
            }
        }
        private void ShowMoodSetting(object sender, EventArgs e)
        {
            // Opens the MoodSetting view unconditionally, whatever mood is active.
            Application.ShowView<MoodSetting>();
        }
    }
}
