/*
 * Settings page for maintenance reminders that binds to itself, so its properties feed the XAML
 * view. The enabled flag comes from the controller at construction and on each appearance, and the
 * toggle view's Toggled event also updates it. Burning hours typed into the entry are written to
 * the fireplace when the entry loses focus. The date picker is limited to a window of 12 to 24
 * months ahead.
 */
using System;
using NorvaTro.Gfp.Controllers;
using NorvaTro.Gfp.Languages;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace NorvaTro.Gfp.Hmi.Views
{
    public partial class SettingsMaintenance : ContentPage
    {
        public bool IsMaintenanceEnabled
        {
            get => isMaintenanceEnabled;
            private set
            {
                // Raising the change only when the value differs keeps repeated refreshes from
                // re-notifying the bound view.
                if (isMaintenanceEnabled != value)
                {
                    isMaintenanceEnabled = value;
                    OnPropertyChanged();
                }
            }
        }

        public DateTime MinDate
        {
            get
            {
                const int monthsToSkip = 12;
                DateTime target = DateTime.UtcNow.AddMonths(monthsToSkip);
                // Earliest choosable date is the first day of the month twelve months from now, in
                // UTC.
                return new DateTime(target.Year, target.Month, 1);
            }
        }

        public DateTime MaxDate
        {
            get
            {
                const int monthsToSkip = 24;
                DateTime target = DateTime.UtcNow.AddMonths(monthsToSkip);
                target = new DateTime(target.Year, target.Month, 1);
                // Subtracting a day from the first of the month 24 months ahead gives the last day
                // of the month 23 months ahead, so the window spans twelve whole months.
                return target.AddDays(-1);
            }
        }

        private const uint DEFAULT_MAINTENANCE_HOURS = 1000;
        private bool isMaintenanceEnabled = Controllers.Gfp.Instance.Fireplace.MaintenanceDate.Enabled;
        private readonly SettingsToggleMaintenance toggle = new SettingsToggleMaintenance();

        public SettingsMaintenance()
        {
            InitializeComponent();
            BindingContext = this;
            // The toggle view reports its new state here, which updates the bound flag.
            toggle.Toggled += (sender, enabled) => IsMaintenanceEnabled = enabled;
        }

        protected override void OnAppearing()
        {
            base.OnAppearing();
            // Each time the page appears, the enabled flag is refreshed from the controller; the
            // saved reminders are kept as they are.
            IsMaintenanceEnabled = Controllers.Gfp.Instance.Fireplace.MaintenanceDate.Enabled;
        }

        private int SetMaintenanceHours(uint hours)
        {
            Application.Gfp.Fireplace.MaintenanceBurningHours.Enabled = true;
            Application.Gfp.Fireplace.MaintenanceBurningHours.Value = hours;
            return 0;
        }

        private void OpenSfDatePicker(object sender, EventArgs e)
            => sfDatePicker.IsOpen = true;

        private void SetMaintenanceHoursText(object sender, FocusEventArgs e)
        {
            // Null text counts as empty and fails the parse. For example, 3000 is clamped to 2500,
            // 100 is raised to 500, and text such as "abc" or "-5" falls back to 1000.
            if (uint.TryParse(((Entry)e.VisualElement).Text ?? string.Empty, out uint h))
                _ = SetMaintenanceHours(Math.Max(Math.Min(h, 2500u), 500u));
            else
                _ = SetMaintenanceHours(DEFAULT_MAINTENANCE_HOURS);
        }

        private void ShowMaintenanceIndicatorView(object sender, EventArgs e)
        {
            // While disconnected, the tap does nothing.
            if (Application.Gfp.IsConnected)
                Application.ShowView(toggle);
        }
    }
}
