/*
 * Builds a touch screen for choosing a fire pattern: a status rotary, several small rotary buttons
 * each paired with an image button, and a button that opens the mood settings view. The
 * constructor picks which pairs to show from the fireplace type and gives each rotary an integer
 * pattern id as its binding context. Start subscribes to effect, fireplace, state and middleware
 * events, and Stop removes the same handlers, so the two should be called in pairs. Releasing a
 * pattern rotary while connected sends its id to the fire interface, and property changes then
 * recolor and dim the circles and set the footer text.
 */
namespace NorvaTro.Gfp.Hmi.ViewModels
{
    using System;
    using System.Collections.Generic;
    using System.Collections.ObjectModel;
    using System.ComponentModel;
    using Controllers;
    using Controls;
    using Design;
    using Languages;
    using NorvaTro.Gfp.Interfaces;

    using SkiaSharp;

    using Views;
    using Component = NorvaTro.Gfp.Design.Component;

    /// <summary>
    /// Fire pattern selection.
    /// </summary>
    internal class FirePattern : SKModel
    {
        #region Constructors

        /// <summary>
        /// Initializes a new instance of the <see cref="FirePattern" /> class.
        /// </summary>
        internal FirePattern()
        {
            rotary.UpdateColors();
            circles.Add(northCircle);
            // The Romantic type shows only the north and south-east pairs, and other types show
            // five pairs; the order they are added decides the ids handed out below.
            if (Application.Gfp.FpType == FpType.Romantic)
            {
                circles.Add(southEastCircle);
            }
            else
            {
                circles.Add(eastCircle);
                circles.Add(southEastCircle);
                circles.Add(southWestCircle);
                circles.Add(westCircle);
            }
            // Ids are given in list order, and the post-increment means each image uses the id
            // before it is raised. Romantic trace: north gets 0, the counter becomes 1 and is then
            // reset to Mood.MyMood3Index, so south-east gets 2. Other types: north 0, east 1,
            // south-east 2, south-west 3, west 4.
            int patternId = default;
            AddControls(rotary);
            foreach ((SKButtonRotary k, SKImageButton v) in circles)
            {
                k.BindingContext = patternId;
                // Every pattern rotary shares this name, so Click dispatches on the name and reads
                // the actual id from BindingContext.
                k.Name = "PatternId";
                k.UpdateColors();
                AddControls(k);
                v.ResourcePath = Hmi.Shared.GetResourcePath(patternId++);
                AddControls(v);

                if (Application.Gfp.FpType == FpType.Romantic)
                {
                    patternId = Mood.MyMood3Index;
                }
            }

            AddControls(this.imageButtonShowMoodSetting);
        }

        #endregion

        #region Properties

        /// <summary>
        /// Gets the footer.
        /// </summary>
        public string Footer { get => this.footer; private set => this.OnPropertyChanged(value, ref this.footer, nameof(this.Footer)); }

        #endregion

        #region Methods

        /// <inheritdoc/>
        public override void Start()
        {
            base.Start();

            Application.Gfp.Effect.PropertyChanged += this.OnPropertyChanged;
            Application.Gfp.Fireplace.PropertyChanged += this.OnPropertyChanged;
            Application.Gfp.OnGfpStateUpdated += this.OnGfpStateUpdated;
            Middleware.Interfaces.Effect.PropertyChanged += this.SetVisibilityImageButtonShowMoodSetting;
            // Runs the state handler once so the controls match the current state before any event
            // arrives.
            this.OnGfpStateUpdated(this, EventArgs.Empty);
        }

        /// <inheritdoc/>
        public override void Stop()
        {
            base.Stop();

            // Removes exactly the handlers added in Start; if one were left attached, this model
            // would keep reacting after the view is stopped.
            Application.Gfp.Effect.PropertyChanged -= this.OnPropertyChanged;
            Application.Gfp.Fireplace.PropertyChanged -= this.OnPropertyChanged;
            Application.Gfp.OnGfpStateUpdated -= this.OnGfpStateUpdated;
            Middleware.Interfaces.Effect.PropertyChanged -= this.SetVisibilityImageButtonShowMoodSetting;
        }

