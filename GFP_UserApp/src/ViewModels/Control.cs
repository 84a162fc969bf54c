/*
 * Builds the main fireplace control screen from the controller's state and handles touches on its
 * SkiaSharp controls. Start subscribes to property-change events on the fireplace, effect, fire,
 * room and FenveDex objects and to connection-state updates, and Stop removes the same handlers.
 * Many handlers end up calling OnFireplacePropertyChanged with the FireplaceMode name. That call
 * clears the rotary, the small icons and the footer buttons, rebuilds them for the current mode
 * and flame state, and then calls itself with the property names it stored on the controls to
 * refresh volume, setpoint, flush time or pattern. Click turns rotary drags and button releases
 * into writes on controller properties or into navigation to other views, and handlers that change
 * what is drawn call InvokeInvalidateSurface to repaint.
 */
using SkiaSharp;
using SkiaSharp.Views.Forms;

using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Linq;

using NorvaTro.Gfp.Controllers;
using NorvaTro.Gfp.Controllers.Honeywell;
using NorvaTro.Gfp.Design;
using NorvaTro.Gfp.Hmi.Controls;
using NorvaTro.Gfp.Hmi.Views;
using NorvaTro.Gfp.Interfaces;
using NorvaTro.Gfp.Languages;
using Component = NorvaTro.Gfp.Design.Component;
using Fireplace = NorvaTro.Gfp.Controllers.Fireplace;

using Xamarin.Forms;

namespace NorvaTro.Gfp.Hmi.ViewModels
{
  /// <summary>
  /// The fields are the controls this model draws, each passed to AddControls once in the
  /// constructor, plus a little touch and reconnect state that lives as long as the instance.
  /// </summary>
  internal class Control : SKModel
  {
    /// <summary>
    /// Distance in touch coordinates that the finger must travel from the last applied rotary
    /// location before another value is written. A move from (100,100) to (110,110) is about 14.1
    /// and is ignored; a move from (100,100) to (115,115) is about 21.2 and is applied.
    /// </summary>
    const float MinimumMoveDistance = 20;

    /// <summary>
    /// Number of taps on the big icon, while disconnected, that call Application.Connect. The fifth
    /// tap opens the fireplaces list instead and resets the count.
    /// </summary>
    const int MAXIMUM_NUMBER_OF_MANUAL_CONNECTION_ATTEMPTS = 4;

    readonly SKFooter backgroundFooter = new SKFooter();
    readonly SKImageButton discoveryButton = new SKImageButton(Alignment.Button, "Haarden_lijst.svg", 0, false);
    readonly SKLabel discoveryStatus = new SKLabel(Alignment.Name);
    readonly SKImageButton errorLevelIndicator = new SKImageButton(Alignment.ErrorLevelIndicator);
    /// <summary>
    /// Set once the discovery button has replaced the view. Nothing in this class clears it, so
    /// later taps on the same instance do nothing.
    /// </summary>
    bool isFireplacesViewed;
    /// <summary>
    /// Counts manual reconnect taps. It is reset when the limit is exceeded and in Stop.
    /// </summary>
    int numberOfManualConnectionAttempts = 0;
    readonly SKImageButton statusIconBigRotary = new SKImageButton(Alignment.BigButton);
    /// <summary>
    /// Item1 (named Control) is the small rotary that shows text such as the flush time. Item2 is
    /// the image button that shows the fire step icon and takes taps in Manual mode.
    /// </summary>
    readonly (SKButtonRotary Control, SKImageButton) statusIconSmall = (new SKButtonRotary(Alignment.Small), new SKImageButton(Alignment.SmallButton));
    /// <summary>
    /// The same pairing for Thermostat mode: Item1 shows the setpoint text, and Item2 shows the
    /// clock or manual program icon and toggles the thermostat program when tapped.
    /// </summary>
    readonly (SKButtonRotary Control, SKImageButton) statusIconSmallThermostat = (new SKButtonRotary(Alignment.Small), new SKImageButton(Alignment.SmallButtonThermostat));
    /// <summary>
    /// Big rotary whose Name picks the property a drag writes in SetGfpProperty. It is Volume in
    /// Manual mode with the flame on, ThermostatSetpoint in Thermostat mode, and empty after each
    /// reset.
    /// </summary>
    readonly SKStatusRotary statusRotary = new SKStatusRotary(Alignment.Big);

    readonly SKImageButton roomButton = new SKImageButton(Alignment.Image, "Thermometer.svg", 0, false);
    readonly SKLabelButton temperatureStatus = new SKLabelButton(Alignment.Temperature);

    /// <summary>
    /// Where the last rotary value was applied. It starts at SKPoint.Empty, so the first drag point
    /// farther than MinimumMoveDistance from the origin writes a value.
    /// </summary>
    SKPoint previousLocation = SKPoint.Empty;

    internal Control()
    {
      // These stay hidden until their state is known. The error indicator is shown by
      // OnFenveDexPropertyChanged, and the room button and temperature label are shown on connect.
      errorLevelIndicator.IsVisible = false;
      roomButton.IsVisible = false;
      temperatureStatus.IsVisible = false;
      // The multipliers scale each control's text relative to its own default size.
      temperatureStatus.TextSizeOffset *= 1.5;

      statusIconSmall.Item2.IsVisible = false;
      statusIconSmall.Item1.IsVisible = false;
      statusIconSmall.Item1.TextSizeOffset *= 1.75;

      statusIconSmallThermostat.Item2.IsVisible = false;
      statusIconSmallThermostat.Item1.IsVisible = false;
      statusIconSmallThermostat.Item1.TextSizeOffset *= 1.75;

      // Fireplace names longer than 16 characters are cut to fit the header label.
      discoveryStatus.TextLengthLimit = 16;
      discoveryStatus.TextSizeOffset *= 1.75;

      // Each footer button's BindingContext holds the FireplaceMode it stands for, and Click reads
      // it back to decide what to write. All four start disabled and uncoloured until the first
      // rebuild enables them.
      backgroundFooter.ModeOff.BindingContext = FireplaceMode.Off;
      backgroundFooter.ModeOff.IsEnabled = false;
      backgroundFooter.ModeOff.UpdateColors(false, ControlState.Unknown);

      backgroundFooter.ModeEmulate.BindingContext = FireplaceMode.Simulate;
      backgroundFooter.ModeEmulate.IsEnabled = false;
      backgroundFooter.ModeEmulate.UpdateColors(false, ControlState.Unknown);

      backgroundFooter.ModeManual.BindingContext = FireplaceMode.Manual;
      backgroundFooter.ModeManual.IsEnabled = false;
      backgroundFooter.ModeManual.UpdateColors(false, ControlState.Unknown);

      backgroundFooter.ModeThermostat.BindingContext = FireplaceMode.Thermostat;
      backgroundFooter.ModeThermostat.IsEnabled = false;
      backgroundFooter.ModeThermostat.UpdateColors(false, ControlState.Unknown);

      // ModeControls is the list walked when footer buttons are enabled, glowed or reset, and the
      // list Click checks to recognise a footer tap.
      backgroundFooter.ModeControls.Add(backgroundFooter.ModeOff);
      backgroundFooter.ModeControls.Add(backgroundFooter.ModeEmulate);
      backgroundFooter.ModeControls.Add(backgroundFooter.ModeManual);
      backgroundFooter.ModeControls.Add(backgroundFooter.ModeThermostat);

      // The footer and each of its four buttons are registered separately.
      AddControls(errorLevelIndicator, roomButton, temperatureStatus, statusIconSmall.Item2, statusIconSmall.Item1, statusIconSmallThermostat.Item2, statusIconSmallThermostat.Item1, statusRotary, statusIconBigRotary, discoveryButton, discoveryStatus, backgroundFooter, backgroundFooter.ModeOff, backgroundFooter.ModeEmulate, backgroundFooter.ModeManual, backgroundFooter.ModeThermostat);
    }

