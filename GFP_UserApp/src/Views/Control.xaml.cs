/*
 * Shows a SkiaSharp canvas whose drawing and touch handling are passed to the view model, and
 * opens a mood page chosen by which light strips are connected. The view model's redraw requests,
 * the canvas paint pass and touches are wired up while the page is visible and unhooked when it
 * disappears. The flyout swipe gesture is on only on Android, and only while this page is shown.
 * Both the constructor and the appear and disappear handlers cast the main page to a FlyoutPage.
 */
using System;
using Xamarin.Essentials;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace NorvaTro.Gfp.Hmi.Views
{
    public partial class Control : ContentPage
    {
        private const int MAX_MOOD_VIEW_COUNT = 4;
        private readonly ViewModels.Control vm;
        /// <summary>
        /// Lazily built mood pages, reused on later calls: 0 when no strip is connected, 1 when
        /// only strip 2 is, 2 when only strip 1 is, 3 when both are.
        /// </summary>
        private Page[] moodView;

        public Control()
        {
            // Replaces the flyout menu with a new online menu each time this page is constructed.
            ShowOnlineMenuView();
            InitializeComponent();
            vm = new ViewModels.Control();
            moodView = new Page[MAX_MOOD_VIEW_COUNT];

            // Without this the canvas raises no Touch events, so the view model would get no
            // clicks.
            canvas.EnableTouchEvents = true;
            BindingContext = vm;
        }

        protected override void OnAppearing()
        {
            base.OnAppearing();
            // Handlers are removed again in OnDisappearing, so showing the page repeatedly does
            // not attach them twice.
            vm.InvalidateSurface     += OnInvalidateSurface;
            canvas.PaintSurface      += OnPaintSurface;
            canvas.Touch             += OnCanvasTouch;

            ((FlyoutPage)Xamarin.Forms.Application.Current.MainPage).IsGestureEnabled = (Device.RuntimePlatform == Device.Android);
        }

        protected override bool OnBackButtonPressed()
        {
            // Returning true consumes the hardware back button, so this page is never popped that
            // way.
            return true;
        }

        protected override void OnDisappearing()
        {
            ((FlyoutPage)Xamarin.Forms.Application.Current.MainPage).IsGestureEnabled = false;
            vm.InvalidateSurface     -= OnInvalidateSurface;
            canvas.PaintSurface      -= OnPaintSurface;
            canvas.Touch             -= OnCanvasTouch;
            base.OnDisappearing();
        }

        internal async void ShowMood()
        {
            if (Controllers.Gfp.Instance.Effect.Enable.Enabled)
            {
                uint moodViewIndex = 0;
                // For example, strip 1 connected and strip 2 not skips the first two branches and
                // selects index 2, MoodBottom.
                if ((Middleware.Interfaces.Effect.IsStrip1Connected == false) && (Middleware.Interfaces.Effect.IsStrip2Connected == false))
                {
                    moodViewIndex = 0;
                    if (moodView[moodViewIndex] == null)
                    {
                        moodView[moodViewIndex] = new MoodNoStrip();
                    }
                }
                else if (Middleware.Interfaces.Effect.IsStrip1Connected == false)
                {
                    moodViewIndex = 1;
                    if (moodView[moodViewIndex] == null)
                    {
                        moodView[moodViewIndex] = new MoodTop();
                    }
                }
                else if (Middleware.Interfaces.Effect.IsStrip2Connected == false)
                {
                    moodViewIndex = 2;
                    if (moodView[moodViewIndex] == null)
                    {
                        moodView[moodViewIndex] = new MoodBottom();
                    }
                }
                else
                {
                    moodViewIndex = 3;
                    if (moodView[moodViewIndex] == null)
                    {
                        moodView[moodViewIndex] = new Mood();
                    }
                }

                NavigationPage.SetTitleView(moodView[(int)moodViewIndex], new Controls.LogoTitle());
                await Navigation.PushAsync(moodView[moodViewIndex], false);
            }
            else
            {
                // When effects are disabled, only a warning is logged and no page is pushed.
                Logging.Log<Control>(this, 2, 0, String.Format("{0}", Design.Component.Onbekend), LogLevel.Warn, "MoodId is onbekend. " + "Nadat de verbinding gemaakt is, wordt de waarde opgevraagd.");
            }
        }

        private void OnCanvasTouch(object sender, SkiaSharp.Views.Forms.SKTouchEventArgs e)
        {
            vm.Click(e.Location, e.ActionType, e.DeviceType);
            // Marking the event handled keeps the canvas sending the rest of the gesture, such as
            // moves and release.
            e.Handled = true;
        }

        private void OnInvalidateSurface(object sender, EventArgs e)
        {
            // Invalidating makes the canvas raise PaintSurface, which hands the canvas to the view
            // model's Paint.
            canvas.InvalidateSurface();
        }

        private void OnPaintSurface(object sender, SkiaSharp.Views.Forms.SKPaintSurfaceEventArgs e)
        {
            vm.Paint(e.Surface.Canvas);
        }

        private int ShowOnlineMenuView()
        {
            // Menu
            MenuOnline menuPage = new MenuOnline();
            ((FlyoutPage)Xamarin.Forms.Application.Current.MainPage).Flyout = new NavigationPage(menuPage)
            {
                Title = Languages.Translations.Menu,
            };
            return 0;
        }

        private void ItcAppStoreShow(object sender, EventArgs e)
        {
            Application.ShowView<ItcAppStore>();
        }
    }
}
