/*
 * Draws the weekly thermostat program as a line graph with 24 lines, one program line per day, and
 * one image button per day. Start attaches to fireplace property changes and Gfp state updates,
 * then calls both handlers once so the graph and buttons match the current data. A released touch
 * on an enabled day button raises DayClicked with that day. Program changes redraw the lines, and
 * state changes enable the buttons or disable them.
 */
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Linq;
using SkiaSharp.Views.Forms;
using NorvaTro.Gfp.Controllers;
using NorvaTro.Gfp.Hmi.Controls;

namespace NorvaTro.Gfp.Hmi.ViewModels
{
    internal class SettingsGraphThermostat : SKModel
    {
        /// <summary>
        /// Raised through Application.Invoke with the day bound to the released button.
        /// </summary>
        internal event EventHandler<DayOfWeek> DayClicked;

        private readonly SKLineGraph lineGraph;
        /// <summary>
        /// Created by the graph, one per day key, and enabled only together.
        /// </summary>
        private readonly IEnumerable<SKImageButton> images;

        /// <summary>
        /// Set while a day's program view is being opened; cleared when this view starts again.
        /// </summary>
        internal bool Busy { get; set; }

        internal SettingsGraphThermostat()
        {
            // The day keys come from the program's current value, so ThermostatProgram must have a
            // value when this view is built.
            var days = Application.Gfp.Fireplace.ThermostatProgram.Value.Keys;

            lineGraph = new SKLineGraph(days)
            {
                Lines = 24
            };

            lineGraph.AddGrids();
            lineGraph.AddProgramGrids();
            lineGraph.AddHorizontalLabels();
            // The labels run from 0 to the number of days, matching one row per day.
            lineGraph.AddVerticalLabels(0, days.Count);

            AddControls(lineGraph);

            images = lineGraph.AddVerticalImageButtons(days.Count);
            AddControls(images.ToArray());
        }

        public override void Start()
        {
            base.Start();

            // Clears Busy, so a day can be opened again after returning to this view.
            Busy = false;

            Application.Gfp.Fireplace.PropertyChanged += OnPropertyChanged;
            Application.Gfp.OnGfpStateUpdated += OnGfpStateUpdated;

            OnGfpStateUpdated();
            // Called once directly, so the lines are drawn before any change event arrives.
            OnPropertyChanged(nameof(Fireplace.ThermostatProgram));
        }

        public override void Stop()
        {
            base.Stop();

            Application.Gfp.Fireplace.PropertyChanged -= OnPropertyChanged;
            Application.Gfp.OnGfpStateUpdated -= OnGfpStateUpdated;
        }

        protected override bool Click(SKControl control, SkiaSharp.SKPoint location, SKTouchAction action)
        {
            // Every action except Released returns false, and base.Click is not consulted here.
            if (action != SKTouchAction.Released)
            {
                return false;
            }

            if (control.BindingContext is DayOfWeek day)
            {
                // A disabled day button is ignored, but the touch still counts as handled and
                // returns true.
                if (control.IsEnabled)
                {
                    var handler = DayClicked;

                    if (handler != null)
                    {
                        Application.Invoke(handler, day);
                    }
                }
            }

            return true;
        }

        protected override void OnPropertyChanged(string propertyName)
        {
            base.OnPropertyChanged(propertyName);

            if (propertyName != nameof(Fireplace.ThermostatProgram))
            {
                return;
            }

            // Holds one list of (hour, minute, setpoint) per day. The setpoint is passed through
            // Shared.ToFahrenheit, and any null part becomes 0.
            var points = new Collection<IEnumerable<(int hour, int minute, double setpoint)>>();

            if (!Application.Gfp.Fireplace.ThermostatProgram.HasValue)
            {
                // Without a program, the previous lines stay on the graph.
                return;
            }

            foreach (var day in Application.Gfp.Fireplace.ThermostatProgram.Value)
            {
                var program = new Collection<(int, int, double)>();

                foreach (var time in day.Value.Points)
                {
                    program.Add((time.Hour.Value ?? default, time.Minute.Value ?? default, Shared.ToFahrenheit(time.SetPoint.Value) ?? default));
                }

                if (program.Count == day.Value.Points.Count())
                {
                    points.Add(program);
                }
            }

            // The lines are replaced only when every day produced a list. Otherwise the graph
            // keeps its old lines.
            if (points.Count != Application.Gfp.Fireplace.ThermostatProgram.Value.Count())
            {
                return;
            }

            lineGraph.AddProgramLines(points);

            InvokeInvalidateSurface();
        }

        /// <summary>
        /// Turns the event signature into a call to the parameterless update.
        /// </summary>
        private void OnGfpStateUpdated(object sender, System.EventArgs e)
        {
            OnGfpStateUpdated();
        }

        private void OnGfpStateUpdated()
        {
            // Day buttons are only clickable while the fireplace is Connected.
            var enable = Application.Gfp.GfpState == GfpState.Connected;

            foreach (var image in images)
            {
                image.IsEnabled = enable;
                image.UpdateColors(enable);
            }

            InvokeInvalidateSurface();
        }
    }
}
