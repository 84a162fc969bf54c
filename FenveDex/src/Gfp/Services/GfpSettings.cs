using System.ComponentModel;
using System.Globalization;
using System.Linq;
using System.Runtime.CompilerServices;
using Newtonsoft.Json;
using NorvaTro.Gfp.Controllers;

namespace NorvaTro.Gfp.Services
{
    /// <summary>
    /// The app's settings, bound by the views and kept by <see cref="GfpStorage"/>: every change is
    /// saved. The access level follows from the entered Code and the super user codes.
    /// </summary>
    [JsonObject(MemberSerialization.OptIn)]
    public class GfpSettings : INotifyPropertyChanged
    {
        [JsonProperty(nameof(Language))]
        string language = CultureInfo.CurrentUICulture.TwoLetterISOLanguageName;

        [JsonProperty(nameof(Temperature))]
        Temperature temperature;

        [JsonProperty(nameof(Power))]
        Power power;

        [JsonProperty(nameof(DealerName))]
        string dealerName;

        [JsonProperty(nameof(DealerPhone))]
        string dealerPhone;

        [JsonProperty(nameof(DealerMail))]
        string dealerMail;

        [JsonProperty(nameof(DealerUrl))]
        string dealerUrl;

        [JsonProperty(nameof(Code))]
        string code;

        AccessLevel accessLevel;

        (string code, AccessLevel level)[] superUserCodes = new (string, AccessLevel)[0];

        public event PropertyChangedEventHandler PropertyChanged;

        public AccessLevel AccessLevel { get => accessLevel; private set => Set(ref accessLevel, value, false); }

        public string Code
        {
            get => code;
            set
            {
                Set(ref code, value);
                UpdateAccessLevel();
            }
        }

        public string DealerMail { get => dealerMail; set => Set(ref dealerMail, value); }

        public string DealerName { get => dealerName; set => Set(ref dealerName, value); }

        public string DealerPhone { get => dealerPhone; set => Set(ref dealerPhone, value); }

        public string DealerUrl { get => dealerUrl; set => Set(ref dealerUrl, value); }

        /// <summary>
        /// Unit of the consumption: energy in kWh, or a volume that is kg for propane and m3 for
        /// any other gas; re-read (NotifyProperty) when the fireplace's gas type becomes known.
        /// </summary>
        public EnergyUnit EnergyUnit => Power == Power.Energy
                                            ? EnergyUnit.kWh
                                            : Controllers.Gfp.Instance?.Fireplace?.GasType.Value == GasType.Propane ? EnergyUnit.kg : EnergyUnit.m3;

        /// <summary>
        /// Two-letter ISO code of the app's language; the system's language until one is chosen.
        /// </summary>
        public string Language { get => language; set => Set(ref language, value); }

        public Power Power
        {
            get => power;
            set
            {
                Set(ref power, value);
                NotifyProperty(nameof(EnergyUnit));
            }
        }

        public Temperature Temperature { get => temperature; set => Set(ref temperature, value); }

        public void NotifyProperty(string propertyName)
        {
            PropertyChanged?.Invoke(this, new PropertyChangedEventArgs(propertyName));
        }

        /// <summary>
        /// Takes the codes that give the Dealer, DealerPlus and Oem levels. Returns -1 when one is
        /// null or empty (that one gives no level), otherwise 0.
        /// </summary>
        public int SetSuperUserPasswords(string dealer, string dealerPlus, string oem)
        {
            superUserCodes = new[] { (dealer, AccessLevel.Dealer), (dealerPlus, AccessLevel.DealerPlus), (oem, AccessLevel.Oem) };
            UpdateAccessLevel();
            return superUserCodes.Any(x => string.IsNullOrEmpty(x.code)) ? -1 : 0;
        }

        void UpdateAccessLevel()
        {
            AccessLevel = superUserCodes.FirstOrDefault(x => !string.IsNullOrEmpty(x.code) && x.code == code).level;
        }

        void Set<T>(ref T field, T value, bool save = true, [CallerMemberName] string propertyName = null)
        {
            if (Equals(field, value)) return;

            field = value;
            NotifyProperty(propertyName);
            if (save)
            {
                GfpStorage.SaveSettings(propertyName);
            }
        }
    }

    /// <summary>
    /// Unit in which consumption is shown.
    /// </summary>
    public enum EnergyUnit
    {
        kWh,
        m3,
        kg
    }

    /// <summary>
    /// Whether consumption is shown as energy or as a volume of gas.
    /// </summary>
    public enum Power
    {
        Energy,
        Volume
    }

    /// <summary>
    /// Unit in which temperatures are shown.
    /// </summary>
    public enum Temperature
    {
        Celsius,
        Fahrenheit
    }
}