    public override void Start()
    {
      base.Start();

      // Handle events that are raised at Start.
      Application.Gfp.Effect.PropertyChanged += OnEffectPropertyChanged;
      // Both effect sources share OnEffectPropertyChanged, which reads the connection flags of
      // both on every call.
      Middleware.Interfaces.Effect.PropertyChanged += OnEffectPropertyChanged;
      Application.Gfp.Fireplace.PropertyChanged += OnFireplacePropertyChanged;
      Middleware.Interfaces.Fire.PropertyChanged += OnFirePropertyChanged;
      Application.Gfp.FenveDex.PropertyChanged += OnFenveDexPropertyChanged;
      Application.Gfp.OnGfpStateUpdated += OnGfpStateUpdated;
      Application.Gfp.Room.PropertyChanged += OnRoomPropertyChanged;

      // After subscribing, the current error level and connection state are pushed through the
      // handlers. The screen then shows state that existed before Start instead of waiting for the
      // next change.
      Application.Gfp.FenveDex.UpdateErrorLevelOnUi();
      OnGfpStateUpdated();
    }

    public override void Stop()
    {
      base.Stop();

      // Resetting the count here gives each visit to the screen a fresh set of reconnect attempts.
      numberOfManualConnectionAttempts = 0;

      // Handle events that are raised at Stop.
      Application.Gfp.Effect.PropertyChanged -= OnEffectPropertyChanged;
      // Every += in Start has a matching -= here. Leaving one out would keep this instance
      // reacting after Stop and would attach a second handler on the next Start.
      Middleware.Interfaces.Effect.PropertyChanged -= OnEffectPropertyChanged;
      Application.Gfp.Fireplace.PropertyChanged -= OnFireplacePropertyChanged;
      Middleware.Interfaces.Fire.PropertyChanged -= OnFirePropertyChanged;
      Application.Gfp.FenveDex.PropertyChanged -= OnFenveDexPropertyChanged;
      Application.Gfp.OnGfpStateUpdated -= OnGfpStateUpdated;
      Application.Gfp.Room.PropertyChanged -= OnRoomPropertyChanged;
    }

