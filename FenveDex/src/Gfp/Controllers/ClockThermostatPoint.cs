/*
 * Holds one point of a per-day thermostat schedule, identified by a DayOfWeek and an index, with
 * hour, minute and setpoint values each held in a range-limited GfpProperty. The write-request
 * callback given to all three properties and the base UpdateRequest both raise OnPropertySet, so
 * the owner hears of any change through one event. The internal Set* methods load values with
 * range checks, and MinuteOfDay converts between the hour/minute pair and minutes since midnight.
 */
using System;
using NorvaTro.Gfp.Interfaces;

namespace NorvaTro.Gfp.Controllers
{
    public class ClockThermostatPoint : Notify
    {
        /// <summary>
        /// Raised with no arguments whenever any of the three values asks to be written or an
        /// update is requested, so a listener must re-read all values itself.
        /// </summary>
        public event Action OnPropertySet;

        #region Properties

        public DayOfWeek Day { get; private set; }

        public GfpProperty<int?> Hour { get; private set; }

        public int Index { get; private set; }

        public GfpProperty<int?> Minute { get; private set; }

        public GfpProperty<double?> SetPoint { get; private set; }

        /// <summary>
        /// The base is disposed first, then the three properties; the null-conditional calls cover
        /// a point whose constructor did not finish assigning them.
        /// </summary>
        protected override void Dispose(bool dispose)
        {
            base.Dispose(dispose);

            SetPoint?.Dispose();
            Hour?.Dispose();
            Minute?.Dispose();
        }

        /// <summary>
        /// Reads treat a missing hour or minute as 0, so Hour 7 and Minute 30 give 450, and Hour 7
        /// with no minute gives 420.
        /// </summary>
        internal int MinuteOfDay
        {
            get
            {
                return (Hour.Value ?? 0) * 60 + (Minute.Value ?? 0);
            }
            set
            {
                // The minutes are split through a TimeSpan, so 450 gives Hour 7 and Minute 30,
                // while 1500 gives Hour 1 and Minute 0 because the whole day is dropped by Hours.
                TimeSpan timespan = new TimeSpan(0, value, 0);
                Hour.Value = timespan.Hours;
                Minute.Value = timespan.Minutes;
            }
        }

        #endregion Properties

        #region Constructors

        /// <summary>
        /// The ranges set here are the ones the Set* methods check against: setpoint 5 to 30, hour
        /// 0 to 23 and minute 0 to 59.
        /// </summary>
        internal ClockThermostatPoint(DayOfWeek day, int index)
        {
            Day = day;
            Index = index;
            SetPoint = new GfpProperty<double?>
            (
                name: "SetPoint",
                writeRequest: WriteRequestProperty,
                min: 5d,
                max: 30d,
                isEnabled: true
            );
            Hour = new GfpProperty<int?>
            (
                name: "Hour",
                writeRequest: WriteRequestProperty,
                min: 0,
                max: 23,
                isEnabled: true
            );
            Minute = new GfpProperty<int?>
            (
                name: "Minute",
                writeRequest: WriteRequestProperty,
                min: 0,
                max: 59,
                isEnabled: true
            );
        }

        #endregion Constructors

        #region Methods

        /// <summary>
        /// Only the upper bound is tested, so 24 throws and 23 is stored with SetPrivateValue
        /// rather than through Value.
        /// </summary>
        internal void SetHour(int value)
        {
            if (Hour.Max < value)
            {
                throw new ArgumentOutOfRangeException();
            }

            Hour.SetPrivateValue(value);
        }

        internal void SetMinute(int value)
        {
            if (Minute.Max < value)
            {
                throw new ArgumentOutOfRangeException();
            }

            Minute.SetPrivateValue(value);
        }

        /// <summary>
        /// Both bounds are tested, so 4.5 or 30.5 throws and a value such as 21.5 is stored.
        /// </summary>
        internal void SetSetPoint(double value)
        {
            if (value < SetPoint.Min || SetPoint.Max < value)
            {
                throw new ArgumentOutOfRangeException();
            }

            SetPoint.SetPrivateValue(value);
        }

        protected override void UpdateRequest(string name)
        {
            OnPropertySet?.Invoke();
        }

        private void WriteRequestProperty(object sender, string e)
        {
            OnPropertySet?.Invoke();
        }

        #endregion Methods
    }
}
