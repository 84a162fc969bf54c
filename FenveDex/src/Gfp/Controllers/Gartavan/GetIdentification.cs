/*
 * Requests the identification block and decodes it into names, serial numbers, network settings,
 * version numbers and feature bits at fixed offsets. Text fields come from bytes 0–23, 24–34 and
 * 36–39. The controller type byte at 44 carries four capability bits, bytes 50–71 hold the MAC,
 * netmask and DNS addresses, and bytes 72–86 hold serials, versions and accessory bits. Most
 * members index Response directly without a null check, so they throw unless a response has been
 * stored.
 */
using System;
using System.Linq;
using System.Threading.Tasks;
using NorvaTro.NetworkDrivers.WiFiIpAdapter;
using NorvaTro.NetworkDrivers.WiFiIpAdapter.Contracts;

namespace NorvaTro.Gfp.Controllers.Gartavan
{
    internal class GetIdentification : IotCmDriver
    {
        #region Public Properties and fields

        private static GetIdentification instance = null;

        public static GetIdentification Instance
        {
            get
            {
                if (instance != null)
                    return instance;

                return instance = new GetIdentification();
            }
        }

        internal override async Task<bool> ReadRequest()
        {
            var IOMessage = new ITCMessage()
            {
                CommandId = (ushort)IOTCM_COMMANDID.IOTCMITC_GETIDENTIFICATION,
                SerialNr = SerialNumber,
                SecurityCode = SECURITYIDDEFAULT
            };

            var ret = await SendMessage(IOMessage);

            return ret == IOTCM_ERRORCODES.IOTCMERR_OK;
        }

        internal string SystemName => Response.DataArray.Take(24).BytesToString();

        internal string ArticleNumber => Response.DataArray.Skip(24).Take(11).BytesToString();

        internal string FamilyCode => Response.DataArray.Skip(36).Take(4).BytesToString();

        internal uint SystemSerialNumber => Response.DataArray.GetUint32(40);

        /// <summary>
        /// All four capability flags test bits 0 to 3 of byte 44 through SystemMainControllerType.
        /// </summary>
        internal bool StepSupported => SystemMainControllerType.IsBitSet(0);

        internal bool Is2ndTCSupported => SystemMainControllerType.IsBitSet(1);

        internal bool WorkArroundNbr => SystemMainControllerType.IsBitSet(2);

        internal bool IsLogBurner => SystemMainControllerType.IsBitSet(3);

        internal byte SystemMainControllerType => Response.DataArray[44];

        /// <summary>
        /// The byte is in tenths: 85 gives 8.5.
        /// </summary>
        internal double SystemPower => Response.DataArray[45] / 10.0;

        internal string CcMacAddress()
        {
            var CcMacByteArray = Response.DataArray.Skip(50).Take(6).ToArray();
            // Each byte becomes two uppercase hex digits joined by colons; for example, bytes 0,
            // 26, 43, 60, 77, 94 give 00:1A:2B:3C:4D:5E.
            return $"{CcMacByteArray[0]:X2}:{CcMacByteArray[1]:X2}:{CcMacByteArray[2]:X2}:{CcMacByteArray[3]:X2}:{CcMacByteArray[4]:X2}:{CcMacByteArray[5]:X2}";
        }

        internal byte[] CcNetMask()
        {
            return Response.DataArray.Skip(56).Take(4).ToArray();
        }

        internal byte[] CcDNS1Address()
        {
            return Response.DataArray.Skip(64).Take(4).ToArray();
        }

        internal byte[] CcDNS2Address()
        {
            return Response.DataArray.Skip(68).Take(4).ToArray();
        }       

        /// <summary>
        /// Returns bytes 72–75 as hyphen-separated hex; for example, 1, 2, 171, 205 give
        /// 01-02-AB-CD. On a null array, an array shorter than 76 bytes or a conversion error, it
        /// logs and returns an empty string. Response itself is not null-checked.
        /// </summary>
        internal string ItcSerialNumber
        {
            get
            {
                var result = string.Empty;
                var msg = string.Empty;

                if (Response.DataArray != null)
                {
                    var index = 72;
                    var itcSerialNumberLength = 4;

                    if (Response.DataArray.Length >= (index + itcSerialNumberLength))
                    {
                        try
                        {
                            result = BitConverter.ToString(Response.DataArray.Skip(index).Take(itcSerialNumberLength).ToArray());
                        }
                        catch (Exception e)
                        {
                            Logging.Error($"{e}");
                        }
                    }
                    else
                    {
                        msg = $"De lengte van de DataArray van de Response={Response.DataArray.Length} is korter dan verwacht={index + itcSerialNumberLength}.";
                        Logging.Error(msg);
                    }
                }
                else
                {
                    msg = $"Response.DataArray is null.";
                    Logging.Error(msg);
                }

                return result;
            }
        }        

        internal UInt32 SoftwareId()
        {
            // Combines four bytes as decimal digits, so 3, 1, 0, 2 give 3102. A byte above 9
            // spills into the next digit, so 1, 12, 0, 0 give 2200.
            return (UInt32)(1000 * Response.DataArray[76] + 100 * Response.DataArray[77] + 10 * Response.DataArray[78] + Response.DataArray[79]);
        }

        internal UInt16 HardwareId()
        {
            // Two bytes are read as tens and units, so 2 and 5 give 25.
            return (UInt16)(10 * Response.DataArray[80] + Response.DataArray[81]);
        }

        internal UInt32 RcSersialNumber()
        {
            // A big-endian 32-bit value from bytes 82–85: 0, 0, 1, 2 give 258.
            return (UInt32)(Response.DataArray[82] * 16777216 + Response.DataArray[83] * 65536 + Response.DataArray[84] * 256 + Response.DataArray[85]);
        }


        internal bool WindowOpenDetectorAvailable => Response.DataArray[86].IsBitSet(0);

        internal bool PresenceDetectorAvailable => Response.DataArray[86].IsBitSet(1);

        internal bool GlowLedAvailable => Response.DataArray[86].IsBitSet(2);
        #endregion
    }
}