    /// <summary>
    /// Handles a touch on one of this model's controls, and returns false without acting when
    /// base.Click rejects it. Moved events drive the big rotary. On Released, the control is tested
    /// by separate if statements, one group each for header, left, right and footer, so a tap runs
    /// only the block whose control it matches.
    /// </summary>
    protected override bool Click(SKControl control, SKPoint location, SKTouchAction action)
    {
      if (!base.Click(control, location, action))
        return false;

      switch (action)
      {
        case SKTouchAction.Moved:
          if (control == statusRotary)
          {
            // During a drag the rotary is expected to carry the new angle as a double in its
            // BindingContext; any other type is ignored.
            if (control.BindingContext is double angle)
            {
              // Throttles writes to the controller. previousLocation moves only when a value is
              // written, so small jitter around the last written point writes nothing.
              if (SKPoint.Distance(location, previousLocation) > MinimumMoveDistance)
              {
                // control.Name selects the target property. SetGfpProperty ignores names other
                // than ThermostatSetpoint and Volume, including the empty name left by a reset.
                SetGfpProperty(control.Name, angle);
                previousLocation = location;
              }
            }
          }
          break;

        case SKTouchAction.Released:
          // Handle control:
          #region header
          if (control == discoveryButton && !isFireplacesViewed)
          {
            // The fireplaces list replaces this view rather than being pushed over it.
            Application.ReplaceView<Views.Fireplaces>();
            isFireplacesViewed = true;
          }

          // The indicator reacts only while it is visible, which is while FenveDex reports a level
          // that has an icon. Controllers with interface version V005 or later get the per-device
          // message view; older ones get the plain message list.
          if (ReferenceEquals(control, errorLevelIndicator))
          {
            if (errorLevelIndicator.IsVisible)
            {
              if (Gfp.Controllers.Gfp.Instance.InterfaceId >= ItcControllerInterfaceVersion.V005)
                Application.ShowView<MessageDevices>();
              else
                Application.ShowView<Messages>();
            }
          }

          if (ReferenceEquals(control, roomButton) || ReferenceEquals(control, temperatureStatus))
          {
            // Without an available room sensor the tap is ignored.
            if (Middleware.Interfaces.RoomSensor.IsAvailable)
            {
              Application.ShowView<RoomSensorPage>();
            }
          }
          #endregion
          #region left
          // Falls back to the enum value 0 when the controller has not reported a mode. The left,
          // right and footer checks below all use this value.
          var fireplaceMode = Application.Gfp.Fireplace.FireplaceMode.Value ?? 0;
          // The small step icon acts only while connected, in Manual mode and with the flame On.
          // Any other mode or flame state is logged as an error.
          if (ReferenceEquals(control, statusIconSmall.Item2) && Gfp.Controllers.Gfp.Instance.IsConnected)
          {
            if (fireplaceMode == FireplaceMode.Manual)
            {
              if (Application.Gfp.Fireplace.FlameState.Value == FlameState.On)
              {
                // StepType.Step does nothing on tap. StepOnOffPicker opens the Steps view so the
                // user can choose a value.
                switch (Middleware.Interfaces.Fire.StepType)
                {
                  case StepType.Step:
                    break;

                  case StepType.StepLowHigh:
                    // Low/high toggle: at Max it writes 0, otherwise it writes Max. With Max 5,
                    // the value 5 becomes 0, and the values 0 or 3 become 5.
                    Middleware.Interfaces.Fire.StepValue.Value = Middleware.Interfaces.Fire.StepValue.Value == Middleware.Interfaces.Fire.StepValue.Max ? 0 : (uint)Middleware.Interfaces.Fire.StepValue.Max;
                    break;

                  case StepType.StepOnOffPicker:
                    Application.ShowView<Steps>();
                    break;

                  default:
                    Logging.Log(string.Empty, 2, 0, $"{Component.Onbekend}", LogLevel.Error, $"{nameof(Middleware.Interfaces.Fire.StepType)} {Middleware.Interfaces.Fire.StepType} wordt niet ondersteund.");
                    break;
                }
              }
              else
              {
                Logging.Log(this, 2, 0, $"{Component.Onbekend}", LogLevel.Error, $"{nameof(Gfp.Controllers.Gfp.Instance.Fireplace.FlameState)} '{Gfp.Controllers.Gfp.Instance.Fireplace.FlameState.Value}' wordt niet ondersteund.");
              }
            }
            else
            {
              Logging.Log(this, 2, 0, $"{Component.Onbekend}", LogLevel.Error, $"{nameof(FireplaceMode)} '{fireplaceMode}' wordt niet ondersteund.");
            }
          }

          // The thermostat icon acts only in Thermostat mode, for non-OEM fireplaces whose flame
          // is Off or On.
          if (ReferenceEquals(control, statusIconSmallThermostat.Item2) && Gfp.Controllers.Gfp.Instance.IsConnected)
          {
            if (fireplaceMode == FireplaceMode.Thermostat)
            {
              if (Gfp.Controllers.Gfp.Instance.FireplaceType != Services.FireplaceType.OEM)
              {
                if (Gfp.Controllers.Gfp.Instance.Fireplace.FlameState.Value == FlameState.Off || Gfp.Controllers.Gfp.Instance.Fireplace.FlameState.Value == FlameState.On)
                {
                  // Without the clock privilege the program is written as false instead of
                  // toggled, so the tap leaves it disabled.
                  if (Application.Gfp.Fireplace.ThermostatClockPrivilege.Value ?? false)
                  {
                    var thermostatProgramEnabled = Application.Gfp.Fireplace.ThermostatProgramEnabled.Value ?? false;
                    Application.Gfp.Fireplace.ThermostatProgramEnabled.Value = !thermostatProgramEnabled;
                  }
                  else
                  {
                    Application.Gfp.Fireplace.ThermostatProgramEnabled.Value = false;
                  }
                  // Rebuilds at once so the clock or manual icon shows the value just written.
                  OnFireplacePropertyChanged(this, new PropertyChangedEventArgs(nameof(Fireplace.FireplaceMode)));
                }
              }
            }
            else
            {
              Logging.Log(this, 2, 0, $"{Component.Onbekend}", LogLevel.Error, $"{nameof(FireplaceMode)} '{fireplaceMode}' wordt niet ondersteund.");
            }
          }
          #endregion
          #region right
          if (ReferenceEquals(control, statusIconBigRotary))
          {
            // In the Connected state the big icon opens the fire pattern or mood view. In the
            // Disconnected state it retries the connection. Other states do nothing.
            switch (Application.Gfp.GfpState)
            {
              case GfpState.Connected:
                // A null ControlDisabled counts as enabled. When control is disabled the tap only
                // recolours the icon.
                if (!(Gfp.Controllers.Gfp.Instance.Fireplace.ControlDisabled.Value ?? false))
                {
                  switch (fireplaceMode)
                  {
                    case FireplaceMode.Off:
                    case FireplaceMode.Installing:
                    case FireplaceMode.Service:
                      // Determine if Effect is being used (button enabled and available).
                      var effectUsed = Application.Gfp.Effect.LightPatternAdjustable && !((Application.Views?.OfType<MoodNoStrip>().Any() ?? false) || (Application.Views?.OfType<MoodTop>().Any() ?? false) || (Application.Views?.OfType<MoodBottom>().Any() ?? false) || (Application.Views?.OfType<Views.Mood>().Any() ?? false) || (Application.Views?.OfType<Views.FirePattern>().Any() ?? false));
                      if (effectUsed == true)
                      {
                        switch (Gfp.Controllers.Gfp.Instance.FireplaceType)
                        {
                          case Services.FireplaceType.Electric:
                            Application.ShowView<Views.FirePattern>();
                            break;

                          // OEM fireplaces show the mood inside the current page. The main page's
                          // Detail navigation stack is cast directly, so its top page must be a
                          // Views.Control.
                          case Services.FireplaceType.OEM:
                            ((NorvaTro.Gfp.Hmi.Views.Control)((Main)Xamarin.Forms.Application.Current.MainPage).Detail.Navigation.NavigationStack.Last()).ShowMood();
                            break;

                          default:
                            Logging.Log(this, 2, 0, $"{Component.Onbekend}", LogLevel.Critical, $"{nameof(Services.FireplaceType)} '{Gfp.Controllers.Gfp.Instance.FireplaceType}' wordt niet ondersteund.");
                            break;
                        }
                      }
                      break;

                    case FireplaceMode.Manual:
                    case FireplaceMode.Thermostat:
                      // The same duplicate-view guard as in the idle case, written as five negated
                      // checks.
                      if (!(Application.Views?.OfType<MoodNoStrip>().Any() ?? false) && !(Application.Views?.OfType<MoodTop>().Any() ?? false) && !(Application.Views?.OfType<MoodBottom>().Any() ?? false) && !(Application.Views?.OfType<Views.Mood>().Any() ?? false) && !(Application.Views?.OfType<Views.FirePattern>().Any() ?? false))
                      {
                        // While the flame is starting the mood cannot be changed, and the tap is
                        // logged at Info level.
                        if (Gfp.Controllers.Gfp.Instance.Fireplace.FlameState.Value != FlameState.Starting)
                        {
                          // Thermostat mode opens the view only for non-OEM fireplaces, so an OEM
                          // fireplace in Thermostat mode does nothing here.
                          if (fireplaceMode == FireplaceMode.Manual || (fireplaceMode == FireplaceMode.Thermostat && Gfp.Controllers.Gfp.Instance.FireplaceType != Services.FireplaceType.OEM))
                          {
                            switch (Gfp.Controllers.Gfp.Instance.FireplaceType)
                            {
                              case Services.FireplaceType.Electric:
                                Application.ShowView<Views.FirePattern>();
                                break;

                              case Services.FireplaceType.OEM:
                                ((NorvaTro.Gfp.Hmi.Views.Control)((Main)Xamarin.Forms.Application.Current.MainPage).Detail.Navigation.NavigationStack.Last()).ShowMood();
                                break;

                              default:
                                Logging.Log(this, 2, 0, $"{Component.Onbekend}", LogLevel.Critical, $"{nameof(Services.FireplaceType)} '{Gfp.Controllers.Gfp.Instance.FireplaceType}' wordt niet ondersteund.");
                                break;
                            }
                          }
                        }
                        else
                        {
                          Logging.Log(this, 2, 0, $"{Component.Onbekend}", LogLevel.Info, $"Het is niet mogelijk om de mood te wijzigen wanneer de haard wordt gestart.");
                        }
                      }
                      break;

                    default:
                      Logging.Log(this, 2, 0, $"{Component.Onbekend}", LogLevel.Error, $"{nameof(FireplaceMode)} '{fireplaceMode}' wordt niet ondersteund.");
                      break;
                  }
                }
                else
                {
                  control.UpdateColors(false, ControlState.Unknown);
                }
                break;

              case GfpState.Disconnected:
                // Taps 1 to 4 each call Application.Connect. Tap 5 exceeds the limit, replaces the
                // view with the fireplaces list and resets the counter, so a later visit starts
                // again at 1.
                numberOfManualConnectionAttempts += 1;
                if (numberOfManualConnectionAttempts <= MAXIMUM_NUMBER_OF_MANUAL_CONNECTION_ATTEMPTS)
                  Application.Connect();
                else
                {
                  Application.ReplaceView<Views.Fireplaces>();
                  numberOfManualConnectionAttempts = 0;
                }
                break;
            }
          }
          #endregion
          // A footer tap counts only if the button is enabled and its BindingContext is the
          // FireplaceMode set in the constructor.
          if (backgroundFooter.ModeControls.Contains(control))
          {
            if (control.BindingContext is FireplaceMode selectedFireplaceMode)
            {
              if (control.IsEnabled == true)
              {
                // Manual and Off-to-Manual changes need FireplaceMode, FlameState and
                // NoStartWarning all reported, the fireplace either in Thermostat or with the
                // flame Off, and NoStartWarning not true. Manual with the flame On gives false;
                // Thermostat with the flame On and no warning gives true.
                var modeControlsEnabled = Gfp.Controllers.Gfp.Instance.Fireplace.FireplaceMode.HasValue && Gfp.Controllers.Gfp.Instance.Fireplace.FlameState.HasValue && Gfp.Controllers.Gfp.Instance.Fireplace.NoStartWarning.HasValue && ((Gfp.Controllers.Gfp.Instance.Fireplace.FireplaceMode.Value == FireplaceMode.Thermostat || Gfp.Controllers.Gfp.Instance.Fireplace.FlameState.Value == FlameState.Off) && Gfp.Controllers.Gfp.Instance.Fireplace.NoStartWarning.Value != true);
                // -1 marks "no mode change", and only cases that assign a real mode reach the
                // write below. Simulate never assigns one; it only toggles the effect.
                var newFireplaceMode = (FireplaceMode)(-1);
                switch (selectedFireplaceMode)
                {
                  case FireplaceMode.Off:
                    // Pressing Off while already Off, with changes allowed, acts as power-on by
                    // selecting Manual. In every other case Off is written whatever
                    // modeControlsEnabled says.
                    if (fireplaceMode == FireplaceMode.Off && modeControlsEnabled)
                    {
                      newFireplaceMode = FireplaceMode.Manual;
                    }
                    else
                    {
                      newFireplaceMode = selectedFireplaceMode;
                    }
                    break;

                  case FireplaceMode.Simulate:
                    // A null Enable counts as false, so the first press turns the effect on.
                    Application.Gfp.Effect.Enable.Value = !(Application.Gfp.Effect.Enable.Value ?? false);
                    break;

                  case FireplaceMode.Manual:
                    if (modeControlsEnabled)
                    {
                      newFireplaceMode = selectedFireplaceMode;
                    }
                    break;

                  case FireplaceMode.Thermostat:
                    // The checks run in order (availability, privilege, up-to-date room
                    // temperature), and the first failure shows its popup. Only an explicit false
                    // blocks; a null value passes on to the mode change.
                    if (Application.Gfp.Fireplace.ThermostatModeAvailable.Value == false)
                      Application.ShowPopup(Translations.ThermostatNotAvailable);
                    else if (Application.Gfp.Fireplace.ThermostatPrivilege.Value == false)
                      Application.ShowPopup(string.Format(Translations.ThermostatNotAllowed, $"{Translations.Menu} > {Translations.MenuSettings} > {Translations.Thermostat}"));
                    else if (Application.Gfp.Room.IsTemperatureUpToDate.Value == false)
                      Application.ShowPopup(Translations.ThermostatNotAvailableBecauseRoomTemperatureNotUpToDate);
                    else
                    {
                      newFireplaceMode = selectedFireplaceMode;
                      if (Gfp.Controllers.Gfp.Instance.FireplaceType == Services.FireplaceType.Electric)
                        Middleware.Interfaces.Fire.EnablePattern(0); // When switching from Manual/Off mode to Thermostat mode, the thermostat does not have info about the current fire pattern, there pattern 0 must be set.
                    }
                    break;
                }
                // Click does not redraw after writing the mode; the screen is updated by the
                // handlers that react to the controller's properties.
                if (newFireplaceMode != (FireplaceMode)(-1))
                {
                  Application.Gfp.Fireplace.FireplaceMode.Value = newFireplaceMode;
                }
              }
            }
          }
          break;

        default:
          break;
      }

      return true;
    }

