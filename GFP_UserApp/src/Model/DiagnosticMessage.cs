/*
 * Carries the texts, filters and view types that describe one diagnostic code and its recorded
 * occurrences; as a struct it is copied on every assignment.
 */
using System;

namespace NorvaTro.Gfp.Hmi.Model
{
    /// <summary>
    /// Definition of the Diagnostic element.
    /// </summary>
    public struct DiagnosticMessage
    {
        public String EnumName { get; set; }

        public String Code { get; set; }

        public String HoneywellCode { get; set; }

        public Controllers.AccessLevel UserLevelFilter { get; set; }

        public Int32 ErrorPriority { get; set; }

        public String CodeTitle { get; set; }

        public String Title { get; set; }

        public String ErrorGeneric { get; set; }

        public String Symptoms { get; set; }

        public String Restrictions { get; set; }

        public String SolutionCustomer { get; set; }

        public Boolean CustomerActionButton { get; set; }

        /// <summary>
        /// Stores a Type, not a view instance, and is null in a default-constructed struct.
        /// </summary>
        public Type CustomerViewType { get; set; }

        public Type DealerViewType { get; set; }

        public String ErrorTechnical { get; set; }

        public String SolutionDealer { get; set; }

        public String SolutionExpert { get; set; }

        public String SolutionNothingHelps { get; set; }

        public String PartNumbers { get; set; }

        /// <summary>
        /// Count, Date and BurningHours are plain strings, so nothing here parses or checks them as
        /// numbers or dates.
        /// </summary>
        public String Count { get; set; }

        public String Date { get; set; }

        public String BurningHours { get; set; }
    }
}