        /// <inheritdoc/>
        protected override bool Click(SKControl control, SKPoint location, SkiaSharp.Views.Forms.SKTouchAction action)
        {
            // Nothing happens unless the base class accepts the touch and the device is connected;
            // otherwise the touch is reported as unhandled.
            if (base.Click(control, location, action) && Application.Gfp.IsConnected)
            {
                // Touch actions other than Released are reported as handled without doing
                // anything, so a pattern is sent only once, on release.
                if (action != SkiaSharp.Views.Forms.SKTouchAction.Released)
                {
                    return true;
                }
                switch (control.Name)
                {
                    case "PatternId":
                        if (control.BindingContext is int patternId)
                        {
                            Middleware.Interfaces.Fire.EnablePattern(patternId);
                        }

                        return true;

                    case nameof(this.imageButtonShowMoodSetting):
                        Application.ShowView<MoodSetting>();
                        return true;

                    default:
                        // Control names without a case here are logged as a warning and the touch
                        // is reported as unhandled.
                        Logging.Log(string.Empty, $"{Component.Onbekend}", LogLevel.Warn, $"Name {control.Name} wordt niet ondersteund.");
                        return false;
                }
            }

            return false;
        }

        /// <inheritdoc/>
        protected override void OnPropertyChanged(string propertyName)
        {
            base.OnPropertyChanged(propertyName);
            // Only these two names refresh the circles; OnGfpStateUpdated passes the Effect.Enable
            // name to force this refresh.
            if (propertyName == nameof(Effect.Enable) || propertyName == "PatternId")
            {
                bool isPatternIdEnable = Application.Gfp.GfpState == GfpState.Connected;
                // A null pattern id becomes -1, which matches no circle, so nothing is selected
                // and the footer keeps its last text.
                int currentPatternId = Application.Gfp.Fireplace.PatternId.Value ?? -1;
                bool isEnabled = Application.Gfp.Effect.Enable.Value ?? false;
                foreach ((SKButtonRotary k, SKImageButton v) in this.circles)
                {
                    if (k.BindingContext is int circlePatternId)
                    {
                        // A circle counts as selected only while connected and when its id equals
                        // the fireplace's current pattern id.
                        bool isSelected = isPatternIdEnable && currentPatternId == circlePatternId;
                        k.UpdateColors(isSelected);
                        // Full opacity needs both selection and an enabled effect; otherwise alpha
                        // is 96. Example: connected, current id 2, effect disabled, so circle 2
                        // gets selected colors but stays at alpha 96.
                        k.Alpha = unchecked((byte)(isSelected && isEnabled ? byte.MaxValue : 96));
                        v.Alpha = unchecked((byte)(isSelected && isEnabled ? byte.MaxValue : 96));
                        // The footer follows the matching id even when not connected, because this
                        // test does not check the connection.
                        if (currentPatternId == circlePatternId)
                        {
                            // Ids 0 to 4 map to named pattern texts, and any other id falls back
                            // to the generic Patterns text.
                            this.Footer = circlePatternId switch
                            {
                                0 => Translations.PatternsConstant,
                                1 => Translations.PatternsCampfire,
                                2 => Translations.PatternsEco,
                                3 => Translations.PatternsRomantic,
                                4 => Translations.PatternsParty,
                                _ => Translations.Patterns
                            };
                        }
                    }
                }

                // The mood settings button is enabled and fully opaque only while connected;
                // otherwise it is drawn at alpha 160.
                this.imageButtonShowMoodSetting.IsEnabled = isPatternIdEnable;
                this.imageButtonShowMoodSetting.UpdateColors(isPatternIdEnable);
                this.imageButtonShowMoodSetting.Alpha = unchecked((byte)(isPatternIdEnable ? byte.MaxValue : 160));
                this.InvokeInvalidateSurface();
            }
            else
            {
                // Other property names are only logged at info level and trigger no redraw.
                Logging.Log(this, $"{Component.Onbekend}", LogLevel.Info_4, $"PropertyName '{propertyName}' wordt niet ondersteund.");
            }
        }

