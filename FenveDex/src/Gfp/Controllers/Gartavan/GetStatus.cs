/*
 * Reads the device status block with IOTCMITC_GETSTATUS through one shared, lazily created
 * instance. Each accessor decodes a fixed byte offset of the current Response, so all of them
 * reflect the latest reply and need one to exist. Signed bytes, tenths and halves are unpacked by
 * hand for each field. Effect reads GlowledIsOn from here when DataReceived fires.
 */
using System;
using System.Threading.Tasks;
using NorvaTro.NetworkDrivers.WiFiIpAdapter;
using NorvaTro.NetworkDrivers.WiFiIpAdapter.Contracts;

namespace NorvaTro.Gfp.Controllers.Gartavan
{
    class GetStatus : IotCmDriver
    {
        private static GetStatus instance = null;    
        /// <summary>
        /// Created on first access and then reused, so every caller works with the same driver.
        /// </summary>
        public static GetStatus Instance
        {
            get
            {
                if (instance != null)
                {
                    return instance;
                }
                return instance = new GetStatus();
            }
        }

        internal override async Task<bool> ReadRequest()
        {
            ITCMessage pdu = new ITCMessage()
            {
                CommandId = (uint)IOTCM_COMMANDID.IOTCMITC_GETSTATUS,
                SerialNr = SerialNumber,
                SecurityCode = SECURITYIDDEFAULT,
            };

            IOTCM_ERRORCODES errorID = await SendMessage(pdu);
            return errorID == IOTCM_ERRORCODES.IOTCMERR_OK;
        }

        internal uint ErrorCount => Controllers.Shared.GetUint8(Response.DataArray, 0);
        internal uint WarningCount => Controllers.Shared.GetUint8(Response.DataArray, 1);
        internal ITC_MODES StatusFPMode => (ITC_MODES)Response.DataArray[2];
        internal string StatusFpModeText => ItcModeNbrToString(Response.DataArray[2]);
        internal byte GetStatusOnLine => Response.DataArray[3];
        /// <summary>
        /// Byte 4 is read as signed: 0-127 stay positive and 128-255 become -128..-1, so 200 gives
        /// -56.
        /// </summary>
        internal int GetCcWifiSignalStrengthDB()
        {
            uint value = Controllers.Shared.GetUint8(Response.DataArray, 4);
            return (value < 128) ? (int)value : -256 + (int)value;
        }
        internal int StatusFireVolume => Response.DataArray[6];
        internal int StatusFireWidth => Response.DataArray[7];
        /// <summary>
        /// Stored in half steps, so byte 41 gives 20.5.
        /// </summary>
        internal double StatusThermostatSetPoint => Response.DataArray[8] / 2.0;
        /// <summary>
        /// Only the low nibble holds the eco level; 0x23 gives 3, which maps to 50 percent.
        /// </summary>
        internal int StatusEcoSetting => Response.DataArray[9] & 0x0F;
        internal int StatusEcoSettingPercentage => ItcEcoNbrToPercentage(StatusEcoSetting);
        /// <summary>
        /// Byte 10 is used as is below 128 and becomes -(255 - byte) otherwise, so 250 gives -5.
        /// </summary>
        internal double StatusControllerTemperatureC => (Response.DataArray[10] < 128 ? Response.DataArray[10] : -(0xFF - (Response.DataArray[10])));
        /// <summary>
        /// Bytes 11 and 12 form a big-endian 16-bit value in tenths. From 0x8000 up it is negated
        /// via 0xFFFF, so 0x00D2 gives 21.0 and 0xFFF6 gives -0.9.
        /// </summary>
        internal double StatusRoomTemperatureC()
        {
            int value = Response.DataArray[11] * 256 + Response.DataArray[12];
            if (value >= 0x8000)
            {
                return -(0xFFFF-value) / 10.0;
            }
            else
            {
                return value / 10.0;
            }
        }
        internal double StatusThermoCoupleMV => Response.DataArray[13] / 5.0;
        /// <summary>
        /// Year, month and day come from bytes 18-20, with 2000 added to the year, and the time
        /// from bytes 22-24; byte 21 is skipped. An impossible combination such as month 0 is
        /// caught, and the default DateTime value is returned.
        /// </summary>
        internal DateTime RtcTime()
        {
            DateTime result = new DateTime();

            int year = (int)(Controllers.Shared.GetUint8(Response?.DataArray, 18) + 2000);
            int month = (int)(Controllers.Shared.GetUint8(Response?.DataArray, 19));
            int day = (int)(Controllers.Shared.GetUint8(Response?.DataArray, 20));
            int hours = (int)(Controllers.Shared.GetUint8(Response?.DataArray, 22));
            int minutes = (int)(Controllers.Shared.GetUint8(Response?.DataArray, 23));
            int seconds = (int)(Controllers.Shared.GetUint8(Response?.DataArray, 24));
                
            try
            {
                result = new DateTime(year, month, day, hours, minutes, seconds);
            }
            catch (System.ArgumentOutOfRangeException) { }
            return result;
        }
        /// <summary>
        /// Byte 25 is in tenths of a volt. Readings of 25.0 or more (bytes 250-255) become 0.0,
        /// which IsValidStatusBatteryRCVoltageV treats as invalid.
        /// </summary>
        internal double StatusBatteryRCVoltageV()
        {
            double result = Response.DataArray[25] / 10.0;
            return result < 25.0 ? result : 0.0;
        }
        internal bool IsValidStatusBatteryRCVoltageV => StatusBatteryRCVoltageV() >= 0.1;