    /// <summary>
    /// Reacts to effect hardware and mood changes. A change in any connection flag, or in Enable,
    /// recomputes the emulate button while connected and then runs the full FireplaceMode rebuild,
    /// which sets that button again from the same values.
    /// </summary>
    void OnEffectPropertyChanged(object sender, PropertyChangedEventArgs e)
    {
      bool refresh = false;

      switch (e.PropertyName)
      {
        case nameof(Controllers.Effect.IsGlowledModuleConnected):
        case nameof(Middleware.Interfaces.Effect.IsBedBasicConnected):
        case nameof(Middleware.Interfaces.Effect.IsSpotBasicConnected):
        case nameof(Middleware.Interfaces.Effect.IsStrip1Connected):
        case nameof(Middleware.Interfaces.Effect.IsStrip2Connected):
        case nameof(Middleware.Interfaces.Effect.IsStrip3Connected):
        case nameof(Middleware.Interfaces.Effect.IsStrip4Connected):
        case nameof(Controllers.Effect.Enable):
          if (Application.Gfp.GfpState == GfpState.Connected)
          {
            // The emulate button is usable when at least one effect module reports connected: the
            // glow LED module, bed, spot, or any of strips 1 to 4.
            var emulatorConnected = Application.Gfp.Effect.IsGlowledModuleConnected || Middleware.Interfaces.Effect.IsBedBasicConnected || Middleware.Interfaces.Effect.IsSpotBasicConnected || Middleware.Interfaces.Effect.IsStrip1Connected || Middleware.Interfaces.Effect.IsStrip2Connected || Middleware.Interfaces.Effect.IsStrip3Connected || Middleware.Interfaces.Effect.IsStrip4Connected;
            backgroundFooter.ModeEmulate.Glow(Application.Gfp.Effect.Enable.Value ?? false);
            backgroundFooter.ModeEmulate.IsEnabled = emulatorConnected;
            backgroundFooter.ModeEmulate.UpdateColors(emulatorConnected, ControlState.Unknown);
            OnFireplacePropertyChanged(this, new PropertyChangedEventArgs(nameof(Fireplace.FireplaceMode)));
            refresh = true;
          }
          break;

        // MoodId changes the big icon only while it follows PatternId, the controller is connected
        // and the fireplace is OEM. MoodId.Value is cast to the MoodId enum to look up the image.
        case nameof(Controllers.Effect.MoodId):
          // Handle MoodId:
          if (statusIconBigRotary.Name == nameof(Fireplace.PatternId) && Application.Gfp.GfpState == GfpState.Connected && Gfp.Controllers.Gfp.Instance.FireplaceType == Services.FireplaceType.OEM)
          {
            statusIconBigRotary.Alpha = 255;
            statusIconBigRotary.ResourcePath = Shared.GetResourcePath((MoodId)Gfp.Controllers.Gfp.Instance.Effect.MoodId.Value);
            refresh = true;
          }
          break;
      }

      // Property names that match no case cause no repaint.
      if (refresh)
        InvokeInvalidateSurface();
    }

    /// <summary>
    /// Blinks the big icon while the flame is starting, using a 200 ms device timer that stops by
    /// returning false once the controller is disconnected or FlameState leaves Starting. Tick 1
    /// sees frame 0, dims to alpha 100 and moves to 1; tick 2 moves to 2 with no change; tick 3
    /// reaches 3, resets to 0 and restores alpha 255. Each 600 ms cycle is dim for 400 ms and
    /// bright for 200 ms.
    /// </summary>
    int AnimateFireplaceStarting()
    {
      statusIconBigRotary.Alpha = 100;

      // The lambda captures this local, so its value carries from one tick of this timer to the
      // next.
      uint animationFrame = 0;

      Device.StartTimer(TimeSpan.FromMilliseconds(200), () =>
      {
        if (Gfp.Controllers.Gfp.Instance?.IsConnected == true && Gfp.Controllers.Gfp.Instance.Fireplace.FlameState.Value == FlameState.Starting)
        {
          var animationFrameCopy = animationFrame;
          animationFrame += 1;

          if (animationFrameCopy == 0)
          {
            statusIconBigRotary.Alpha = 100;
            InvokeInvalidateSurface();
          }
          else if (animationFrame == 3)
          {
            animationFrame = 0;
            statusIconBigRotary.Alpha = 255;
            InvokeInvalidateSurface();
          }
          return true;
        }
        return false;
      });
      return 0;
    }

    /// <summary>
    /// Event adapter. The string overload is also called directly throughout this class to force
    /// redraws.
    /// </summary>
    void OnFireplacePropertyChanged(object sender, PropertyChangedEventArgs e) => OnFireplacePropertyChanged(e.PropertyName);

