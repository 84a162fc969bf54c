/*
 * Routes touches to a set of drawable controls and draws them over a background. Click hit-tests
 * each visible control and asks the overridable Click whether the touch counts, while
 * touchedControl lets one control own a press until release. Visual changes raise
 * InvalidateSurface so that a subscriber repaints by calling Paint.
 */
using SkiaSharp;
using SkiaSharp.Views.Forms;
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using NorvaTro.Gfp.Hmi.Controls;

namespace NorvaTro.Gfp.Hmi.ViewModels
{
    internal abstract class SKModel: BindableModel
    {

        #region Events

        internal event EventHandler InvalidateSurface;

        #endregion

        #region Variables

        private readonly SKBackground background = new SKBackground();
        private readonly ICollection<SKControl> controls = new Collection<SKControl>();

        /// <summary>
        /// Control that accepted the current press; it is null while no press is held.
        /// </summary>
        private SKControl touchedControl = null;

        #endregion

        #region Public methods

        internal void Click(SKPoint location, SKTouchAction action, SKTouchDeviceType device = SKTouchDeviceType.Touch)
        {
            foreach (SKControl control in controls)
            {
                if (control.IsVisible)
                {
                    // Only a Pressed or Released that the overridable Click accepts triggers a
                    // repaint; Moved is accepted but redraws nothing.
                    if(control.Click(location) && Click(control, location, action))
                    {
                        if (action == SKTouchAction.Pressed || action == SKTouchAction.Released) InvokeInvalidateSurface();
                    }
                    // Any action from Released onward in the enum order ends a focus, even off the
                    // control, and restores the colors it had before the press.
                    if (control.State == ControlState.Focused && action >= SKTouchAction.Released)
                    {
                        control.UpdateColors(false, control.PreviousState);
                        touchedControl = null;
                        InvokeInvalidateSurface();
                    }
                }
            }
            // Clears the press owner even when the release lands outside every control, so the
            // next Pressed can be claimed.
            if (action == SKTouchAction.Released) touchedControl = null;
        }

        internal void Paint(SKCanvas canvas)
        {

            // The background is drawn first so the controls land on top, and later-added controls
            // overlap earlier ones.
            if (background.IsVisible) background.Paint(canvas);

            foreach (SKControl control in controls)
            {
                if (control.IsVisible) control.Paint(canvas);
            }
        }

        #endregion

        #region Protected methods

        protected void AddControls(params SKControl[] controls)
        {
            foreach (SKControl control in controls)
            {
                this.controls.Add(control);
            }
        }

        protected virtual bool Click(SKControl control, SKPoint location, SKTouchAction action)
        {
            switch (action)
            {
                case SKTouchAction.Pressed:
                    // Within one touch, the earliest-added hit control claims the press; later
                    // ones return false and get no focus colors.
                    if(Application.IsNull(touchedControl))
                    {
                        touchedControl = control;
                        control.UpdateColors(false, ControlState.Focused);
                        return true;
                    }
                    else
                    {
                        return false;
                    }
                case SKTouchAction.Moved:
                    return true;
                case SKTouchAction.Released:
                    if (touchedControl == control)
                    {
                        touchedControl = null;
                        return true;
                    }
                    else
                    {
                        return false;
                    }
                default:
                    return false;
            }
        }

        protected void InvokeInvalidateSurface()
        {
            EventHandler handler = InvalidateSurface;
            if (handler != null) Application.Invoke(handler, null);
        }

        #endregion

    }
}