        /// <summary>
        /// Maps 2.0 V to 0 and 3.2 V to 100 linearly, with clamping. Byte 29 gives 2.9 V, and (2.9
        /// - 2.0) / 1.2 = 0.75, so 75 percent; a 0.0 reading gives 0.
        /// </summary>
        internal double StatusBatteryRCVoltagePercentage()
        {
            double Voltage = (StatusBatteryRCVoltageV() - 2.0) / 1.20;
            if (Voltage < 0.0)
            {
                Voltage = 0.0;
            }
            if (Voltage > 1.0)
            {
                Voltage = 1.0;
            }
            return Voltage * 100.0;
        }
        internal byte StatusAlarmIndicator => Response.DataArray[27];
        internal double StatusIGartavan => Response.DataArray[28] * 2;
        /// <summary>
        /// WindowOpen, PresenseDetectorActive and GlowledIsOn each test one bit of the flags byte
        /// at offset 29.
        /// </summary>
        internal bool WindowOpen => Controllers.Shared.IsBitSet(StatusFlags, (int)GET_FPSTATUS_FLAGS.WINDOW_OPEN_BIT);
        internal bool PresenseDetectorActive => Controllers.Shared.IsBitSet(StatusFlags, (int)GET_FPSTATUS_FLAGS.PRESENCEDETECTOR_ACTIVE_BIT);
        internal bool GlowledIsOn => Controllers.Shared.IsBitSet(StatusFlags, (int)GET_FPSTATUS_FLAGS.GLOWLED_IS_ON_BIT);
        internal uint StatusFlags => Controllers.Shared.GetUint8(Response?.DataArray, 29);
        /// <summary>
        /// Byte 30 in tenths of a volt, so 120 gives about 12.0.
        /// </summary>
        internal double PowerSupplyVoltage => Controllers.Shared.GetUint8(Response?.DataArray, 30) * 0.1;

        /// <summary>
        /// Any value outside the listed modes yields "Unknown Status" and does not throw.
        /// </summary>
        private string ItcModeNbrToString(int itcMode)
        {
            string value = "";
            switch (itcMode)
            {
                case (int)ITC_MODES.ITCMODE_OFF: value = "Off"; break;
                case (int)ITC_MODES.ITCMODE_MANUAL: value = "Manual Mode"; break;
                case (int)ITC_MODES.ITCMODE_ECO: value = "Eco mode"; break;
                case (int)ITC_MODES.ITCMODE_THERMOSTAT: value = "Thermostat Mode"; break;
                case (int)ITC_MODES.ITCMODE_STARTINGFIRE: value = "Starting"; break;
                case (int)ITC_MODES.ITCMODE_STOPPINGFIRE: value = "Stopping"; break;
                case (int)ITC_MODES.ITCMODE_ERROR: value = "Error"; break;
                default: value = "Unknown Status"; break;
            }
            return value;
        }

        /// <summary>
        /// Eco levels 1 to 5 map to 30 to 70 percent in steps of 10; any other level, including 0,
        /// gives -1.
        /// </summary>
        private int ItcEcoNbrToPercentage(int itcEcoNbr)
        {
            int value = -1;
            switch (itcEcoNbr)
            {
                case 1:
                    value = 30; break;
                case 2:
                    value = 40; break;
                case 3:
                    value = 50; break;
                case 4:
                    value = 60; break;
                case 5:
                    value = 70; break;
                default:
                    value = -1; break;
            }
            return value;
        }
    }
}
