/*
 * Code-behind for a mood selection page. Its handlers send taps to the middleware effect
 * interface, either as a fixed numeric mood id or as one of three custom mood slots, and open the
 * editor, settings or maintenance views. While the page is visible, it listens to fireplace
 * property changes and returns to the root page once the flame state reads off. It also listens to
 * size changes of two tab contents so their scroll position is reapplied. Subscriptions are added
 * in OnAppearing and removed in the matching OnDisappearing.
 */
using System;
using System.ComponentModel;
using NorvaTro.Gfp.Controllers;
using NorvaTro.Gfp.Interfaces;
using Xamarin.Forms;

namespace NorvaTro.Gfp.Hmi.Views
{
    public partial class MoodTop : ContentPage
    {
        public MoodTop()
        {
            InitializeComponent();

            // When the current effect is marked as a custom mood, the page opens on the custom
            // tab; otherwise the tab view keeps the index set by the markup.
            if (Controllers.Gfp.Instance.Effect.IsMoodUid)
            {
                tabView.SelectedIndex = tabView.Items.IndexOf(tabCustom);
            }
        }

        protected override void OnAppearing()
        {
            base.OnAppearing();

            ((Notify)Controllers.Gfp.Instance.Fireplace).PropertyChanged += ShowControlWhenFireplaceIsStarting;
            
            // Scroll casts its sender to ScrollView, so these subscriptions rely on both tab
            // contents being scroll views.
            tabDynamic.Content.SizeChanged += Scroll;
            tabStatic.Content.SizeChanged += Scroll;
        }

        protected override void OnDisappearing()
        {
            ((Notify)Controllers.Gfp.Instance.Fireplace).PropertyChanged -= ShowControlWhenFireplaceIsStarting;

            // Unsubscribing mirrors OnAppearing, so the shared fireplace object and the tab
            // contents keep no handler for a page that is no longer shown.
            tabDynamic.Content.SizeChanged -= Scroll;
            tabStatic.Content.SizeChanged -= Scroll;

            base.OnDisappearing();
        }

        async void ShowControlWhenFireplaceIsStarting(object? sender, PropertyChangedEventArgs e)
        {
            // This runs on every fireplace property change. Only FlameState is acted on, and every
            // other property name is logged as a warning.
            if (e.PropertyName == nameof(Controllers.Gfp.Instance.Fireplace.FlameState))
            {
                // A flame state of Off pops back to the root page; any other state keeps this page
                // and only logs a warning.
                if (Controllers.Gfp.Instance.Fireplace.FlameState.Value == FlameState.Off)
                {
                    await Navigation.PopToRootAsync();
                }
                else
                {
                    Logging.Log(this, $"{Design.Component.Onbekend}", LogLevel.Warn, $"De haard dient te starten.");
                }
            }
            else
            {
                Logging.Log(this, $"{Design.Component.Onbekend}", LogLevel.Warn, $"PropertyName '{e.PropertyName}' wordt niet ondersteund.");
            }
        }

        void ShowMaintenanceExpired(object? sender, EventArgs e)
        {
            // The view opens only when the middleware reports maintenance as expired; otherwise
            // the handler does nothing.
            if (Middleware.Interfaces.FenveDex.IsMaintenanceExpired)
            {
                Application.ShowView<MaintenanceExpired>();
            }
        }

        async void Scroll(object? sender, EventArgs e)
        {
            try
            {
                // Scrolls to x 0 while keeping the current vertical offset, without animation, so
                // a resize resets only the horizontal position. A sender that is not a ScrollView
                // throws inside the try and is logged as an error, as is any failure of the scroll
                // itself.
                await ((ScrollView)sender!).ScrollToAsync(0.0, ((ScrollView)sender!).ScrollY, false);
            }
            catch (Exception ex) 
            {
                Logging.Log(this, $"{Design.Component.Onbekend}", LogLevel.Error, $"{ex}");
            }
        }

