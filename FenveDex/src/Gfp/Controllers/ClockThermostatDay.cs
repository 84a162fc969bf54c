/*
 * Holds four ordered switch points for one weekday and keeps their times strictly increasing.
 * UpdatePoint clamps a requested minute against the neighbouring points, and SetPoint then writes
 * the time and the set-point value. Events raised by any point are forwarded through this day's
 * own OnPropertyChanged and OnPropertySet, so listeners subscribe once per day instead of once per
 * point.
 */
using System;
using System.Collections.Generic;
using System.Linq;

namespace NorvaTro.Gfp.Controllers
{
	public class ClockThermostatDay
	{
		public event Action OnPropertyChanged;
		public event Action OnPropertySet;

		/// <summary>
		/// Fixed at four entries; P1 to P4 and UpdatePoint's cases 0 to 3 all assume exactly this
		/// count.
		/// </summary>
		readonly ClockThermostatPoint[] points = new ClockThermostatPoint[4];

		public ClockThermostatDay(DayOfWeek day)
		{
			for (int index = 0; index < points.Length; index++)
			{
				ClockThermostatPoint point = new(day, index);

				point.OnPropertySet += () => OnPropertySet?.Invoke();
				point.PropertyChanged += (s, e) => OnPropertyChanged?.Invoke();

				points[index] = point;
			}
		}

		private void SetPoint(int index, int minuteOfDay, double setPoint)
		{
			// A minute of 1440 or more leaves the point untouched, set-point value included, but
			// the change event below still fires.
			if (minuteOfDay < TimeSpan.MinutesPerDay)
			{
				var point = points.ElementAt(index);
				point.MinuteOfDay = minuteOfDay;
				point.SetPoint.Value = setPoint;
			}

			OnPropertyChanged?.Invoke();
		}

		public void UpdatePoint(int index, int minuteOfDay, double setPoint)
		{
			// Each case keeps the new minute strictly between its neighbours: with P2 at 480,
			// asking P1 for 500 stores 479; with P1 at 360, asking P2 for 300 stores 361. An index
			// outside 0 to 3 does nothing and raises no event.
			switch (index)
			{
				case 0:
					if (minuteOfDay >= P2.MinuteOfDay)
					{
						SetPoint(0, P2.MinuteOfDay - 1, setPoint);
					}
					else
					{
						SetPoint(0, minuteOfDay, setPoint);
					}
					break;

				case 1:
					if (minuteOfDay >= P3.MinuteOfDay)
					{
						SetPoint(1, P3.MinuteOfDay - 1, setPoint);
					}
					else if (minuteOfDay <= P1.MinuteOfDay)
					{
						SetPoint(1, P1.MinuteOfDay + 1, setPoint);
					}
					else
					{
						SetPoint(1, minuteOfDay, setPoint);
					}
					break;
					
				case 2:
					if (minuteOfDay >= P4.MinuteOfDay)
					{
						SetPoint(2, P4.MinuteOfDay - 1, setPoint);
					}
					else if (minuteOfDay <= P2.MinuteOfDay)
					{
						SetPoint(2, P2.MinuteOfDay + 1, setPoint);
					}
					else
					{
						SetPoint(2, minuteOfDay, setPoint);
					}
					break;
					
				case 3:
					// P4 has no upper neighbour, so only SetPoint's day-length check limits it.
					if (minuteOfDay <= P3.MinuteOfDay)
					{
						SetPoint(3, P3.MinuteOfDay + 1, setPoint);
					}
					else
					{
						SetPoint(3, minuteOfDay, setPoint);
					}
					break;
					
				default:
					break;
			}
		}

		public ClockThermostatPoint P1 => points.ElementAt(0);
		public ClockThermostatPoint P2 => points.ElementAt(1);
		public ClockThermostatPoint P3 => points.ElementAt(2);
		public ClockThermostatPoint P4 => points.ElementAt(3);

		public IEnumerable<ClockThermostatPoint> Points => points;
	}
}
