/*
 * Fetches the diagnostics block and decodes it into counts, flag-bit code lists and per-code
 * counters. Bytes 0 and 1 hold the error and warning counts, bytes 3–4 the error flags, bytes 5–6
 * the warning flags and bytes 7–18 twelve one-byte counters. Every accessor decodes the stored
 * Response again, so callers must run ReadRequest first and read the results against the most
 * recent response.
 */
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Threading.Tasks;
using NorvaTro.NetworkDrivers.WiFiIpAdapter;
using NorvaTro.NetworkDrivers.WiFiIpAdapter.Contracts;

namespace NorvaTro.Gfp.Controllers.Gartavan
{
    internal class GetDiagnostics : IotCmDriver
    {
        #region Public Properties and fields

        private static GetDiagnostics instance = null;

        /// <summary>
        /// Lazily created and then shared, so every caller decodes the same stored response.
        /// </summary>
        public static GetDiagnostics Instance
        {
            get
            {
                if (instance != null)
                    return instance;

                return instance = new GetDiagnostics();
            }
        }

        internal override async Task<bool> ReadRequest()
        {
            var IOMessage = new ITCMessage()
            {
                CommandId = (ushort)IOTCM_COMMANDID.IOTCMITC_GETDIAGNOSTICS,
                SerialNr = SerialNumber,
                SecurityCode = SECURITYIDDEFAULT
            };
            var ret = await SendMessage(IOMessage);
            return ret == IOTCM_ERRORCODES.IOTCMERR_OK;
        }

        internal int ActualErrorCount => (int)(Response?.DataArray).GetUint8(0);

        internal int ActualWarningCount => (int)(Response?.DataArray).GetUint8(1);

        /// <summary>
        /// Reads the same bytes that GetErrorList decodes, so the raw value and the list always
        /// agree for one response. Byte 2, between the counts and the flags, is not read by any
        /// member here.
        /// </summary>
        internal uint ErrorFlags => (Response?.DataArray).GetUint16(3);

        /// <summary>
        /// Error flags are read as a 16-bit value starting at byte 3, the ErrorFlags value. Only
        /// bits 15..11 are mapped, and codes are added from the
        /// highest bit down.
        /// </summary>
        internal IEnumerable<ushort> GetErrorList()
        {
            var ret = new Collection<ushort>();
            uint flags = (Response?.DataArray).GetUint16(3);
            
            if (flags.IsBitSet(15))
                ret.Add((UInt16) Diagnostics.FAULT_CODE.ErrorThermostat);            
            if (flags.IsBitSet(14))
                ret.Add((UInt16) Diagnostics.FAULT_CODE.ErrorOperating);            
            if (flags.IsBitSet(13))
                ret.Add((UInt16) Diagnostics.FAULT_CODE.ErrorMainCondensorCleaning);            
            if (flags.IsBitSet(12))
                ret.Add((UInt16) Diagnostics.FAULT_CODE.ErrorFanHeater);
            if (flags.IsBitSet(11))
                ret.Add((UInt16) Diagnostics.FAULT_CODE.ErrorOpenDisplay);

            return ret;
        }

        internal IEnumerable<ushort> GetWarningList()
        {
            var ret = new Collection<ushort>();
            // Warning flags are the next 16-bit value, bytes 5 and 6. Bits 15 down to 9 map to
            // seven codes, and lower bits are ignored.
            uint flags = (Response?.DataArray).GetUint16(5);

            // The list follows bit order: with bits 15 and 13 set, the list is
            // WarningLevelEmptyOrFault followed by WarningLowBattery.
            if (flags.IsBitSet(15))
                ret.Add((UInt16)Diagnostics.FAULT_CODE.WarningLevelEmptyOrFault);
            if (flags.IsBitSet(14))
                ret.Add((UInt16)Diagnostics.FAULT_CODE.WarningStopCode1);
            if (flags.IsBitSet(13))
                ret.Add((UInt16)Diagnostics.FAULT_CODE.WarningLowBattery);
            if (flags.IsBitSet(12))
                ret.Add((UInt16)Diagnostics.FAULT_CODE.InfoS2AutomaticReset);
            if (flags.IsBitSet(11))
                ret.Add((UInt16)Diagnostics.FAULT_CODE.InfoCondensorCleaning);
            if (flags.IsBitSet(10))
                ret.Add((UInt16)Diagnostics.FAULT_CODE.WarningLevelBurnerRemarks);
            if (flags.IsBitSet(9))
                ret.Add((UInt16)Diagnostics.FAULT_CODE.WarningControllerOsError);

            return ret;
        }
             

        /// <summary>
        /// Pairs each fault code with its one-byte occurrence counter from bytes 7 to 18, in a
        /// fixed order.
        /// </summary>
        internal IEnumerable<(ushort statusFlag, int value)> GetDiagnosticCounters()
        {
            // Some codes here, such as ErrorResetCount and WarningHighAcuPressureCount, never
            // appear in the flag lists, so callers cannot assume every counter has a matching
            // flag.
            var counters = new Collection<(ushort statusFlag, int value)>
            {
                ((ushort)Diagnostics.FAULT_CODE.WarningLevelEmptyOrFault, (int)(Response?.DataArray).GetUint8(7)),
                ((ushort)Diagnostics.FAULT_CODE.WarningStopCode1, (int)(Response?.DataArray).GetUint8(8)),
                ((ushort)Diagnostics.FAULT_CODE.WarningMajorIntervention, (int)(Response?.DataArray).GetUint8(9)),
                ((ushort)Diagnostics.FAULT_CODE.InfoLevelService1Needed, (int)(Response?.DataArray).GetUint8(10)),
                ((ushort)Diagnostics.FAULT_CODE.WarningLowBattery, (int)(Response?.DataArray).GetUint8(11)),
                ((ushort)Diagnostics.FAULT_CODE.InfoCondensorCleaning, (int)(Response?.DataArray).GetUint8(12)),
                ((ushort)Diagnostics.FAULT_CODE.WarningLevelBurnerRemarks, (int)(Response?.DataArray).GetUint8(13)),
                ((ushort)Diagnostics.FAULT_CODE.ErrorResetCount, (int)(Response?.DataArray).GetUint8(14)),
                ((ushort)Diagnostics.FAULT_CODE.ErrorFanHeater, (int)(Response?.DataArray).GetUint8(15)),
                ((ushort)Diagnostics.FAULT_CODE.ErrorLevelBurnerRemarks, (int)(Response?.DataArray).GetUint8(16)),
                ((ushort)Diagnostics.FAULT_CODE.WarningControllerOsError, (int)(Response?.DataArray).GetUint8(17)),
                ((ushort)Diagnostics.FAULT_CODE.WarningHighAcuPressureCount, (int)(Response?.DataArray).GetUint8(18))
            };

            return counters;
        }

        #endregion
    }

   
}
