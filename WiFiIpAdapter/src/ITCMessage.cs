using System;
using NorvaTro.NetworkDrivers.WiFiIpAdapter.Contracts;

namespace NorvaTro.NetworkDrivers.WiFiIpAdapter
{
    /// <summary>
    /// One protocol frame: 4 start bytes, a 21-byte big-endian header ending in a data-length byte,
    /// the data, then 4 end bytes. An empty frame is 29 bytes.
    /// </summary>
    public class ITCMessage
    {
        public const int MAXDATALENGTH = 227;      // maximum length of datastring sent
        /// <summary>
        /// HEADERLENGTH plus TAILLENGTH, 25 + 4; the frame size is DataLength + 29.
        /// </summary>
        public const int MINMESSAGELENGTH = 29;     // minimal length of message (no data included)
        public const int MAXMESSAGELENGTH = 255;    // maximum length of message, data plus header
        private const int HEADERLENGTH = 25;        // length of message header
        private const int TAILLENGTH = 4;           // length of message end
        private const int MINIMALSIZE = MINMESSAGELENGTH;   // minimum number of characters in message
        public const uint ITC_ID_UNKNOWN = 0xFFFFFFFF;   // ID for the ITC Unknown


        public uint InterfaceID { get; set; }           // the InterfaceID assigned by the Firecontroller
        public uint InterfaceVersion { get; set; }      // the VersionId assigned by the Firecontroller
        public uint SecurityCode { get; set; }          // Security PIN
        public uint CommandId { get; set; }             // the ID from the command issued
        public uint CommandData1 { get; set; }          // Command data, normally as ItcErrorCode origin
        public uint CommandData2 { get; set; }          // Command data, normally reserved to '0'
       
        private uint _dataLength;                       // length of data
        /// <summary>
        /// Sized to MAXMESSAGELENGTH, but Clear only zeroes the first MAXDATALENGTH bytes.
        /// </summary>
        private readonly byte[] _data = new byte[MAXMESSAGELENGTH];     // data being sent/received

        /// <summary>
        /// A public field rather than a property; neither Encode nor Decode puts it on the wire.
        /// </summary>
        public uint SerialNr;     // serial number, used by Interface software to keep track of reply/response message

        public bool NoResponse { get; set; }            // set by EBT only

        public ITCMessage()
        {
            Clear();
        }

        public uint DataLength
        {
            get { return _dataLength; }
            set
            {
                // Strictly less than 227, so at most 226 bytes are accepted. Anything else quietly
                // becomes 0 and is only traced.
                if (value < MAXDATALENGTH)
                {
                    _dataLength = value;
                }
                else
                {
                    _dataLength = 0;
                    Trace.Message(TraceLevel.Error, "ERROR, ITC Message length incorrect");
                }
            }
        }

        public byte[] DataArray
        {
            get => _data;
            set
            {
                // Copies into the existing buffer without changing DataLength, so callers must set
                // DataLength to match. Longer arrays are ignored without any trace.
                if(value.Length <= MAXDATALENGTH)
                    Array.Copy(value, DataArray, value.Length);
            }                
        }

        /// <summary>
        /// Resets to the defaults used for outgoing frames: interface 250, version 2, no command.
        /// </summary>
        public void Clear()
        {
            InterfaceID = 250;
            InterfaceVersion = 2;
            SecurityCode = 0;
            CommandId = (int)IOTCM_COMMANDID.IOTCM_NONE;
            CommandData1 = 0;               // Command data, normally as ItcErrorCode origin
            CommandData2 = 0;              // Command data, normally reserved to '0'
            // Goes through the setter; 0 always passes its range check.
            DataLength = 0;
            for (var cnt = 0; cnt < MAXDATALENGTH; cnt++)
            {
                _data[cnt] = 0;
            }
        }

