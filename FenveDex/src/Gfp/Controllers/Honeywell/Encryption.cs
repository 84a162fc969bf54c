using System;
using System.Collections.Generic;
using System.Linq;
using System.Security.Cryptography;
using System.Threading.Tasks;
using NorvaTro.Gfp.Services;

namespace NorvaTro.Gfp.Controllers.Honeywell
{
    /// <summary>
    /// Encryption of the BLE link, the same on both ends. A frame is [type, rnd, payload, crc]
    /// where payload and crc are XORed with a keystream of SHA-256(key | rnd | block number) and
    /// crc is the XOR checksum of the payload XORed with rnd. Until a session is set up, and after
    /// a disconnect, the default key is used.
    /// The handshake runs on the Encryption characteristic under the default key. Reading gives
    /// [version, nonce (8), status (1 = accepted), encryption type (u32), control secret (16)];
    /// writing [0x01, device name encrypted with the session key] proves a known control secret,
    /// writing [0x02, device name] asks a fireplace in pairing mode for a new one. The session key
    /// is SHA-256(control secret | nonce).
    /// </summary>
    public class Encryption : Data
    {
        private const byte SessionRequestCode = 0x01;
        private const byte PairRequestCode = 0x02;

        public static readonly byte[] DefaultKey = GattTable.Encryption.ToByteArray();

        private static byte[] sessionKey;
        private readonly Challenge challenge = new Challenge();
        private byte[] deviceName = Array.Empty<byte>();

        public Encryption()
        {
            AddDisposables(challenge);
        }

        internal static IEnumerable<byte> Encrypt(IEnumerable<byte> data, bool useDefaultKey) => Encrypt(data, Key(useDefaultKey));

        internal static (IEnumerable<byte>, bool) Decrypt(IEnumerable<byte> data, bool useDefaultKey = false) => Decrypt(data, Key(useDefaultKey));

        private static byte[] Key(bool useDefaultKey) => useDefaultKey || sessionKey == null ? DefaultKey : sessionKey;

        public static byte[] DeriveKey(IEnumerable<byte> controlSecret, IEnumerable<byte> nonce) => SHA256.HashData(controlSecret.Concat(nonce).ToArray());

        public static byte[] Encrypt(IEnumerable<byte> data, byte[] key, byte type = (byte)DataType.Data)
        {
            var payload = data.ToArray();
            var frame = new byte[payload.Length + 3];
            frame[0] = type;
            frame[1] = RandomNumberGenerator.GetBytes(1)[0];
            payload.CopyTo(frame, 2);
            frame[frame.Length - 1] = payload.CalculateCrc(frame[1]);
            ApplyKeystream(frame, key);
            return frame;
        }

        /// <summary>
        /// Returns the payload and whether its crc matched; a frame shorter than 3 bytes is invalid.
        /// </summary>
        public static (IEnumerable<byte>, bool) Decrypt(IEnumerable<byte> data, byte[] key)
        {
            var frame = data.ToArray();
            if (frame.Length < 3)
            {
                return (Array.Empty<byte>(), false);
            }
            ApplyKeystream(frame, key);
            var payload = frame.Skip(2).Take(frame.Length - 3).ToArray();
            return (payload, payload.CalculateCrc(frame[1]) == frame[frame.Length - 1]);
        }

        private static void ApplyKeystream(byte[] frame, byte[] key)
        {
            byte[] block = null;
            for (int i = 2; i < frame.Length; i++)
            {
                int n = i - 2;
                if (n % 32 == 0)
                {
                    block = SHA256.HashData(key.Concat(new[] { frame[1], (byte)(n / 32) }).ToArray());
                }
                frame[i] ^= block[n % 32];
            }
        }

        /// <summary>
        /// Reads the nonce and, with a stored control secret, proves it; onCompleted tells whether
        /// the fireplace accepted it (false also when there is no secret yet).
        /// </summary>
        internal async void SessionSetup(string deviceName, byte[] controlSecret, Action onError, Action<bool> onCompleted)
        {
            this.deviceName = Shared.StringToBytes(deviceName ?? string.Empty);
            sessionKey = null;
            if (!await challenge.Read(true) || !challenge.Valid)
            {
                Shared.ScheduledAction(onError);
                return;
            }
            if (controlSecret == null || controlSecret.Length == 0)
            {
                Shared.ScheduledAction(() => onCompleted(false));
                return;
            }
            var key = DeriveKey(controlSecret, challenge.Nonce);
            if (!await challenge.Write(new[] { SessionRequestCode }.Concat(Encrypt(this.deviceName, key))) || !await challenge.Read(true) || !challenge.Valid)
            {
                Shared.ScheduledAction(onError);
                return;
            }
            bool paired = challenge.Accepted;
            if (paired)
            {
                sessionKey = key;
            }
            Shared.ScheduledAction(() => onCompleted(paired));
        }

        /// <summary>
        /// Asks for a new control secret; onCompleted gets (paired, secret, encryption type).
        /// </summary>
        internal async void PairRequest(Action onError, Action<bool, byte[], uint> onCompleted)
        {
            if (!await challenge.Write(new[] { PairRequestCode }.Concat(deviceName)) || !await challenge.Read(true) || !challenge.Valid)
            {
                Shared.ScheduledAction(onError);
                return;
            }
            bool paired = challenge.Accepted;
            byte[] secret = paired ? challenge.Secret : Array.Empty<byte>();
            uint encryptionType = paired ? challenge.EncryptionType : 0;
            if (paired)
            {
                sessionKey = DeriveKey(secret, challenge.Nonce);
            }
            Shared.ScheduledAction(() => onCompleted(paired, secret, encryptionType));
        }

        internal override int OnDisconnected()
        {
            sessionKey = null;
            return base.OnDisconnected();
        }

        /// <summary>
        /// The Encryption characteristic, always read and written with the default key.
        /// </summary>
        private class Challenge : CharacteristicDriver
        {
            internal Challenge() : base(GattTable.EncryptionService, GattTable.Encryption, null, SchedulerPriority.Prio_20)
            {
            }

            internal bool Valid => CrcOk;
            internal IEnumerable<byte> Nonce => ReadBuffer.Skip(1).Take(8);
            internal bool Accepted => ReadBuffer.GetByte(9) == 1;
            internal uint EncryptionType => ReadBuffer.GetUint32(10);
            internal byte[] Secret => ReadBuffer.Skip(14).Take(16).ToArray();

            internal override async Task<bool> Write<T>(T model)
            {
                if (model is IEnumerable<byte> payload)
                {
                    WriteBuffer = payload.ToArray();
                    return await Write(true);
                }
                throw new NotSupportedException(GetType().Name);
            }
        }
    }
}