    /// <summary>
    /// Redraw dispatcher keyed by property name. ControlDisabled, FireplaceMode and FlameState
    /// trigger a full rebuild; other names update a single control. The rebuild stores property
    /// names in the controls' Name fields and calls itself with them to refresh the values, and an
    /// empty name matches no case.
    /// </summary>
    void OnFireplacePropertyChanged(string propertyName)
    {
      bool refresh = false;

      switch (propertyName)
      {
        case nameof(Fireplace.ControlDisabled):
        case nameof(Fireplace.FireplaceMode):
        case nameof(Fireplace.FlameState):
          // Handle iconBig, values are set:
          if (Application.Gfp.Fireplace.FireplaceMode.Value != null && Application.Gfp.Fireplace.FlameState.Value != null && Application.Gfp.GfpState == GfpState.Connected)
          {
            // Reached only when mode and flame state are both known and the state is Connected;
            // otherwise the screen is left unchanged.
            var fireplaceMode = Application.Gfp.Fireplace.FireplaceMode.Value.Value;
            var flameState = Application.Gfp.Fireplace.FlameState.Value.Value;

            // Reset controls:
            statusRotary.BindingContext = null;
            // Every control is cleared before the per-mode switch, so a Volume name on the rotary
            // or a visible flush timer from the previous mode cannot carry into the new layout.
            statusRotary.HasGap = false;
            statusRotary.Movable = false;
            statusRotary.Name = string.Empty;
            statusRotary.Step = 0;
            statusRotary.UpdateColors(false, ControlState.Unknown);

            statusIconSmall.Item2.IsVisible = false;
            statusIconSmall.Item2.ResourcePath = string.Empty;
            statusIconSmall.Item2.UpdateColors(false, ControlState.Unknown);

            statusIconSmall.Item1.IsVisible = false;
            statusIconSmall.Item1.Name = string.Empty;
            statusIconSmall.Item1.Text(string.Empty);
            statusIconSmall.Item1.UpdateColors(false, ControlState.Unknown);

            statusIconSmallThermostat.Item2.IsVisible = false;
            statusIconSmallThermostat.Item1.IsVisible = false;

            statusIconBigRotary.Alpha = 255;
            statusIconBigRotary.Name = string.Empty;
            statusIconBigRotary.ResourcePath = string.Empty;

            // Check if control is disabled:
            var controlDisabled = Application.Gfp.Fireplace.ControlDisabled.HasValue && Application.Gfp.Fireplace.ControlDisabled.Value.Value;

            // Default footer: all four buttons lose their glow, and only Off is enabled, and only
            // when control is not disabled. The mode cases below enable the other buttons they
            // need.
            foreach (var modeControl in backgroundFooter.ModeControls)
            {
              modeControl.Glow(false);
              var controlIsEnabled = !controlDisabled && modeControl == backgroundFooter.ModeOff;
              modeControl.IsEnabled = controlIsEnabled;
              modeControl.UpdateColors(controlIsEnabled, ControlState.Unknown);
            }

            // With control disabled the rebuild stops after showing the disabled image, so the
            // mode layout and the pattern and value refreshes are skipped.
            if (controlDisabled)
            {
              statusIconBigRotary.ResourcePath = "ControlDisabled.svg";
              InvokeInvalidateSurface();
              return;
            }

            // The same module check as in OnEffectPropertyChanged, so both paths agree on whether
            // emulation is possible.
            var emulatorConnected = Application.Gfp.Effect.IsGlowledModuleConnected || Middleware.Interfaces.Effect.IsBedBasicConnected || Middleware.Interfaces.Effect.IsSpotBasicConnected || Middleware.Interfaces.Effect.IsStrip1Connected || Middleware.Interfaces.Effect.IsStrip2Connected || Middleware.Interfaces.Effect.IsStrip3Connected || Middleware.Interfaces.Effect.IsStrip4Connected;
            var effectEnabled = Application.Gfp.Effect.Enable.Value.GetValueOrDefault();
            // Kept nullable. The Thermostat layout logs an error and leaves the program icon
            // hidden when it is null.
            var thermostatProgramEnabled = Application.Gfp.Fireplace.ThermostatProgramEnabled.Value;

            switch (fireplaceMode)
            {
              // Off, Installing and Service share the idle layout: the emulate button follows the
              // connected hardware, a flush timer may show, and the Off button icon depends on the
              // lock state.
              case FireplaceMode.Off:
              case FireplaceMode.Installing:
              case FireplaceMode.Service:
                backgroundFooter.ModeEmulate.Glow(effectEnabled);
                backgroundFooter.ModeEmulate.IsEnabled = emulatorConnected;
                backgroundFooter.ModeEmulate.UpdateColors(emulatorConnected, ControlState.Unknown);

                statusIconSmall.Item2.ResourcePath = "STEP_functie_smal.svg";

                // Set FlushTime:
                statusIconSmall.Item1.Name = nameof(Fireplace.FlushTime);
                var flushTime = Application.Gfp.Fireplace.FlushTime.Value ?? TimeSpan.Zero;
                // A positive flush time opens a gap in the rotary and shows the remaining time as
                // minutes and seconds; 95 seconds shows "01:35". An unknown time counts as zero,
                // so the timer stays hidden.
                if (flushTime.Ticks > TimeSpan.Zero.Ticks)
                {
                  statusRotary.HasGap = true;

                  statusIconSmall.Item1.IsVisible = true;
                  statusIconSmall.Item1.Text($"{flushTime:mm\\:ss}");
                }

                // Determine image:
                if (flameState != FlameState.Off && Gfp.Controllers.Gfp.Instance.FenveDex.ErrorLevelIndicator < Controllers.ErrorLevelIndicator.Error)
                {
                  // The waiting image is set only when the flame is not Off and the error level is
                  // ordered below Error in ErrorLevelIndicator.
                  statusIconBigRotary.ResourcePath = "Wachttijd_Auto_Uit.svg";
                }
                // The Locked error level swaps the Off button to its locked icon; any other level
                // restores the normal icon.
                if (Gfp.Controllers.Gfp.Instance.FenveDex.ErrorLevelIndicator == Controllers.ErrorLevelIndicator.Locked)
                {
                  backgroundFooter.ModeOff.ResourcePath = "aan-uit_vuur_Locked.svg";
                }
                else
                {
                  backgroundFooter.ModeOff.ResourcePath = "Aan-uit_vuur.svg";
                }
                break;

              case FireplaceMode.Manual:
                // In Manual the rotary is coloured active even before the flame is on.
                statusRotary.UpdateColors(true, ControlState.Unknown);

                switch (flameState)
                {
                  // Each rebuild while Starting calls AnimateFireplaceStarting, and each call
                  // starts its own timer.
                  case FlameState.Starting:
                    statusIconBigRotary.ResourcePath = "Ontsteken_haard.svg";
                    AnimateFireplaceStarting();
                    break;

                  // With the flame On in Manual, the footer is enabled, the rotary gets a gap and
                  // drives Volume, and the big icon follows PatternId. The two direct calls fill
                  // in the volume angle and the step icon at once.
                  case FlameState.On:
                    backgroundFooter.ModeOff.Glow(true);

                    backgroundFooter.ModeEmulate.Glow(effectEnabled);
                    backgroundFooter.ModeEmulate.IsEnabled = emulatorConnected;
                    backgroundFooter.ModeEmulate.UpdateColors(emulatorConnected, ControlState.Unknown);

                    backgroundFooter.ModeManual.Glow(true);
                    backgroundFooter.ModeManual.UpdateColors(true, ControlState.Unknown);

                    backgroundFooter.ModeThermostat.IsEnabled = true;
                    backgroundFooter.ModeThermostat.UpdateColors(true, ControlState.Unknown);

                    statusRotary.HasGap = true;
                    statusRotary.Name = nameof(Fireplace.Volume);
                    statusIconBigRotary.Name = nameof(Fireplace.PatternId);
                    OnFireplacePropertyChanged(statusRotary.Name);
                    OnFirePropertyChanged(this, new PropertyChangedEventArgs(nameof(Middleware.Interfaces.Fire.StepValue)));

                    break;
                }

                // Handle FlushTime, if value is returned refresh the screen:
                OnFireplacePropertyChanged(statusIconSmall.Item1.Name);
                break;

              // Thermostat enables Off, Manual and emulate (when hardware is present), and sets
              // the rotary to drive ThermostatSetpoint in 0.5 steps with the setpoint label
              // visible.
              case FireplaceMode.Thermostat:
                backgroundFooter.ModeOff.Glow(true);

                backgroundFooter.ModeEmulate.Glow(effectEnabled);
                backgroundFooter.ModeEmulate.IsEnabled = emulatorConnected;
                backgroundFooter.ModeEmulate.UpdateColors(emulatorConnected, ControlState.Unknown);

                backgroundFooter.ModeManual.IsEnabled = true;
                backgroundFooter.ModeManual.UpdateColors(true, ControlState.Unknown);

                backgroundFooter.ModeThermostat.Glow(true);
                backgroundFooter.ModeThermostat.UpdateColors(true, ControlState.Unknown);

                statusRotary.HasGap = true;
                statusRotary.Name = nameof(Fireplace.ThermostatSetpoint);
                statusRotary.Step = .5;
                statusRotary.UpdateColors(true, ControlState.Unknown);

                statusIconSmallThermostat.Item1.IsVisible = true;

                if (thermostatProgramEnabled != null)
                {
                  // For OEM fireplaces the icon's image and alpha are not assigned here; only its
                  // visibility and colours are set.
                  statusIconSmallThermostat.Item2.IsVisible = true;
                  if (Gfp.Controllers.Gfp.Instance.FireplaceType != Services.FireplaceType.OEM)
                  {
                    // Non-OEM icons are drawn with the alpha that Shared.ToAlpha gives for
                    // ControlState.Disabled.
                    statusIconSmallThermostat.Item2.Alpha = NorvaTro.Gfp.Hmi.Controls.Shared.ToAlpha(ControlState.Disabled);
                    statusIconSmallThermostat.Item2.ResourcePath = (thermostatProgramEnabled.Value) ? "Thermostaat_klok.svg" : "Thermostaat_handmatig.svg";
                  }
                  statusIconSmallThermostat.Item2.UpdateColors(true, ControlState.Unknown);
                }
                else
                {
                  Logging.Log(this, 2, 0, $"{Component.Onbekend}", LogLevel.Error, "thermostatOn is 'null'.");
                }

                // With the flame Off or On the big icon follows the pattern; Starting blinks;
                // Waiting, Locked and Blocked show the waiting image.
                switch (flameState)
                {
                  case FlameState.Off:
                  case FlameState.On:
                    statusIconBigRotary.Name = nameof(Fireplace.PatternId);
                    break;

                  case FlameState.Starting:
                    statusIconBigRotary.ResourcePath = "Ontsteken_haard.svg";
                    AnimateFireplaceStarting();
                    break;

                  case FlameState.Waiting:
                  case FlameState.Locked:
                  case FlameState.Blocked:
                    statusIconBigRotary.ResourcePath = "Wachttijd_Auto_Uit.svg";
                    break;
                }

                // Handle ThermostatSetpoint, if value is returned refresh the screen:
                if (Application.Gfp.Fireplace.ThermostatSetpoint.Value != null)
                {
                  // The setpoint angle and label refresh only when a setpoint value is known.
                  OnFireplacePropertyChanged(statusRotary.Name);
                }
                break;
            }

            // Handle PatternId, if value is returned refresh the screen:
            OnFireplacePropertyChanged(statusIconBigRotary.Name);

            // Uses FlameState's declared order. States ordered before Waiting, other than
            // Starting, make the big icon follow PatternId, with the image chosen by fireplace
            // type, replacing any image set in the mode switch.
            if (flameState != FlameState.Starting && flameState < FlameState.Waiting)
            {
              statusIconBigRotary.Name = nameof(Fireplace.PatternId);

              if (Gfp.Controllers.Gfp.Instance.FireplaceType == Services.FireplaceType.OEM)
              {
                // OEM with the effect enabled shows the current mood image; otherwise it shows the
                // OEM splash image.
                if (Gfp.Controllers.Gfp.Instance.Effect.Enable.Value.GetValueOrDefault())
                  OnEffectPropertyChanged(this, new PropertyChangedEventArgs(nameof(Controllers.Effect.MoodId)));
                else
                  statusIconBigRotary.ResourcePath = "OEM_vlammen_Splash.svg";
              }
              else if (Gfp.Controllers.Gfp.Instance.FireplaceType == Services.FireplaceType.Electric)
              {
                OnFireplacePropertyChanged(this, new PropertyChangedEventArgs(nameof(Fireplace.PatternId)));
              }
              else
              {
                statusIconBigRotary.ResourcePath = "OEM_vlammen_Splash.svg";
                Logging.Log(this, 2, 0, $"{Component.Onbekend}", LogLevel.Error, $"{nameof(Gfp.Controllers.Gfp.Instance.FireplaceType)} = {Gfp.Controllers.Gfp.Instance.FireplaceType} wordt niet ondersteund.");
              }
            }
            // Repaint follows any full rebuild that got past the disabled check.
            refresh = true;
          }
          break;

        case nameof(Fireplace.FireplaceName):
          // Shown in the header label, limited by TextLengthLimit.
          discoveryStatus.Text = Application.Gfp.Fireplace.FireplaceName.Value;
          refresh = true;
          break;

        case nameof(Fireplace.FlushTime):
          // Handle FlushTime, refresh only timer:
          if (statusIconSmall.Item1.Name == nameof(Fireplace.FlushTime) && Application.Gfp.IsConnected)
          {
            // Updates only the timer, without a full rebuild, while the small rotary is bound to
            // FlushTime. A null flush time does not compare greater than zero, so the gap and
            // label are hidden and the text formats as empty.
            statusRotary.HasGap = Application.Gfp.Fireplace.FlushTime.Value > TimeSpan.Zero;
            statusRotary.UpdateColors(false, ControlState.Unknown);

            statusIconSmall.Item2.IsVisible = false;
            statusIconSmall.Item2.UpdateColors(false, ControlState.Unknown);

            statusIconSmall.Item1.IsVisible = Application.Gfp.Fireplace.FlushTime.Value > TimeSpan.Zero;
            statusIconSmall.Item1.Text($"{Application.Gfp.Fireplace.FlushTime.Value:mm\\:ss}");
            statusIconSmall.Item1.UpdateColors(false, ControlState.Unknown);

            refresh = true;
          }
          break;

        case nameof(Fireplace.PatternId):
          // Handle PatternId (OEM or E-Fire):
          if (statusIconBigRotary.Name == nameof(Fireplace.PatternId) && Application.Gfp.GfpState == GfpState.Connected)
          {
            // Only while the big icon follows PatternId. OEM hands off to the mood handler; other
            // types map the PatternId, or -1 when unknown, to an image path.
            if (Gfp.Controllers.Gfp.Instance.FireplaceType == Services.FireplaceType.OEM)
            {
              OnEffectPropertyChanged(this, new PropertyChangedEventArgs(nameof(Controllers.Effect.MoodId)));
            }
            else
            {
              statusIconBigRotary.Alpha = 255;
              statusIconBigRotary.ResourcePath = Shared.GetResourcePath(Application.Gfp.Fireplace.PatternId.Value ?? -1);
            }
            refresh = true;
          }
          break;

        case nameof(Fireplace.Volume):
          // Handle Volume, if value is returned refresh the screen:
          if (statusRotary.Name == nameof(Fireplace.Volume) && Application.Gfp.GfpState == GfpState.Connected)
          {
            // The angle comes from the volume's Min, Max and value, with 255 used when the value
            // is unknown.
            var min = Application.Gfp.Fireplace.Volume.Min;
            statusRotary.CalculateAngle(min, Application.Gfp.Fireplace.Volume.Max, (int)(Application.Gfp.Fireplace.Volume.Value ?? 255));
            refresh = true;
          }
          break;

        // StepValue is forwarded so the step icon can be redrawn by name from this dispatcher.
        case nameof(Middleware.Interfaces.Fire.StepValue):
          OnFirePropertyChanged(this, new PropertyChangedEventArgs(propertyName));
          break;

        case nameof(Fireplace.ThermostatSetpoint):
          // Handle ThermostatSetpoint, if value is returned refresh the screen:
          if (statusRotary.Name == nameof(Fireplace.ThermostatSetpoint) && Application.Gfp.GfpState == GfpState.Connected)
          {
            // Min, max and value all pass through Shared.ToFahrenheit, so the angle and label use
            // the same scale that SetGfpProperty reverses with Shared.ToCelsius.
            var fireplaceSetpoint = Application.Gfp.Fireplace.ThermostatSetpoint.Value;
            var min = Shared.ToFahrenheit(Application.Gfp.Fireplace.ThermostatSetpoint.Min);
            var max = Shared.ToFahrenheit(Application.Gfp.Fireplace.ThermostatSetpoint.Max);
            var value = Shared.ToFahrenheit(fireplaceSetpoint);

            // The rotary angle moves only when the flame is Off or On; in other flame states only
            // the label changes. The label shows one decimal place followed by a degree sign.
            if (Gfp.Controllers.Gfp.Instance.Fireplace.FlameState.Value == Controllers.FlameState.Off || Gfp.Controllers.Gfp.Instance.Fireplace.FlameState.Value == Controllers.FlameState.On)
            {
              statusRotary.CalculateAngle(min.GetValueOrDefault(), max.GetValueOrDefault(), value.GetValueOrDefault());
            }
            statusIconSmallThermostat.Item1.Text($"{Shared.ParseString(value.GetValueOrDefault(), 1)}°");
            refresh = true;
          }
          break;

        // FireplaceMode is returned -> need to refresh.
        case nameof(Fireplace.ManualModeAvailable):
        // These availability and privilege flags feed the footer state and Click's thermostat
        // checks, so each one triggers a full FireplaceMode rebuild.
        case nameof(Fireplace.ThermostatPrivilege):
        case nameof(Fireplace.NoStartWarning):
        case nameof(Fireplace.ThermostatModeAvailable):
        case nameof(Fireplace.ThermostatModeAvailableIntermediate):
        case nameof(Fireplace.ThermostatProgramEnabled):
          // Immediately refresh FireplaceMode:
          OnFireplacePropertyChanged(nameof(Fireplace.FireplaceMode));
          break;
      }

      if (refresh)
        InvokeInvalidateSurface();
    }