        /// <summary>
        /// Returns a new array of DataLength + 29 bytes, or null if the length check fails.
        /// </summary>
        public byte[] Encode()
        {
            if (MAXDATALENGTH < DataLength)
            {
                Trace.Message(TraceLevel.Error, "ITCMessage ERROR: datalength incorrect");
                return null;
            }

            var index = 0;
            // For example, DataLength 3 gives a 32-byte frame, with the end markers at 28..31.
            var ptr1 = new byte[DataLength + MINIMALSIZE];
            ptr1[index++] = 0xA1;  // start delimiter
            ptr1[index++] = 0xA2;  // start delimiter
            ptr1[index++] = 0xA3;  // start delimiter
            ptr1[index++] = 0xA4;  // start delimiter
            // InterfaceID and InterfaceVersion go out as 16 bits each; any higher bits are
            // dropped.
            ptr1[index++] = (byte)((InterfaceID >> 8) & 0xFF);  // InterfaceID MSB
            ptr1[index++] = (byte)(InterfaceID & 0xFF);         // InterfaceID LSB
            ptr1[index++] = (byte)((InterfaceVersion >> 8) & 0xFF); // InterfaceVersion MSB
            ptr1[index++] = (byte)(InterfaceVersion & 0xFF);        // InterfaceVersion LSB
            ptr1[index++] = (byte)((SecurityCode >> 24) & 0xFF); // security code MSB
            ptr1[index++] = (byte)((SecurityCode >> 16) & 0xFF); // security code
            ptr1[index++] = (byte)((SecurityCode >> 8) & 0xFF);  // security code
            ptr1[index++] = (byte)(SecurityCode & 0xFF);         // security code LSB
            ptr1[index++] = (byte)((CommandId >> 24) & 0xFF);   // fcommand ID MSB
            ptr1[index++] = (byte)((CommandId >> 16) & 0xFF);   // fcommand ID
            ptr1[index++] = (byte)((CommandId >> 8) & 0xFF);    // fcommand ID
            ptr1[index++] = (byte)(CommandId & 0xFF);   // fcommand ID LSB
            ptr1[index++] = (byte)((CommandData1 >> 24) & 0xFF);   // fcommand data
            ptr1[index++] = (byte)((CommandData1 >> 16) & 0xFF);   // fcommand data
            ptr1[index++] = (byte)((CommandData1 >> 8) & 0xFF);   // fcommand data
            ptr1[index++] = (byte)(CommandData1 & 0xFF);   // fcommand data
            ptr1[index++] = (byte)((CommandData2 >> 24) & 0xFF);   // fcommand data
            ptr1[index++] = (byte)((CommandData2 >> 16) & 0xFF);   // fcommand data
            ptr1[index++] = (byte)((CommandData2 >> 8) & 0xFF);   // fcommand data
            ptr1[index++] = (byte)(CommandData2 & 0xFF);   // fcommand data
            // Byte 24 is the length byte that Decode reads back to find the end markers.
            ptr1[index++] = (byte)DataLength;                   // data length

            // The data starts right after the length byte, at offset HEADERLENGTH (25).
            for (var cnt = 0; cnt < DataLength; cnt++)
                ptr1[HEADERLENGTH + cnt] = _data[cnt];

            ptr1[HEADERLENGTH + DataLength] = 250;
            ptr1[HEADERLENGTH + 1 + DataLength] = 251;
            ptr1[HEADERLENGTH + 2 + DataLength] = 252;
            ptr1[HEADERLENGTH + 3 + DataLength] = 253;

            return ptr1;
        }

        /// <summary>
        /// Returns 0 on success and -1 otherwise. Properties are overwritten only when both start
        /// and end markers match; a bad frame leaves them unchanged.
        /// </summary>
        public int Decode(byte[] messBytes, int messageLength)
        {
            var retVal = -1; // default failure.

            // Byte 24 must exist before it can be read, so at least 25 bytes are checked here even
            // though a full frame needs 29.
            if (messBytes == null || messBytes.Length < HEADERLENGTH || messageLength < HEADERLENGTH)
            {
                Trace.Message(TraceLevel.Error, "ITCMessage ERROR: het ontvangen bericht {0} is korter dan verwacht {1}.", messageLength, MINIMALSIZE);
                return retVal;
            }

            // messageLength can be smaller than the buffer when a reused receive buffer is passed
            // in.
            var availableLength = Math.Min(messageLength, messBytes.Length);

            // For example, length byte 3 needs 32 available bytes, because the end markers sit at
            // 28..31.
            if (availableLength >= messBytes[24] + MINIMALSIZE)
            {
                if (messBytes[0] == 0xA1 && messBytes[1] == 0xA2 && messBytes[2] == 0xA3 && messBytes[3] == 0xA4 &&
                    messBytes[messBytes[24] + HEADERLENGTH] == 250 && messBytes[messBytes[24] + 26] == 251 &&
                    messBytes[messBytes[24] + 27] == 252 && messBytes[messBytes[24] + 28] == 253)
                {
                    retVal = 0;

                    // Big-endian reassembly, matching the byte order Encode writes.
                    InterfaceID = (uint)(messBytes[4] * 0x100);
                    InterfaceID += (uint)(messBytes[5]);
                    InterfaceVersion = (uint)(messBytes[6] * 0x100);
                    InterfaceVersion += (uint)messBytes[7];
                    SecurityCode = (uint)messBytes[8] << 24;
                    SecurityCode += (uint)messBytes[9] << 16;
                    SecurityCode += (uint)messBytes[10] << 8;
                    SecurityCode += (uint)messBytes[11];
                    CommandId =(uint)messBytes[12] << 24;
                    CommandId +=(uint)messBytes[13] << 16;
                    CommandId +=(uint)messBytes[14] << 8;
                    CommandId +=(uint)messBytes[15];
                    CommandData1 = (uint)messBytes[16] << 24;
                    CommandData1 += (uint)messBytes[17] << 16;
                    CommandData1 += (uint)messBytes[18] << 8;
                    CommandData1 += (uint)messBytes[19];
                    CommandData2 = (uint)messBytes[20] << 24;
                    CommandData2 += (uint)messBytes[21] << 16;
                    CommandData2 += (uint)messBytes[22] << 8;
                    CommandData2 += (uint)messBytes[23];
                    // The wire byte can be up to 255, but the setter turns 227 or more into 0, so
                    // that data would not be copied.
                    DataLength = messBytes[24];
                    for (var cnt = 0; cnt < DataLength; cnt++)
                        _data[cnt] = messBytes[HEADERLENGTH + cnt];
                }
            }
            else
            {
                Trace.Message(TraceLevel.Error, "ITCMessage ERROR: het ontvangen bericht {0} is korter dan verwacht {1}.", messageLength, messBytes[24] + MINIMALSIZE);
            }
            return retVal;
        }
    }
}
