/*
 * Code-behind for the mood selection page, which maps button handlers to middleware mood commands.
 * The constructor opens the custom tab when the current mood is a user mood. OnAppearing
 * subscribes to fireplace property changes and to size changes of the dynamic and static tab
 * contents, and OnDisappearing removes exactly those subscriptions. Preset handlers differ only in
 * the fixed id they pass to SetMood. The custom handlers and the editor work through the
 * CustomMood values instead.
 */
using System;
using System.ComponentModel;
using Xamarin.Forms;
using NorvaTro.Gfp;
using NorvaTro.Gfp.Controllers;
using NorvaTro.Gfp.Interfaces;

namespace NorvaTro.Gfp.Hmi.Views
{
    public partial class Mood : ContentPage
    {
        public Mood()
        {
            InitializeComponent();
            // Runs after InitializeComponent so that tabView and tabCustom exist; the tab is
            // chosen by its position in Items rather than by a fixed index.
            if (Controllers.Gfp.Instance.Effect.IsMoodUid) { tabView.SelectedIndex = tabView.Items.IndexOf(tabCustom); }
        }

        protected override void OnAppearing()
        {
            base.OnAppearing();

            // Fireplace is reached through a shared instance that outlives this page, so the
            // handler must be detached in OnDisappearing or the page would still react while
            // hidden.
            Controllers.Gfp.Instance.Fireplace.PropertyChanged += ShowControlWhenFireplaceIsStarting;

            // Both tab contents share one Scroll handler, which receives the resized element as
            // sender.
            tabDynamic.Content.SizeChanged += Scroll;
            tabStatic.Content.SizeChanged += Scroll;
        }

        protected override void OnDisappearing()
        {
            // Mirrors each subscription made in OnAppearing; base.OnDisappearing is called only
            // after detaching.
            Controllers.Gfp.Instance.Fireplace.PropertyChanged -= ShowControlWhenFireplaceIsStarting;

            tabDynamic.Content.SizeChanged -= Scroll;
            tabStatic.Content.SizeChanged -= Scroll;

            base.OnDisappearing();
        }

        /// <summary>
        /// Only a change of FlameState to On pops back to the root page; other flame states and
        /// every other property name are only logged.
        /// </summary>
        private async void ShowControlWhenFireplaceIsStarting(object sender, PropertyChangedEventArgs e)
        {
            // nameof yields just the last identifier, "FlameState", so this matches the
            // PropertyName raised by the fireplace object.
            if (e.PropertyName == nameof(Controllers.Gfp.Instance.Fireplace.FlameState))
            {
                if (Controllers.Gfp.Instance.Fireplace.FlameState.Value == FlameState.On)
                {
                    await Navigation.PopToRootAsync();
                }
                else
                {
                    Logging.Log(this, 2, 0, $"{Design.Component.Onbekend}", LogLevel.Info_4, "De haard dient te starten.");
                }
            }
            else
            {
                Logging.Log(this, 2, 0, $"{Design.Component.Onbekend}", LogLevel.Info_4, $"{nameof(e.PropertyName)} '{e.PropertyName}' wordt niet ondersteund.");
            }
        }

        /// <summary>
        /// Opens the maintenance view only when the middleware flag is set; otherwise the event
        /// does nothing.
        /// </summary>
        void ShowMaintenanceExpired(object sender, EventArgs e)
        {
            if (Middleware.Interfaces.FenveDex.IsMaintenanceExpired)
            {
                Application.ShowView<MaintenanceExpired>();
            }
        }

        /// <summary>
        /// Scrolls to X = 0 while keeping the current ScrollY without animation, so a resize resets
        /// only the horizontal offset.
        /// </summary>
        private async void Scroll(object sender, EventArgs e)
        {
            // Both casts sit inside the try, so a sender that is not a ScrollView is logged
            // instead of escaping this async void handler.
            try
            {
                await ((ScrollView)sender).ScrollToAsync(0, ((ScrollView)sender).ScrollY, false);
            }
            catch (Exception ex)
            {
                Logging.Log(this, 2, 0, $"{Design.Component.Onbekend}", LogLevel.Error_2, $"{ex}");
            }
        }

        /// <summary>
        /// Each preset handler passes one literal mood id; changing a button's mood means changing
        /// only its number here.
        /// </summary>
        void SetMoodPine(object sender, EventArgs e)
        {
            Middleware.Interfaces.Effect.SetMood(200002);
        }

        void SetMoodCampfire(object sender, EventArgs e)
        {
            Middleware.Interfaces.Effect.SetMood(200003);
        }

        void SetMoodBeachFire(object sender, EventArgs e)
        {
            Middleware.Interfaces.Effect.SetMood(200004);
        }

        void SetMoodSparkyFire(object sender, EventArgs e)
        {
            Middleware.Interfaces.Effect.SetMood(200005);
        }

        void SetMoodRelaxZen(object sender, EventArgs e)
        {
            Middleware.Interfaces.Effect.SetMood(200015);
        }

        void SetMoodSeaSide(object sender, EventArgs e)
        {
            Middleware.Interfaces.Effect.SetMood(200031);
        }

        void SetMoodDesert(object sender, EventArgs e)
        {
            Middleware.Interfaces.Effect.SetMood(200034);
        }

        void SetMoodParty(object sender, EventArgs e)
        {
            Middleware.Interfaces.Effect.SetMood(200042);
        }