    /// <summary>
    /// Redraws the left step icon for Manual mode with the flame On, on StepValue or StepType
    /// changes and on direct calls from the rebuild. When control is disabled it shows the disabled
    /// image and stops.
    /// </summary>
    void OnFirePropertyChanged(object sender, PropertyChangedEventArgs e)
    {
      if (e.PropertyName == nameof(Middleware.Interfaces.Fire.StepValue) || e.PropertyName == nameof(Middleware.Interfaces.Fire.StepType))
      {
        if (Gfp.Controllers.Gfp.Instance.IsConnected)
        {
          if (Application.Gfp.Fireplace.FireplaceMode.Value == FireplaceMode.Manual && Application.Gfp.Fireplace.FlameState.Value == FlameState.On)
          {
            if (Gfp.Controllers.Gfp.Instance.Fireplace.ControlDisabled.Value.GetValueOrDefault())
            {
              statusIconBigRotary.ResourcePath = "ControlDisabled.svg";
              InvokeInvalidateSurface();
              return;
            }
            switch (Middleware.Interfaces.Fire.StepType)
            {
              case StepType.Step:
                break;

              case StepType.StepLowHigh:
                // With Max 3, a value of 3 shows the high icon, and 0 or 1 shows the low icon.
                if (Middleware.Interfaces.Fire.StepValue.Value == Middleware.Interfaces.Fire.StepValue.Max)
                  statusIconSmall.Item2.ResourcePath = "STEP_functie_hoog.svg";
                else
                  statusIconSmall.Item2.ResourcePath = "STEP_functie_laag.svg";
                break;

              case StepType.StepOnOffPicker:
                switch (Gfp.Controllers.Gfp.Instance.FireplaceType)
                {
                  case Services.FireplaceType.Electric:
                    // Picker icons are indexed by StepValue in the file list of the matching
                    // picker class. A value at or past the list's length, or a null value, is
                    // logged and leaves the icon unchanged.
                    if (Middleware.Interfaces.Fire.StepValue.Value < SKPickerStepDuo.STEP_CIRCLE_PICTURE_FILE_NAME.Length)
                      statusIconSmall.Item2.ResourcePath = SKPickerStepDuo.STEP_CIRCLE_PICTURE_FILE_NAME[(int)Middleware.Interfaces.Fire.StepValue.Value];
                    else
                      Logging.Log(this, 2, 0, $"{Component.Onbekend}", LogLevel.Error, $"{nameof(Middleware.Interfaces.Fire.StepValue)} {Middleware.Interfaces.Fire.StepValue.Value} wordt niet ondersteund.");
                    break;

                  case Services.FireplaceType.OEM:
                    if (Middleware.Interfaces.Fire.StepValue.Value < SKPickerStepEFire.STEP_CIRCLE_PICTURE_FILE_NAME.Length)
                      statusIconSmall.Item2.ResourcePath = SKPickerStepEFire.STEP_CIRCLE_PICTURE_FILE_NAME[(int)Middleware.Interfaces.Fire.StepValue.Value];
                    else
                      Logging.Log(this, 2, 0, $"{Component.Onbekend}", LogLevel.Error, $"{nameof(Middleware.Interfaces.Fire.StepValue)} {Middleware.Interfaces.Fire.StepValue.Value} wordt niet ondersteund.");
                    break;

                  default:
                    Logging.Log(this, 2, 0, $"{Component.Onbekend}", LogLevel.Error, $"{nameof(Gfp.Controllers.Gfp.Instance.FireplaceType)} '{Gfp.Controllers.Gfp.Instance.FireplaceType}' wordt niet ondersteund.");
                    break;
                }
                break;

              default:
                Logging.Log(string.Empty, 2, 0, $"{Component.Onbekend}", LogLevel.Error, $"{nameof(Middleware.Interfaces.Fire.StepType)} {Middleware.Interfaces.Fire.StepType} wordt niet ondersteund.");
                break;
            }

            statusIconSmall.Item2.UpdateColors(true, ControlState.Unknown);
            statusIconSmall.Item1.UpdateColors(true, ControlState.Unknown);

            // E-Fire update:
            // Update flame visibility (Every time the listener can be entered, when the returned value equals FireEffect.off or when returned PatternId equals 2 the changes need to be made)
            bool flameVisibility;
            // The step icon and its label show only when StepType is not Step; OEM also hides them
            // when PatternId is 2. Unknown fireplace types hide them and log a critical entry.
            if (Gfp.Controllers.Gfp.Instance.FireplaceType == Services.FireplaceType.Electric)
            {
              flameVisibility = Middleware.Interfaces.Fire.StepType != StepType.Step;
            }
            // OEM update, every time the listener can be entered, when the returned value equals FireEffect.off or when returned PatternId equals 2 the changes need to be made:
            else if (Gfp.Controllers.Gfp.Instance.FireplaceType == Services.FireplaceType.OEM)
            {
              flameVisibility = Middleware.Interfaces.Fire.StepType != StepType.Step && Gfp.Controllers.Gfp.Instance.Fireplace.PatternId.Value != 2;
            }
            else
            {
              flameVisibility = false;
              Logging.Log(this, 2, 0, $"{Component.Onbekend}", LogLevel.Critical, $"{nameof(Gfp.Controllers.Gfp.Instance.FpType)} = {Gfp.Controllers.Gfp.Instance.FpType} wordt niet ondersteund.");
            }

            statusIconSmall.Item2.IsVisible = flameVisibility;
            statusIconSmall.Item1.IsVisible = flameVisibility;

            InvokeInvalidateSurface();
          }
        }
      }
    }

