/*
 * View model for one weekday of the fireplace thermostat program, drawing that day's set points on
 * a line graph. The constructor builds the graph with grids and labels, Start subscribes to
 * fireplace changes and forces a first redraw, and Stop unsubscribes. Each ThermostatProgram
 * notification rebuilds the day's points in Fahrenheit and draws them when exactly four are
 * complete.
 */
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Linq;
using NorvaTro.Gfp.Hmi.Controls;

namespace NorvaTro.Gfp.Hmi.ViewModels
{
    internal class ThermostatProgram : SKModel
    {
        /// <summary>
        /// The number of Hours in a Day.
        /// </summary>
        internal const Int32 HoursInDay = 24;

        /// <summary>
        /// The number of Minutes in a Day.
        /// </summary>
        internal const Int32 MinutesInDay = 1440;

        /// <summary>
        /// The number of Minutes in an Hour.
        /// </summary>
        internal const Int32 MinutesInHour = 60;

        /// <summary>
        /// A day is drawn only when it yields exactly this many complete points.
        /// </summary>
        const Int32 pointsInDay = 4;

        readonly DayOfWeek dayOfWeek;
        readonly SKLineGraph lineGraph;

        public IEnumerable<Controllers.ClockThermostatPoint> GfpCollection
        {
            get { return Application.Gfp.Fireplace.ThermostatProgram.Value?[dayOfWeek].Points; }
        }

        public String TextDayOfWeek
        {
            get { return Shared.ParseString(dayOfWeek); }
        }

        internal ThermostatProgram(DayOfWeek dayOfWeek)
        {
            this.dayOfWeek = dayOfWeek;
            OnPropertyChanged(nameof(TextDayOfWeek));
            // The graph is built over every day key in the program and set to HoursInDay (24)
            // lines.
            lineGraph = new SKLineGraph(Application.Gfp.Fireplace.ThermostatProgram.Value.Keys) { Lines = HoursInDay };
            lineGraph.AddGrids();
            lineGraph.AddDayOfWeekGrids();
            lineGraph.AddDayOfWeekHorizontalLabels();
            AddControls(lineGraph);
        }

        public override void Start()
        {
            base.Start();
            // This handler must match the one removed in Stop, or the view model stays attached to
            // the fireplace after stopping.
            Application.Gfp.Fireplace.PropertyChanged += base.OnPropertyChanged;
            OnPropertyChanged(nameof(ThermostatProgram));
        }

        public override void Stop()
        {
            base.Stop();
            Application.Gfp.Fireplace.PropertyChanged -= base.OnPropertyChanged;
        }

        protected override void OnPropertyChanged(String propertyName)
        {
            base.OnPropertyChanged(propertyName);

            // Only the ThermostatProgram notification triggers the rebuild; other property names
            // just go to the base class.
            if (propertyName != nameof(ThermostatProgram)) { return; }

            Collection<(int Hour, int Minute, double Value)> collection = new Collection<(int Hour, int Minute, double Value)>();
            // The last key is the previous day used for day 0, so the week wraps around; every
            // other day uses the day before it.
            DayOfWeek prev = Application.Gfp.Fireplace.ThermostatProgram.Value.Keys.LastOrDefault();
            double prevValue = 0.0;

            if (Application.Gfp.Fireplace.ThermostatProgram.HasValue)
            {
                Controllers.ClockThermostatDay now = Application.Gfp.Fireplace.ThermostatProgram.Value[dayOfWeek];
                if (!Application.IsNull(now))
                {
                    foreach (Controllers.ClockThermostatPoint info in now.Points)
                    {
                        // Points missing an hour, minute or set point are skipped: four points
                        // where one lacks a minute give three entries, so no lines are added.
                        if (info.Hour.Value is null) continue;
                        if (info.Minute.Value is null) continue;
                        if (info.SetPoint.Value is null) continue;
                        collection.Add((info.Hour.Value.GetValueOrDefault(), info.Minute.Value.GetValueOrDefault(), Shared.ToFahrenheit(info.SetPoint.Value, false).GetValueOrDefault()));
                    }

                    if (0 < (int)dayOfWeek)
                    {
                        prev = (DayOfWeek)((int)dayOfWeek - 1);
                    }

                    Controllers.ClockThermostatDay before = Application.Gfp.Fireplace.ThermostatProgram.Value[prev];
                    if (!Application.IsNull(before))
                    {
                        Controllers.ClockThermostatPoint beforeLastDayValue = before.Points.LastOrDefault();
                        // Without a previous-day point or set point, the method returns before
                        // drawing or invalidating the surface.
                        if (beforeLastDayValue is null) return;
                        if (beforeLastDayValue.SetPoint.Value is null) return;
                        {
                            prevValue = Shared.ToFahrenheit(beforeLastDayValue.SetPoint.Value, false).GetValueOrDefault();
                        }
                        // AddDayOfWeekLines receives the day's points, the 1440-minute day span
                        // and the previous day's last set point.
                        if (collection.Count() == pointsInDay)
                        {
                            lineGraph.AddDayOfWeekLines(collection, MinutesInDay, prevValue);
                        }
                        InvokeInvalidateSurface();
                    }
                }
            }
        }
    }
}