        void SetMoodPine(object? sender, EventArgs e)
        {
            // Each of these handlers passes a fixed mood id straight to the middleware; no id is
            // checked here.
            Middleware.Interfaces.Effect.SetMood(200002);
        }

        void SetMoodCampfire(object? sender, EventArgs e)
        {
            Middleware.Interfaces.Effect.SetMood(200003);
        }

        void SetMoodBeachFire(object? sender, EventArgs e)
        {
            Middleware.Interfaces.Effect.SetMood(200004);
        }

        void SetMoodSparkyFire(object? sender, EventArgs e)
        {
            Middleware.Interfaces.Effect.SetMood(200005);
        }

        void SetMoodRelaxZen(object? sender, EventArgs e)
        {
            Middleware.Interfaces.Effect.SetMood(200015);
        }

        void SetMoodParty(object? sender, EventArgs e)
        {
            Middleware.Interfaces.Effect.SetMood(200042);
        }

        void SetMoodWhite(object? sender, EventArgs e)
        {
            Middleware.Interfaces.Effect.SetMood(100);
        }

        void SetMoodRed(object? sender, EventArgs e)
        {
            Middleware.Interfaces.Effect.SetMood(12);
        }

        void SetMoodOrange(object? sender, EventArgs e)
        {
            Middleware.Interfaces.Effect.SetMood(23);
        }

        void SetMoodYellow(object? sender, EventArgs e)
        {
            Middleware.Interfaces.Effect.SetMood(34);
        }

        void SetMoodGreen(object? sender, EventArgs e)
        {
            Middleware.Interfaces.Effect.SetMood(45);
        }

        void SetMoodCyan(object? sender, EventArgs e)
        {
            Middleware.Interfaces.Effect.SetMood(56);
        }

        void SetMoodBlue(object? sender, EventArgs e)
        {
            Middleware.Interfaces.Effect.SetMood(67);
        }

        void SetMoodPurple(object? sender, EventArgs e)
        {
            Middleware.Interfaces.Effect.SetMood(78);
        }

        /// <summary>
        /// Button 1 sets MyMood1, the CustomMood slot with value 0.
        /// </summary>
        void SetMyMood1(object? sender, EventArgs e)
        {
            CustomMood mood = CustomMood.MyMood1;
            Middleware.Interfaces.Effect.SetMyMood(mood);
        }

        void SetMyMood2(object? sender, EventArgs e)
        {
            CustomMood mood = CustomMood.MyMood2;
            Middleware.Interfaces.Effect.SetMyMood(mood);
        }

        void SetMyMood3(object? sender, EventArgs e)
        {
            CustomMood mood = CustomMood.MyMood3;
            Middleware.Interfaces.Effect.SetMyMood(mood);
        }

        void ShowMoodEdit(object? sender, EventArgs e)
        {
            // Custom mood ids sit at MyMoodIdBase plus the slot offset, so subtracting the base
            // gives the slot. With a base of B, an id of B + 1 gives MyMood2. Any mood that is not
            // custom gives a value outside the slots and is logged instead of opening the editor.
            CustomMood myMood = (CustomMood)(Controllers.Gfp.Instance.Effect.MoodId.Value - Controllers.Gfp.Instance.MyMoodIdBase);

            if (myMood >= CustomMood.MyMood1 && myMood <= CustomMood.MyMood3)
            {
                // MoodEdit is built through a constructor that takes the slot, and the as cast
                // gives null if the created object is not a Page.
                Application.ShowView(Activator.CreateInstance(typeof(MoodEdit), myMood) as Page);
            }
            else
            {
                Logging.Log(this, $"{Design.Component.Onbekend}", LogLevel.Warn, $"{nameof(myMood)} = {(int)myMood:X4} wordt niet ondersteund.");
            }
        }

        void ShowMoodSetting(object? sender, EventArgs e)
        {
            // Unlike the editor, the settings view is opened without any slot argument.
            Application.ShowView<MoodSetting>();
        }
    }
}