    /// <summary>
    /// Maps the FenveDex error level to an indicator icon; a level with no case leaves the path
    /// empty and hides the indicator. A full rebuild follows because the idle layout reads the
    /// error level for the waiting image and the locked Off icon.
    /// </summary>
    void OnFenveDexPropertyChanged(object s, PropertyChangedEventArgs e)
    {
      if (e.PropertyName != nameof(Gfp.Controllers.Gfp.Instance.FenveDex.ErrorLevelIndicator)) return;

      var resourcePath = string.Empty;

      switch (Gfp.Controllers.Gfp.Instance.FenveDex.ErrorLevelIndicator)
      {
        case Controllers.ErrorLevelIndicator.Counter:
        case Controllers.ErrorLevelIndicator.Info:
          resourcePath = "IconInformationVariant.svg";
          break;

        case Controllers.ErrorLevelIndicator.Warning:
          resourcePath = "IconAlertCircleOutline.svg";
          break;

        case Controllers.ErrorLevelIndicator.Error:
          resourcePath = "IconCloseCircleOutline.svg";
          break;

        case Controllers.ErrorLevelIndicator.Locked:
          resourcePath = "IconLockOutline.svg";
          break;
      };

      if (!string.IsNullOrEmpty(resourcePath))
      {
        errorLevelIndicator.ResourcePath = resourcePath;
        errorLevelIndicator.IsVisible = true;
      }
      else
      {
        errorLevelIndicator.IsVisible = false;
      }

      OnFireplacePropertyChanged(nameof(Fireplace.FireplaceMode));
    }

