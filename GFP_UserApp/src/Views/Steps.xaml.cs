namespace NorvaTro.Gfp.Hmi.Views
{
    using NorvaTro.Gfp.Controllers;
    using NorvaTro.Gfp.Interfaces;
    using NorvaTro.Gfp.Services;

    /// <summary>
    /// Step input view
    /// </summary>
    public partial class Steps
    {
        /// <summary>
        /// Initializes a new instance of the <see cref="Steps"/> class
        /// </summary>
        public Steps()
        {
            this.InitializeComponent();
        }

        /// <summary>
        /// Called when this view appears
        /// </summary>
        protected override void OnAppearing()
        {
            base.OnAppearing();
            // Both pickers are hooked even though at most one is visible, because visibility
            // follows the bound fireplace type.
            this.pickerStepDuo.StepValueChanged += this.SetStepValue;
            this.pickerStepEFire.StepValueChanged += this.SetStepValue;
            this.pickerStepDuo.Start();
            this.pickerStepEFire.Start();
        }

        /// <summary>
        /// Called when this view disappears
        /// </summary>
        protected override void OnDisappearing()
        {
            this.pickerStepDuo.Stop();
            this.pickerStepEFire.Stop();
            // Detach on every disappearance; otherwise each later appearance adds another handler
            // and the step is written once per subscription.
            this.pickerStepDuo.StepValueChanged -= this.SetStepValue;
            this.pickerStepEFire.StepValueChanged -= this.SetStepValue;
            base.OnDisappearing();
        }

        /// <summary>
        /// Draws the background
        /// </summary>
        /// <param name="sender">Sender object</param>
        /// <param name="e">Event arguments</param>
        private void DrawBackground(object sender, SkiaSharp.Views.Forms.SKPaintSurfaceEventArgs e)
        {
            ((Controls.SKControl)sender).Paint(e.Surface.Canvas);
        }

        /// <summary>
        /// Sets the step value of the fire
        /// </summary>
        /// <param name="sender">Sender object</param>
        /// <param name="e">Step value</param>
        private void SetStepValue(object sender, uint e)
        {
            // The pickers bind StepValue one-way from this value, so a user's choice reaches the
            // fireplace only through this handler.
            Middleware.Interfaces.Fire.StepValue.Value = e;
        }
    }
}
