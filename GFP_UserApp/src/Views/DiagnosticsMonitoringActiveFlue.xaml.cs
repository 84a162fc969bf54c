using NorvaTro.Gfp.Design;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace NorvaTro.Gfp.Hmi.Views
{
    /// <summary>
    /// De view (NorvaTro.Gfp.Hmi.Views.DiagnosticsMonitoringActiveFlue) met klasse naam 'DiagnosticsMonitoringActiveFlue' en code-behind bestand 'DiagnosticsMonitoringActiveFlue.xaml.cs'.
    /// </summary>
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class DiagnosticsMonitoringActiveFlue : ContentPage
    {
        /// <summary>
        /// De default-constructor InitializeComponent die overeenkomt met de bijbehorende XAML file.
        /// </summary>
        public DiagnosticsMonitoringActiveFlue()
        {
            InitializeComponent();
        }

        /// <summary>
        /// De override methode die de meting van het rookkanaal start.
        /// </summary>
        protected override void OnAppearing()
        {
            base.OnAppearing();
            // This runs on every appearance, including returning from another view, paired with
            // the stop in OnDisappearing.
            Middleware.Interfaces.Fire.StartActiveFlueMeasure();

        }

        /// <summary>
        /// De override methode die de meting van het rookkanaal stopt.
        /// De meting stopt wanneer u een andere view laadt.
        /// </summary>
        protected override void OnDisappearing()
        {
            Middleware.Interfaces.Fire.StopActiveFlueMeasure();
            // Fan control is given back whenever the screen is left, so the fan is never left
            // acquired after navigating away; measurement stops first.
            Middleware.Interfaces.Fire.IsActiveFlueTestAcquired.Value = false;

            base.OnDisappearing();
        }

        /// <summary>
        /// De knop-event methode die bij het ingedrukken FEB aanstuurt.
        /// </summary>
        /// <param name="sender">The Button</param>
        /// <param name="e">EventArgs</param>
        private void AcquireFanControl(object sender, System.EventArgs e)
        {
            Middleware.Interfaces.Fire.IsActiveFlueTestAcquired.Value = true;
        }

        /// <summary>
        /// De knop-event methode die de FEB uitzet.
        /// </summary>
        /// <param name="sender">The Button</param>
        /// <param name="e">EventArgs</param>
        private void ReleaseFanControl(object sender, System.EventArgs e)
        {
            Middleware.Interfaces.Fire.IsActiveFlueTestAcquired.Value = false;
        }

        /// <summary>
        /// Button handler that starts the flue pressure switch test.
        /// </summary>
        private void TestSensor(object sender, System.EventArgs e)
        {
            // Only a negative result is handled, and it is only logged as a test already in
            // progress. Nothing is retried.
            if (Middleware.Interfaces.Fire.StartActiveFlueSensorTest() < 0)
                Logging.Log(this, Project.ID, (uint)Component.Onbekend, $"{Component.Onbekend}", LogLevel.Info, "De sensortest van de active flue is al bezig.");
        }
    }
}