    void OnGfpStateUpdated(object sender, EventArgs e) => OnGfpStateUpdated();

    /// <summary>
    /// Reacts to connection state and refreshes the fireplace name first in every state. Connecting
    /// shows the connecting image, Connected shows the header and rebuilds, and Disconnected clears
    /// the rotary and icons and disables the footer. A repaint follows in every state.
    /// </summary>
    void OnGfpStateUpdated()
    {
      OnFireplacePropertyChanged(nameof(Fireplace.FireplaceName));

      switch (Application.Gfp.GfpState)
      {
        case GfpState.Connecting:
          statusIconBigRotary.Alpha = 255;
          statusIconBigRotary.ResourcePath = "Connecting.svg";
          break;

        case GfpState.Connected:
          roomButton.IsVisible = true;
          temperatureStatus.IsVisible = true;
          discoveryButton.IsVisible = true;

          // Order of the initial build: mood image first, then the full mode layout (which can
          // overwrite the big icon), then the room temperature label.
          OnEffectPropertyChanged(this, new PropertyChangedEventArgs(nameof(Controllers.Effect.MoodId)));       //trigger intitial screen build
          OnFireplacePropertyChanged(nameof(Fireplace.FireplaceMode));
          OnRoomPropertyChanged(nameof(Controllers.Room.Temperature));                              //trigger intitial screen build
          break;

        case GfpState.Disconnected:
          roomButton.IsVisible = false;
          temperatureStatus.IsVisible = false;

          statusRotary.BindingContext = null;
          statusRotary.HasGap = false;
          statusRotary.Movable = false;
          statusRotary.UpdateColors(false, ControlState.Unknown);

          statusIconBigRotary.Alpha = 255;
          statusIconBigRotary.ResourcePath = "Connectie_verbroken_zonder_vuur.svg";

          statusIconSmall.Item2.IsVisible = false;
          statusIconSmall.Item2.UpdateColors(false, ControlState.Unknown);

          statusIconSmall.Item1.IsVisible = false;
          statusIconSmall.Item1.UpdateColors(false, ControlState.Unknown);

          statusIconSmallThermostat.Item2.IsVisible = false;
          statusIconSmallThermostat.Item1.IsVisible = false;

          foreach (var modeControl in backgroundFooter.ModeControls)
          {
            modeControl.Glow(false);
            modeControl.IsEnabled = false;
            modeControl.UpdateColors(false, ControlState.Unknown);
          }
          break;
      }

      InvokeInvalidateSurface();
    }

    void OnRoomPropertyChanged(object sender, PropertyChangedEventArgs e)
    {
      OnRoomPropertyChanged(e.PropertyName);
    }

    /// <summary>
    /// A change in IsTemperatureUpToDate rebuilds the screen, because Thermostat selection depends
    /// on it. A Temperature change rewrites the header label and repaints.
    /// </summary>
    void OnRoomPropertyChanged(string propertyName)
    {
      switch (propertyName)
      {
        case nameof(Controllers.Room.IsTemperatureUpToDate):
          OnFireplacePropertyChanged(nameof(Fireplace.FireplaceMode));
          break;

        case nameof(Controllers.Room.Temperature):
          GfpProperty<double?> temperature = Application.Gfp.Room.Temperature;
          // Only an enabled temperature with a value is converted with Shared.ToFahrenheit and
          // shown with one decimal; otherwise a dash and a degree sign are shown.
          if (temperature.Enabled && (temperature.HasValue))
          {
            temperatureStatus.Text = $"{Shared.ParseString(Shared.ToFahrenheit(temperature.Value).Value, 1)}°";
          }
          else
          {
            temperatureStatus.Text = $"{Translations.Dash}°";
          }
          InvokeInvalidateSurface();
          break;
      }
    }

    /// <summary>
    /// Writes a rotary value back to the controller by property name. The setpoint goes through
    /// Shared.ToCelsius. Volume is rounded with Math.Round, which rounds halves to even, so 2.5
    /// becomes 2 and 3.5 becomes 4. Other names are ignored.
    /// </summary>
    void SetGfpProperty(string propertyName, double value)
    {
      switch (propertyName)
      {
        case nameof(Fireplace.ThermostatSetpoint):
          Application.Gfp.Fireplace.ThermostatSetpoint.Value = Shared.ToCelsius(value);
          break;

        case nameof(Fireplace.Volume):
          Application.Gfp.Fireplace.Volume.Value = (int)Math.Round(value);
          break;
      }
    }
  }
}