        /// <summary>
        /// Gets called when the PropertyChanged event of the MiddelwareViewModel instance occured.
        /// </summary>
        /// <param name="sender">The source of the event.</param>
        /// <param name="e">A PropertyChangedEventArgs that contains the event data.</param>
        private void SetVisibilityImageButtonShowMoodSetting(object sender, PropertyChangedEventArgs e)
        {
            // A change to any of these seven connection flags recomputes visibility from all
            // seven, so the button shows if at least one is connected.
            switch (e.PropertyName)
            {
                case nameof(Middleware.Interfaces.Effect.IsBedBasicConnected):
                case nameof(Middleware.Interfaces.Effect.IsSpotBasicConnected):
                case nameof(Middleware.Interfaces.Effect.IsStrip1Connected):
                case nameof(Middleware.Interfaces.Effect.IsStrip2Connected):
                case nameof(Middleware.Interfaces.Effect.IsStrip3Connected):
                case nameof(Middleware.Interfaces.Effect.IsStrip4Connected):
                case nameof(Middleware.Interfaces.Effect.IsAudioConnected):
                    // Only the Electric type sets visibility; other types log an error and leave
                    // IsVisible unchanged.
                    switch (Gfp.Instance.FireplaceType)
                    {
                        case Services.FireplaceType.Electric:
                            this.imageButtonShowMoodSetting.IsVisible = Middleware.Interfaces.Effect.IsBedBasicConnected || Middleware.Interfaces.Effect.IsSpotBasicConnected || Middleware.Interfaces.Effect.IsStrip1Connected || Middleware.Interfaces.Effect.IsStrip2Connected || Middleware.Interfaces.Effect.IsStrip3Connected || Middleware.Interfaces.Effect.IsStrip4Connected || Middleware.Interfaces.Effect.IsAudioConnected;
                            break;
                        default:
                            Logging.Log(this, $"{Component.Onbekend}", LogLevel.Error, $"{nameof(Gfp.Instance.FireplaceType)} '{Gfp.Instance.FireplaceType}' wordt niet ondersteund.");
                            break;
                    }

                    // The redraw is requested in both fireplace type branches.
                    this.InvokeInvalidateSurface();
                    break;
                default:
                    Logging.Log(string.Empty, $"{Component.Onbekend}", LogLevel.Info_4, $"PropertyName '{e.PropertyName}' wordt niet ondersteund.");
                    break;
            }
        }

        /// <summary>
        /// Called when [GFP state updated].
        /// </summary>
        /// <param name="sender">The sender.</param>
        /// <param name="e">The <see cref="EventArgs"/> instance containing the event data.</param>
        private void OnGfpStateUpdated(object sender, EventArgs e)
        {
            // Pattern rotaries accept input only in the Connected state.
            bool isEnabled = Application.Gfp.GfpState == GfpState.Connected;
            foreach ((SKButtonRotary k, _) in this.circles)
            {
                k.IsEnabled = isEnabled;
            }

            this.OnPropertyChanged(nameof(Effect.Enable));
            // Passing one of the connection property names makes the visibility check run once at
            // start-up and on each state change.
            this.SetVisibilityImageButtonShowMoodSetting(this, new PropertyChangedEventArgs(nameof(Middleware.Interfaces.Effect.IsBedBasicConnected)));
        }

        #endregion

        #region Fields

        /// <summary>
        /// Holds the pairs in the order the constructor adds them, which is the order the pattern
        /// ids are assigned.
        /// </summary>
        private readonly ICollection<(SKButtonRotary, SKImageButton)> circles = new Collection<(SKButtonRotary, SKImageButton)>();

        private readonly (SKButtonRotary, SKImageButton) eastCircle = (new SKButtonRotary(Controls.Alignment.Small, 252), new SKImageButton(Controls.Alignment.SmallButton, null, 252));

        private readonly (SKButtonRotary, SKImageButton) northCircle = (new SKButtonRotary(Controls.Alignment.Small, 180), new SKImageButton(Controls.Alignment.SmallButton, null, 180));

        /// <summary>
        /// Uses the Small alignment for the Constant type and Medium for all other types.
        /// </summary>
        private readonly SKStatusRotary rotary = new SKStatusRotary(Application.Gfp.FpType == FpType.Constant ? Controls.Alignment.Small : Controls.Alignment.Medium);

        /// <summary>
        /// Both controls of this pair take 0 for the Romantic type and 324 otherwise, the same
        /// value on each, as in the other pairs.
        /// </summary>
        private readonly (SKButtonRotary, SKImageButton) southEastCircle = (new SKButtonRotary(Controls.Alignment.Small, Application.Gfp.FpType == FpType.Romantic ? 0 : 324), new SKImageButton(Controls.Alignment.SmallButton, null, Application.Gfp.FpType == FpType.Romantic ? 0 : 324));

        private readonly (SKButtonRotary, SKImageButton) southWestCircle = (new SKButtonRotary(Controls.Alignment.Small, 36), new SKImageButton(Controls.Alignment.SmallButton, null, 36));

        private readonly (SKButtonRotary, SKImageButton) westCircle = (new SKButtonRotary(Controls.Alignment.Small, 108), new SKImageButton(Controls.Alignment.SmallButton, null, 108));

        /// <summary>
        /// The name is set to the field's own name so the nameof case in Click matches this button.
        /// </summary>
        private readonly SKImageButton imageButtonShowMoodSetting = new SKImageButton(SKRect.Create(0.45f, 0.38718748f, 0.1f, 0.1f), "Instellingen.svg", mirror: false) { Name = nameof(imageButtonShowMoodSetting) };

        /// <summary>
        /// Starts with the generic Patterns text until a current pattern id matches a shown circle.
        /// </summary>
        private string footer = Translations.Patterns;
        #endregion
    }
}
