namespace NorvaTro.Gfp.Hmi.ViewModels
{
    using System;
    using System.Windows.Input;
    using Model;
    using Services;
    using Xamarin.Forms;

    /// <summary>
    /// Warning struct.
    /// </summary>
    public struct Warning
    {
        /// <summary>
        /// Gets or sets the action button.
        /// </summary>
        public string ActionButton { get; set; }

        /// <summary>
        /// Gets or sets the action text.
        /// </summary>
        public string ActionText { get; set; }

        /// <summary>
        /// Gets or sets the title.
        /// </summary>
        public string Title { get; set; }
    }

    /// <summary>
    /// Message detail class.
    /// </summary>
    internal class MessageDetail : BindableModel
    {
        #region Fields

        private bool isInformationOnly;
        #endregion

        #region Properties

        /// <summary>
        /// Gets or sets the diagnostic code.
        /// </summary>
        public DiagnosticMessage DiagnosticCode { get; set; }

        /// <summary>
        /// Gets the footer.
        /// </summary>
        public string Footer { get => this.footer; set => this.OnPropertyChanged(value, ref this.footer, nameof(this.Footer)); }

        /// <summary>
        /// Gets a value indicating whether this instance is at least dealer.
        /// </summary>
        public bool IsAtLeastDealer => (int)GfpStorage.Settings.AccessLevel >= (int)Controllers.AccessLevel.Dealer;

        /// <summary>
        /// Gets or sets a value indicating whether this instance is information only.
        /// </summary>
        public bool IsInformationOnly { get => this.isInformationOnly; set => this.OnPropertyChanged(value, ref this.isInformationOnly, nameof(this.IsInformationOnly)); }
        #endregion

        #region Methods

        /// <summary>
        /// Creates a fresh page of the given type with its parameterless constructor and shows it.
        /// A null type, or a type that is not a Page, is logged as an error and nothing is shown.
        /// </summary>
        private static void ShowView(object sender, Type viewType)
        {
            if (viewType is not null)
            {
                try
                {
                    // Activator throws if the type has no public parameterless constructor; only a
                    // failed cast is caught here.
                    Gfp.Application.ShowView((Page)Activator.CreateInstance(viewType));
                }
                catch (InvalidCastException)
                {
                    Logging.Log(sender, $"{Design.Component.Onbekend}", LogLevel.Error, $"{nameof(viewType)} {viewType} dient {nameof(Page)} te zijn.");
                }
            }
            else
            {
                Logging.Log(sender, $"{Design.Component.Onbekend}", LogLevel.Error, $"{nameof(viewType)} null dient {nameof(Page)} te zijn.");
            }
        }

        #endregion

        #region Fields

        private string footer = string.Empty;

        /// <summary>
        /// Gets the customer setting command.
        /// </summary>
        public ICommand CustomerSettingCommand { get; } = new Command<MessageDetail>(messageDetail =>
        {
            // DiagnosticCode is a property of the instance, so the command must be executed with
            // the MessageDetail itself as its parameter.
            var viewType = messageDetail.DiagnosticCode.CustomerViewType;
            ShowView(messageDetail, viewType);
        });

        /// <summary>
        /// Gets the dealer setting command.
        /// </summary>
        public ICommand DealerSettingCommand { get; } = new Command<MessageDetail>(messageDetail =>
        {
            // The dealer page comes from DealerViewType of the same diagnostic message; a message
            // without a dealer page only logs an error.
            var viewType = messageDetail.DiagnosticCode.DealerViewType;
            ShowView(messageDetail, viewType);
        });
        #endregion
    }
}