        void SetMoodGraffiti(object sender, EventArgs e)
        {
            Middleware.Interfaces.Effect.SetMood(200043);
        }

        void SetMoodHypnosis(object sender, EventArgs e)
        {
            Middleware.Interfaces.Effect.SetMood(200048);
        }

        void SetMoodRedDark(object sender, EventArgs e)
        {
            Middleware.Interfaces.Effect.SetMood(11);
        }

        void SetMoodRedWhite(object sender, EventArgs e)
        {
            Middleware.Interfaces.Effect.SetMood(20);
        }

        void SetMoodOrangeDark(object sender, EventArgs e)
        {
            Middleware.Interfaces.Effect.SetMood(21);
        }

        void SetMoodOrangeWhite(object sender, EventArgs e)
        {
            Middleware.Interfaces.Effect.SetMood(30);
        }

        void SetMoodYellowYellow(object sender, EventArgs e)
        {
            Middleware.Interfaces.Effect.SetMood(34);
        }

        void SetMoodGreenDark(object sender, EventArgs e)
        {
            Middleware.Interfaces.Effect.SetMood(41);
        }

        void SetMoodGreenGreen(object sender, EventArgs e)
        {
            Middleware.Interfaces.Effect.SetMood(45);
        }

        void SetMoodGreenBlue(object sender, EventArgs e)
        {
            Middleware.Interfaces.Effect.SetMood(47);
        }

        void SetMoodCyanCyan(object sender, EventArgs e)
        {
            Middleware.Interfaces.Effect.SetMood(56);
        }

        void SetMoodBlueDark(object sender, EventArgs e)
        {
            Middleware.Interfaces.Effect.SetMood(61);
        }

        void SetMoodBlueBlue(object sender, EventArgs e)
        {
            Middleware.Interfaces.Effect.SetMood(67);
        }

        void SetMoodBluePurple(object sender, EventArgs e)
        {
            Middleware.Interfaces.Effect.SetMood(68);
        }

        void SetMoodBlueWhite(object sender, EventArgs e)
        {
            Middleware.Interfaces.Effect.SetMood(70);
        }

        void SetMoodPurpleDark(object sender, EventArgs e)
        {
            Middleware.Interfaces.Effect.SetMood(71);
        }

        void SetMoodPurpleBlue(object sender, EventArgs e)
        {
            Middleware.Interfaces.Effect.SetMood(77);
        }

        void SetMoodPurplePurple(object sender, EventArgs e)
        {
            Middleware.Interfaces.Effect.SetMood(78);
        }

        void SetMoodWhiteDark(object sender, EventArgs e)
        {
            Middleware.Interfaces.Effect.SetMood(91);
        }

        void SetMoodWhiteBlue(object sender, EventArgs e)
        {
            Middleware.Interfaces.Effect.SetMood(97);
        }

        void SetMoodWhitePurple(object sender, EventArgs e)
        {
            Middleware.Interfaces.Effect.SetMood(98);
        }

        void SetMoodWhiteWhite(object sender, EventArgs e)
        {
            Middleware.Interfaces.Effect.SetMood(100);
        }

        /// <summary>
        /// Custom moods go through SetMyMood with the enum value, not through SetMood with a
        /// numeric id.
        /// </summary>
        void SetMyMood1(object sender, EventArgs e)
        {
            Middleware.Interfaces.Effect.SetMyMood(CustomMood.MyMood1);
        }

        void SetMyMood2(object sender, EventArgs e)
        {
            Middleware.Interfaces.Effect.SetMyMood(CustomMood.MyMood2);
        }

        void SetMyMood3(object sender, EventArgs e)
        {
            Middleware.Interfaces.Effect.SetMyMood(CustomMood.MyMood3);
        }

        /// <summary>
        /// Opens the editor for the custom mood that is currently active, worked out from the
        /// current MoodId.
        /// </summary>
        void ShowMoodEdit(object sender, EventArgs e)
        {
            // The current id is made relative to MyMoodIdBase and cast to CustomMood. For example,
            // MoodId = MyMoodIdBase + (int)CustomMood.MyMood2 gives MyMood2, while a preset id
            // gives a value outside the three cases.
            var myMood = (CustomMood)(Controllers.Gfp.Instance.Effect.MoodId.Value - Controllers.Gfp.Instance.MyMoodIdBase);

            switch (myMood)
            {
                case CustomMood.MyMood1:
                case CustomMood.MyMood2:
                case CustomMood.MyMood3:

                    // The mood is applied before the editor is created, so the editor opens while
                    // that mood is active.
                    Middleware.Interfaces.Effect.SetMyMood(myMood);
                    // Activator.CreateInstance needs a MoodEdit constructor that accepts a
                    // CustomMood; without one it throws at runtime rather than at compile time.
                    Application.ShowView<Page>((Page)Activator.CreateInstance(typeof(MoodEdit), myMood));

                    break;

                default:

                    // X4 formats the value as at least four hex digits, so 255 logs as 00FF and a
                    // negative result such as -1 logs as FFFFFFFF.
                    Logging.Log(this, 2, 0, $"{Design.Component.Onbekend}", LogLevel.Warn, $"{nameof(myMood)} = {(int)myMood:X4} wordt niet ondersteund.");

                    break;
            }
        }

        void ShowMoodSetting(object sender, EventArgs e)
        {
            Application.ShowView<MoodSetting>();
        }
    }
}
