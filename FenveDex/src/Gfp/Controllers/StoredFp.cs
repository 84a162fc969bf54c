using System;
using System.Runtime.Serialization;
using NorvaTro.Gfp.Design;
using NorvaTro.Gfp.EventArguments;
using NorvaTro.Gfp.Services;
using NorvaTro.NetworkDrivers.WiFiIpAdapter;
using NorvaTro.NetworkDrivers.WiFiIpAdapter.Contracts;
using NorvaTro.Gfp.Controllers.Gartavan;
using NorvaTro.NetworkDrivers.BleAdapter;
using NorvaTro.NetworkDrivers.BleAdapter.Contracts;
using static NorvaTro.NetworkDrivers.BleAdapter.Contracts.BleErrorCode;

namespace NorvaTro.Gfp.Controllers
{
    /// <summary>
    /// Serialisable fireplace record; the boolean state properties are views onto the single
    /// FpState flag set.
    /// </summary>
    [DataContract]
    public class StoredFp : BindableModel, IStoredFp, IEquatable<IStoredFp>
    {
        /// <summary>
        /// Each instance has its own Random; instances created at nearly the same moment may share
        /// a seed on frameworks that seed from the clock.
        /// </summary>
        private readonly Random random = new Random();

        // Volgnummer voor de verschillende meldingen van de mijn favorieten.
        private int myMoodIdBase = -1;

        private string fireplaceName = string.Empty;

        private FpState fpState;

        private const int MAX_NUMBER_OF_MY_MOODS = 16;
       
        #region Constructors
        public StoredFp()
        {
        }

        #endregion
        #region Properties

        #region Fireplace properties

        /// <summary>
        /// Retrieves/sets the name of the fireplace set during configuration.
        /// </summary>
        public string FireplaceName { get => fireplaceName; set => OnPropertyChanged(value, ref fireplaceName); }

        /// <summary>
        /// Retrieves/sets the current state of the fireplace
        /// </summary>
        public FpState FpState { get => fpState; set => OnPropertyChanged(value, ref fpState); }

        /// <summary>
        /// Retrieves/sets the network communication type (BLE, WiFi, etc).
        /// </summary>
        public FpType FpType { get; set; }

        /// <summary>
        /// Retrieves/sets the serial number of the fireplace.
        /// </summary>
        public uint SerialNr { get; set; }

        /// <summary>
        /// Retrieves/sets the IP address of the fireplace.
        /// </summary>
        public byte[] IpAddress { get; set; }
        #endregion Fireplace properties

        #region State properties

        /// <summary>
        /// Informs wheter the fireplace should be shown as a favrite (True) or not (False).
        /// </summary>
        public bool IsFavorite
        {
            // The getters read the field while the setters go through FpState, so one change
            // notification covers every flag.
            get => fpState.HasFlag(FpState.Favorite);
            set
            {
                if (value == true )
                {
                    FpState = FpState | FpState.Favorite;
                }
                else
                {
                    FpState = FpState & ~FpState.Favorite;
                }
            }
        }

        /// <summary>
        /// The scan code clears this flag at scan start and sets it again from advertisements,
        /// broadcasts and alive replies.
        /// </summary>
        public bool IsNearby
        {
            get => fpState.HasFlag(FpState.Nearby);
            set
            {
                if (value == true)
                {
                    FpState = FpState | FpState.Nearby;
                }
                else
                {
                    FpState = FpState & ~FpState.Nearby;
                }
            }
        }

        public bool IsKnown
        {
            get => fpState.HasFlag(FpState.Known);
            set
            {
                if (value == true)
                {
                    FpState = FpState | FpState.Known;
                }
                else
                {
                    FpState = FpState & ~FpState.Known;
                }
            }
        }
        public bool IsPairing
        {
            get => fpState.HasFlag(FpState.PairingMode);
            set
            {
                if (value == true)
                {
                    FpState = FpState | FpState.PairingMode;
                }
                else
                {
                    FpState = FpState & ~FpState.PairingMode;
                }
            }
        }

        /// <summary>
        /// Informs wheter the fireplace is paired (True) or not (False).
        /// </summary>
        public bool IsPaired
        {
            get => fpState.HasFlag(FpState.Paired);
            set
            {
                if (value == true)
                {
                    FpState = FpState | FpState.Paired;
                }
                else
                {
                    FpState = FpState & ~FpState.Paired;
                }
            }
        }

        /// <summary>
        /// Retrieves/sets the Wifi signal strenght(dB).
        /// </summary>
        public short SignalStrength { get; internal set; }
        #endregion State properties

        /// <summary>
        /// Retrieves/sets the UUID of the fireplace.
        /// </summary>
        public Guid Uuid { get; set; }

        /// <summary>
        /// Retrieves/sets the control secret of the fireplace.
        /// </summary>
        public byte[] ControlSecret { get; set; }

        public uint EncryptionType { get; set; }

        public Services.FireplaceType FireplaceType { get; set; }

        public uint InterfaceId { get; set; }

        /// <summary>
        /// Som van 9 bytes die de actuele mood status aangeeft.
        /// </summary>
        public byte[] MyMood { get; set; }

        /// <summary>
        /// Retrieves/sets the Mood Id base for the my favorities.
        /// </summary>
        public int MyMoodIdBase
        {
            get
            {
                if (myMoodIdBase == -1)
                {
                    int random_value = random.Next(0x1FFFFFF0);
                    // Sets the top two bits on a random value below 0x1FFFFFF0. For example,
                    // 0x00000010 becomes 0xC0000010, stored as a negative int.
                    myMoodIdBase = (int)(random_value | 3L << 30);
                }
                else
                {
                    // Keeps the low 29 bits and forces bits 30 and 31, so a stored or deserialised
                    // value always comes back with the same prefix.
                    myMoodIdBase &= 0x1FFFFFFF;
                    myMoodIdBase = (int)(myMoodIdBase | 3L << 30);
                }
                return myMoodIdBase;
            }
            // The value is stored as given; the prefix is only applied when it is read.
            set => myMoodIdBase = value;
        }
        #endregion properties

        #region Methods
        /// <summary>
        /// Determines whether the specified object is equal or not to this instance.
        /// </summary>
        /// <param name="storedFp">The fireplace.</param>
        /// <returns>
        /// <c>true</c> if the specified <see cref="StoredFp"/> is equal; otherwise, <c>false</c>.
        /// </returns>
        public bool Equals(IStoredFp storedFp)
        {
            // Bluetooth fireplaces match on Uuid and WiFi ones on SerialNr. Any other type never
            // equals anything, and a null argument throws for the first two.
            switch (FpType)
            {
                case FpType.Bluetooth:
                    return Uuid == storedFp.Uuid;
                case FpType.WiFi:
                    return SerialNr == storedFp.SerialNr;
                default:
                    return false;
            }
        }
        #endregion Methods
    }
}
