using System;
using System.Collections.Generic;
using System.Globalization;

namespace MelviRix.Entities
{
    /// <summary>
    /// Holds the payslips grouped by year, each year holding its months.
    /// </summary>
    public class PayslipsEntity : BaseEntity
    {
        /// <summary>
        /// This is a field, not a property, so serializers or bindings that read only properties
        /// skip it.
        /// </summary>
        public List<PayslipYearEntity> PayslipYears;

        public PayslipsEntity() {
            PayslipYears = new List<PayslipYearEntity>();
        }
    }

    /// <summary>
    /// In Months (dropdown), these would be Month: January, Feburuary, March, etc
    /// </summary>
    public class PayslipMonthEntity
    {
        public int Year { get; set; }
        public int Month { get; set; }
        public string MonthName { get; set; }
        public string VesselName { get; set; }
        /// <summary>
        /// Gives "MARCH (Vessel)", or just "MARCH" when VesselName is null or empty.
        /// </summary>
        public string DisplayVesselName
        {
            get
            {
                if (string.IsNullOrEmpty(VesselName))
                {
                    return MonthName;
                }
                return MonthName + " (" + VesselName + ")";
            }
        }
        public int PayslipFileId { get; set; }

        /// <summary>
        /// Must run before MonthName or DisplayVesselName is read, since MonthName is not set
        /// otherwise.
        /// </summary>
        public void PopulateMonthName() {
            // Month must be 1 to 13, or GetMonthName throws; the name follows the current culture,
            // e.g. 3 gives "MARCH" in English.
            this.MonthName = CultureInfo.CurrentCulture.DateTimeFormat.GetMonthName(this.Month).ToUpper();
        }
    }

    /// <summary>
    /// This is for the List of Years (not month) - to be shown in dropdowns
    /// </summary>
    public class PayslipYearEntity
    {
        public int Year { get; set; }
        public List<PayslipMonthEntity> PayslipMonths { get; set; }

        /// <summary>
        /// Starts with an empty month list, so months can be added at once.
        /// </summary>
        public PayslipYearEntity() {
            this.PayslipMonths = new List<PayslipMonthEntity>();
        }
    }
}
