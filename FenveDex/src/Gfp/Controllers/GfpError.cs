/*
 * Holds one controller error entry for data binding: each setter hands the new value and its
 * backing field to the base model's OnPropertyChanged. Equality compares only the error code, so
 * two entries with the same code but different counts, history flags or timestamps are equal.
 */
using System;

using Xamarin.Forms;

using static NorvaTro.Gfp.Controllers.GfpErrorCode;

namespace NorvaTro.Gfp.Controllers
{
    public class GfpError : BindableModel, IEquatable<GfpError>
    {
        bool active;

        uint burningHours;

        int counts;

        GfpErrorCode errorCode;

        ErrorLevelIndicator errorLevel;

        bool history;

        DateTime lastOccurred;

        public bool Active { get => active; set => OnPropertyChanged(value, ref active); }

        public uint BurningHours { get => burningHours; set => OnPropertyChanged(value, ref burningHours); }

        public int Counts { get => counts; set => OnPropertyChanged(value, ref counts); }

        public GfpErrorCode ErrorCode { get => errorCode; set => OnPropertyChanged(value, ref errorCode); }

        public ErrorLevelIndicator ErrorLevel { get => errorLevel; set => OnPropertyChanged(value, ref errorLevel); }

        public bool History { get => history; set => OnPropertyChanged(value, ref history); }

        public DateTime LastOccurred { get => lastOccurred; set => OnPropertyChanged(value, ref lastOccurred); }

        /// <summary>
        /// Matching on ErrorCode alone lets List.Contains or IndexOf find an existing entry by
        /// code, whatever its other fields hold.
        /// </summary>
        public bool Equals(GfpError gfpError)
        {
            return ErrorCode == gfpError.ErrorCode;
        }
    }
}
