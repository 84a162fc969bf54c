using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Security.Cryptography;
using System.Text;
using NorvaTro.Gfp.Controllers;
using Crypto = NorvaTro.Gfp.Controllers.Honeywell.Encryption;
using DataType = NorvaTro.Gfp.Controllers.Honeywell.DataType;
using NorvaTro.Valbetra.Controllers.Honeywell;
using G = NorvaTro.Gfp.Controllers.Honeywell.GattTable;
using FireplaceType = NorvaTro.Gfp.Services.FireplaceType;

namespace NorvaTro.Stubs
{
    /// <summary>
    /// Stands in for a fireplace's Bluetooth LE module and its fire controller: advertises its type,
    /// interface id, pairing flag and name; serves the characteristics of GattTable from Values (each
    /// laid out as the app's driver for it decodes it) and notifies a change; answers
    /// G.VirtualCommChannel requests (reply id = request id + 1) from Records; and keeps its side of
    /// the session with the app's own G.Encryption. What a write sets is what the next read returns.
    /// </summary>
    public class BleFireplace
    {
        /// <summary>The first bytes of the manufacturer data, which the app scans for.</summary>
        public static readonly byte[] Manufacturer = { 0x31, 0x77, 0x40, 0x51, 0xFA };

        static readonly (Guid service, Guid[] characteristics)[] Gatt =
        {
            (G.GenericWt, new[] { G.Id }),
            (G.EncryptionService, new[] { G.Encryption }),
            (G.DeviceInformation, new[] { G.DeviceName, G.OemName, G.ProductionInstallDates, G.DeviceInfo1, G.DeviceInfo2 }),
            (G.GfpConteroller, new[] { G.Identification, G.ConfigStatus, G.Rtc, G.GfpConfig, G.ActiveAndHistoryErrors }),
            (G.EndUser, new[] { G.UserContact }),
            (G.Dealer, new[] { G.DealerContact }),
            (G.FireplaceCfgService, new[] { G.FirePlaceConfig, G.MaintenanceDateRunninghours, G.StartFlushConfig, G.EnergySavingSettings }),
            (G.FireplaceService, new[] { G.FireplaceControl, G.FlameStatus }),
            (G.RoomService, new[] { G.ClimateStruct, G.ClimateCalibration, G.RoomMinMaxStruct }),
            (G.EffectService, new[] { G.EffectControl, G.EffectMoodSettings }),
            (G.VirtualCommChannelService, new[] { G.VirtualCommChannel }),
        };

        /// <summary>Writes that change no configuration, so they leave the configuration counter alone.</summary>
        static readonly Guid[] Operation = { G.FireplaceControl, G.EffectControl, G.EffectMoodSettings, G.Rtc, G.ActiveAndHistoryErrors };

        /// <summary>The fireplace's own id, which follows from its name.</summary>
        public readonly Guid Id;
        public int Rssi = -60;
        public bool Pairing = true;
        /// <summary>Interference: the next frame sent on this characteristic arrives with a wrong checksum.</summary>
        public Guid? Garble;
        /// <summary>Characteristic values, as plain payloads.</summary>
        public readonly Dictionary<Guid, byte[]> Values = new();
        /// <summary>Data of the comm channel commands, by command and the first two bytes of the request.</summary>
        internal readonly Dictionary<(CommandId, int), byte[]> Records = new();
        /// <summary>Test mode outputs switched by the app, by unit and byte of the EH diagnostic frame.</summary>
        public readonly Dictionary<(byte unit, int index), byte> TestOutputs = new();
        /// <summary>E-Fire units behind the gateway, by sub id (0 the first unit, 1 the second): reported connected, each with its live readings.</summary>
        public readonly Dictionary<byte, EFireUnit> EFire = new();
        /// <summary>Paired phones: device name and control secret.</summary>
        public readonly Dictionary<string, byte[]> Paired = new();
        string pairedFile;
        /// <summary>The comm channel commands received, in order.</summary>
        internal readonly System.Collections.Concurrent.ConcurrentQueue<CommandId> Commands = new();

        /// <summary>The clock's distance from this machine's.</summary>
        public TimeSpan ClockOffset;
        readonly object gate = new();
        /// <summary>The sub mode and volume or setpoint (control bytes 1 to 5) last set in each mode.</summary>
        readonly Dictionary<byte, byte[]> modeSettings = new();
        /// <summary>The room sensor's readings kept for each hour that passed (hours since year 1).</summary>
        readonly Dictionary<long, byte[]> roomHistory = new();
        byte[] sessionKey;
        Link link;

        public BleFireplace(string name, FireplaceType type = FireplaceType.Gas, byte interfaceId = 1)
        {
            Id = new Guid(MD5.HashData(Encoding.UTF8.GetBytes(name)));
            Values[G.Id] = new byte[16];
            Values[G.Id][0] = (byte)((int)type << 4 | interfaceId);
            Values[G.Encryption] = new byte[30];
            Values[G.DeviceName] = Text(24, name);
            Values[G.OemName] = Text(32, "Stand-in Fireplaces");
            Values[G.ProductionInstallDates] = new DateTime(2023, 4, 5).DateTimeToByte().Concat(new DateTime(2023, 9, 1).DateTimeToByte()).ToArray();
            Values[G.DeviceInfo1] = Text(128, "BLE-1".PadRight(32, '\0') + "31415");     // model and serial number
            Values[G.DeviceInfo2] = new byte[128];
            Values[G.Identification] = Bytes(29, (1, 0x0102, 2), (3, 3, 2), (5, 0x27, 2), (7, interfaceId, 1), (9, 31415, 4));
            Values[G.ConfigStatus] = new byte[2];
            Values[G.GfpConfig] = Bytes(4, (0, 7000, 2), (2, 0x88, 1), (3, 0x88, 1));
            Values[G.ActiveAndHistoryErrors] = new byte[2 + 120 + 8];
            Values[G.UserContact] = new byte[160];
            Values[G.DealerContact] = new byte[192];
            Values[G.FirePlaceConfig] = Bytes(33, (2, 1, 1), (3, 80, 1), (22, 1, 1), (23, 15000, 2), (25, 3000, 2), (27, 2000, 2), (29, 100, 2));
            Values[G.MaintenanceDateRunninghours] = Bytes(6, (0, 2030, 2), (2, 1, 1), (3, 1, 1), (4, 2000, 2));
            Values[G.StartFlushConfig] = Bytes(9, (0, 50, 1), (1, 0xFF, 1), (3, 20, 1), (4, 0xFF, 1), (7, 60, 2));
            Values[G.EnergySavingSettings] = Bytes(6, (1, 4, 1), (3, 100, 2), (5, 10, 1));
            Values[G.FireplaceControl] = Bytes(22, (1, 0xFF, 4), (16, 4, 1));
            modeSettings[(byte)FireplaceMode.Manual] = new byte[] { 0, 0, 0, 0, 100 };          // the lowest step, full flame
            modeSettings[(byte)FireplaceMode.Thermostat] = new byte[] { 0, 0, 0, 0x07, 0xD0 };  // no clock program, 20 degrees
            Values[G.FlameStatus] = new byte[2];
            Values[G.ClimateStruct] = Bytes(9, (0, 0x0F, 1), (1, 2050, 2), (3, 4500, 2), (5, 10130, 2), (7, 50, 2));
            Values[G.ClimateCalibration] = new byte[8];
            Values[G.RoomMinMaxStruct] = Bytes(3, (0, 1, 1), (1, 3100, 2));
            Values[G.EffectControl] = Bytes(12, (9, 50, 1), (10, 4, 1));
            Values[G.EffectMoodSettings] = new byte[50];
            Values[G.VirtualCommChannel] = new byte[2];
            Records[(CommandId.CMD_CTRL_POWER_DIAGNOSE, 0)] = Bytes(30, (2, 2500, 2), (4, 24000, 2), (6, 6000, 2), (8, 5000, 2), (10, 3300, 2), (12, 12, 2), (14, 12000, 2),
                (16, 24000, 2), (18, 5000, 2), (20, 1500, 2), (22, 1400, 2), (24, 1000, 2), (26, 2000, 2), (28, 300, 2));
            Records[(CommandId.GATEWAY_DEVICES_STATE, 0)] = new DateTime(2024, 1, 1).DateTimeToByte();
            // The room sensor's readings: temperature, humidity, pressure, air quality, accuracy 3 | relative index, CO2, VOC, light, detections.
            Records[(CommandId.ROOMSENSOR_ACTUALDATA, 0)] = Bytes(32, (2, 2050, 2), (4, 4500, 2), (6, 10130, 2), (8, 50, 2), (10, 0xC064, 2), (12, 4200, 2), (14, 600, 2), (16, 1500, 2), (18, 3, 2));
        }

        public string Name
        {
            get { lock (gate) return Values[G.DeviceName].BytesToString(); }
        }

        /// <summary>Manufacturer prefix, type &lt;&lt; 4 | interface id, pairing flag, name.</summary>
        public byte[] ManufacturerData
        {
            get { lock (gate) return Manufacturer.Concat(new[] { Values[G.Id][0], (byte)(Pairing ? 1 : 0) }).Concat(Values[G.DeviceName].TakeWhile(b => b != 0)).ToArray(); }
        }

        public DateTime Clock => DateTime.Now + ClockOffset;

        /// <summary>The file that keeps the paired phones between runs (none when null): set, it gives back those it holds.</summary>
        public string PairedFile
        {
            get => pairedFile;
            set
            {
                pairedFile = value;
                lock (gate)
                    foreach (var line in File.Exists(value) ? File.ReadAllLines(value) : Array.Empty<string>())
                        Paired[line.Split('\t')[0]] = Convert.FromBase64String(line.Split('\t')[1]);
            }
        }

        /// <summary>Lets time pass: the fire burns at its nominal power while it is on, and the counters and this month's table grow.</summary>
        public void Advance(TimeSpan elapsed)
        {
            lock (gate)
            {
                bool burning = Values[G.FireplaceControl][0] != (byte)FireplaceMode.Off;
                uint hours = (uint)Math.Round(elapsed.TotalHours), energy = burning ? (uint)Math.Round(elapsed.TotalHours * Values[G.FirePlaceConfig][3] / 10) : 0;
                for (int type = 0; type < 4; type++)
                {
                    var totals = Record(CommandId.CMD_CTRL_STATISTICS_SUMMARY, type << 8, 16);
                    Add(totals, 0, energy, 4);
                    Add(totals, 4, burning ? hours : 0, 4);
                    Add(totals, 8, burning ? 0 : hours, 4);
                    Add(totals, 12, hours, 4);
                }
                for (long hour = (Clock - elapsed).Ticks / TimeSpan.TicksPerHour; hour <= Clock.Ticks / TimeSpan.TicksPerHour; hour++)
                    roomHistory[hour] = Records[(CommandId.ROOMSENSOR_ACTUALDATA, 0)].ToArray();
                var month = Record(CommandId.CMD_CTRL_STATISTICS_MONTH, Clock.Year % 100 << 8 | Clock.Month, 124);
                Add(month, (Clock.Day - 1) * 4, energy, 2);
                Add(month, (Clock.Day - 1) * 4 + 2, burning ? hours : 0, 2);
                if ((Values[G.FirePlaceConfig][2] & 0x80) != 0)     // an active flue (config byte 2, bit 7): its fan runs while the fire burns
                    Add(Record(CommandId.CMD_CTRL_ACTIVEFLUE_MAINTENANCE, 0, 16), 2, burning ? hours : 0, 4);
            }
        }

        /// <summary>The burner's flame width steps: 0 none, 1 a single and 2 a duo step base.</summary>
        public void SetWidthSteps(byte steps)
        {
            lock (gate) Values[G.FireplaceControl][17] = steps;
        }

        /// <summary>Makes an error list word (level and code: 0xC047 is error 71) the active message.</summary>
        public void SetActiveError(ushort word)
        {
            lock (gate) Put(Values[G.ActiveAndHistoryErrors], 122, word, 2);
        }

        /// <summary>The controller software id the identification record reports (0x19 is 0019).</summary>
        public void SetSoftware(ushort id)
        {
            lock (gate) Put(Values[G.Identification], 5, id, 2);
        }

        /// <summary>The light outputs the controller detected: the DetectedEffects word of the effect control.</summary>
        public void SetDetectedEffects(ushort word)
        {
            lock (gate) Put(Values[G.EffectControl], 2, word, 2);
        }

        /// <summary>Sets the date the next maintenance is due.</summary>
        public void SetMaintenanceDate(DateTime date)
        {
            lock (gate)
            {
                Put(Values[G.MaintenanceDateRunninghours], 0, date.Year, 2);
                (Values[G.MaintenanceDateRunninghours][2], Values[G.MaintenanceDateRunninghours][3]) = ((byte)date.Month, (byte)date.Day);
            }
        }

        internal static bool Serves(Guid service, Guid characteristic) => Gatt.Any(s => s.service == service && s.characteristics.Contains(characteristic));

        /// <summary>A new connection: a fresh nonce, and the default key until the session is set up.</summary>
        internal Link Connect()
        {
            lock (gate)
            {
                link?.Close();
                sessionKey = null;
                Values[G.Encryption] = new byte[30];
                Values[G.Encryption][0] = (byte)EncryptionVersion.Version1;
                RandomNumberGenerator.Fill(Values[G.Encryption].AsSpan(1, 8));
                return link = new Link(this, NetworkDrivers.BleAdapter.Contracts.DeviceState.Connected);
            }
        }

        /// <summary>The value as sent: Id in plain, G.Encryption under the default key, the rest under the session key.</summary>
        internal byte[] Read(Guid characteristic)
        {
            lock (gate)
            {
                if (characteristic == G.Rtc)
                    Values[G.Rtc] = Clock.DateTimeToByte();
                var maintenance = Values[G.MaintenanceDateRunninghours];
                if (characteristic == G.FlameStatus)        // maintenance is due (bit 3) while its date has passed
                    Values[G.FlameStatus][1] = (byte)(maintenance[2] != 0 && new DateTime(maintenance.GetInt16(0), maintenance[2], maintenance[3]) <= Clock
                        ? Values[G.FlameStatus][1] | 0x08 : Values[G.FlameStatus][1] & ~0x08);
                var value = Values[characteristic];
                if (characteristic == G.Id)
                    return value.ToArray();
                var frame = Crypto.Encrypt(value, Key(characteristic));
                if (Garble == characteristic)
                {
                    frame[^1] ^= 0x5A;
                    Garble = null;
                }
                return frame;
            }
        }

        /// <summary>Takes a written frame; false when its checksum fails.</summary>
        internal bool Write(Link from, Guid characteristic, byte[] frame)
        {
            var changed = new List<Guid>();
            byte[] key;
            lock (gate)
            {
                key = Key(characteristic);
                var (payload, valid) = Crypto.Decrypt(frame, key);
                if (!valid || from != link)
                    return false;
                var data = payload.ToArray();
                if (characteristic == G.Encryption)
                    Handshake(data);
                else if (characteristic == G.VirtualCommChannel)
                    Command(data, changed);
                else
                    Store(characteristic, data, changed);
                key = Key(characteristic);
            }
            foreach (var c in changed)
                from.Notify(c, Crypto.Encrypt(new byte[1], key, (byte)DataType.Notification));
            return true;
        }

        byte[] Key(Guid characteristic) => characteristic == G.Encryption || sessionKey == null ? Crypto.DefaultKey : sessionKey;

        /// <summary>
        /// [0x01, device name under SHA-256(secret | nonce)] opens a session for a paired phone;
        /// [0x02, device name] pairs the phone while the fireplace is in pairing mode.
        /// </summary>
        void Handshake(byte[] request)
        {
            var challenge = Values[G.Encryption];
            var nonce = challenge.Skip(1).Take(8).ToArray();
            Array.Clear(challenge, 9, challenge.Length - 9);
            var rest = request.Skip(1).ToArray();
            if (request.GetByte(0) == 1)
            {
                foreach (var (name, secret) in Paired)
                {
                    var key = Crypto.DeriveKey(secret, nonce);
                    var (proof, valid) = Crypto.Decrypt(rest, key);
                    if (valid && Encoding.UTF8.GetString(proof.ToArray()) == name)
                    {
                        sessionKey = key;
                        challenge[9] = 1;
                    }
                }
            }
            else if (request.GetByte(0) == 2 && Pairing)
            {
                var secret = RandomNumberGenerator.GetBytes(16);
                Paired[Encoding.UTF8.GetString(rest)] = secret;
                if (PairedFile != null)
                    File.WriteAllLines(PairedFile, Paired.Select(p => $"{p.Key}\t{Convert.ToBase64String(p.Value)}"));
                challenge[9] = 1;
                Put(challenge, 10, (long)EncryptionVersion.Version1, 4);
                secret.CopyTo(challenge, 14);
                sessionKey = Crypto.DeriveKey(secret, nonce);
            }
        }

        /// <summary>
        /// A written value as the fire controller keeps it. Control: each mode keeps its sub mode and
        /// volume or setpoint (bytes 1 to 5), which an unchanged mark (0xFF in byte 1) leaves as they
        /// were; the running mode is the controller's own, and the flame follows the mode. Error
        /// list: the history is cleared. Dates: 0xFF keeps the production date. Calibration: the
        /// offsets move the climate readings. Effect control: byte 0 reads as the detected effects.
        /// Clock: it runs on from the time written.
        /// </summary>
        void Store(Guid characteristic, byte[] data, List<Guid> changed)
        {
            var old = Values[characteristic];
            if (characteristic == G.FireplaceControl)
            {
                Array.Copy(old, 8, data, 8, 7);
                byte mode = (byte)(data[0] & 0x3F);
                if (data[1] == 0xFF)
                    (modeSettings.GetValueOrDefault(mode) ?? old[1..6]).CopyTo(data, 1);
                modeSettings[mode] = data[1..6];
                bool on = (data[0] & 0x3F) != (byte)FireplaceMode.Off;
                Values[G.FlameStatus] = new[] { (byte)(on ? FlameState.On : FlameState.Off), (byte)(on ? 1 : 0) };
                changed.Add(G.FlameStatus);
            }
            else if (characteristic == G.ActiveAndHistoryErrors)
                data = old.Take(2).Concat(data).Concat(old.Skip(2 + data.Length)).ToArray();
            else if (characteristic == G.ProductionInstallDates && data[0] == 0xFF)
                Array.Copy(old, data, 8);
            else if (characteristic == G.ClimateCalibration)
            {
                for (int i = 0; i < 4; i++)
                    Put(Values[G.ClimateStruct], 1 + 2 * i, Values[G.ClimateStruct].GetInt16(1 + 2 * i) + data.GetInt16(2 * i) - old.GetInt16(2 * i), 2);
                changed.Add(G.ClimateStruct);
            }
            else if (characteristic == G.EffectControl)
                data[0] = old[0];
            else if (characteristic == G.Rtc)
                ClockOffset = data.GetDateTime() - DateTime.Now;
            else if (characteristic == G.MaintenanceDateRunninghours)
                changed.Add(G.FlameStatus);
            Values[characteristic] = data;
            changed.Add(characteristic);
            if (!Operation.Contains(characteristic))
            {
                Values[G.ConfigStatus][0]++;
                changed.Add(G.ConfigStatus);
            }
        }

        /// <summary>
        /// A comm channel request: [command id (2), arguments]. Commands below 0xFF get no reply;
        /// the others leave [command id + 1, arguments, record] (room sensor statistics: [command id
        /// + 1, history]) to be read and notify it.
        /// </summary>
        void Command(byte[] request, List<Guid> changed)
        {
            var command = (CommandId)request.GetInt16(0);
            Commands.Enqueue(command);
            var args = request.Skip(2).ToArray();
            switch (command)
            {
                case CommandId.SYSBC_RESET:
                    Values[G.FireplaceControl][0] = (byte)FireplaceMode.Off;
                    Values[G.FlameStatus] = new byte[2];
                    changed.AddRange(new[] { G.FireplaceControl, G.FlameStatus });
                    break;
                case CommandId.CMD_CTRL_RESET_DATA:
                    Reset(statistics: (args.GetByte(25) & 0x10) != 0, diagnostics: (args.GetByte(19) & 0x07) != 0, changed);
                    if ((args.GetByte(11) & 0x02) != 0) Values[G.DealerContact] = new byte[192];
                    if ((args.GetByte(9) & 0xA0) != 0) Values[G.UserContact] = new byte[160];
                    if ((args.GetByte(23) & 0x0F) != 0) Records[(CommandId.GATEWAY_DEVICES_STATE, 0)] = Records[(CommandId.GATEWAY_DEVICES_STATE, 0)].Take(8).ToArray();
                    break;
                case CommandId.SYS_DATARESET:
                    Reset(statistics: (args.GetByte(2) & 0x04) != 0, diagnostics: (args.GetByte(2) & 0x02) != 0, changed);
                    break;
                case CommandId.EH_DIAGNOSTIC:     // test mode: unit, then the outputs' bytes, a group marked 0x80 set to its bits
                    for (int i = 1; i < args.Length; i++)
                        if ((args[i] & 0x80) != 0) TestOutputs[(args[0], i)] = (byte)(args[i] & 0x7F);
                    break;
            }
            if ((ushort)command < 0xFF)
                return;
            var reply = new byte[2];
            Put(reply, 0, (ushort)command + 1, 2);
            Values[G.VirtualCommChannel] = command == CommandId.ROOMSENSOR_STATISTICS ? reply.Concat(RoomHistory(args.GetUint16(2))).ToArray()
                : command == CommandId.GATEWAY_DEVICES_STATE ? reply.Concat(Records[(command, 0)]).Concat(EFire.Keys.SelectMany(unit => new byte[] { (int)SysDiagnoseProductId.EFire >> 8, unit, 1, 0 })).ToArray()
                : command == CommandId.CMD_CTRL_EH_DIAGNOSE_LIVE ? reply.Concat(EFireLive(args.GetByte(0))).ToArray()
                : reply.Concat(args).Concat(Records.GetValueOrDefault((command, (int)args.GetUint16(0))) ?? Array.Empty<byte>()).ToArray();
            changed.Add(G.VirtualCommChannel);
        }

        /// <summary>
        /// A 2-byte header and six hours of the room sensor's history from hoursBack on, each as its
        /// readings led by its hours back: the hour in progress as read now, a past one as kept.
        /// </summary>
        byte[] RoomHistory(uint hoursBack)
        {
            var data = new byte[2 + 6 * 32];
            long now = Clock.Ticks / TimeSpan.TicksPerHour;
            for (int i = 0; i < 6; i++)
            {
                long hour = now - hoursBack - i;
                (hour == now ? Records[(CommandId.ROOMSENSOR_ACTUALDATA, 0)] : roomHistory.GetValueOrDefault(hour))?.CopyTo(data, 2 + 32 * i);
                Put(data, 2 + 32 * i, hoursBack + i, 2);
            }
            return data;
        }

        /// <summary>
        /// The EH diagnose live reply of a unit: sub id, Vcc, Vprot (mV), V5 at 9, temperature at 11,
        /// water level at 12, fan rpm at 13, Vlin and Vled (mV) at 15 and 17; the rest zero. A unit
        /// that is not there answers with its sub id alone.
        /// </summary>
        byte[] EFireLive(byte unit)
        {
            if (!EFire.TryGetValue(unit, out var e))
                return new[] { unit };
            long mV(double volts) => (long)Math.Round(volts * 1000);
            return Bytes(39, (0, unit, 1), (1, mV(e.Vcc), 2), (3, mV(e.Vprot), 2), (9, mV(e.V5), 2), (11, e.Temperature, 1), (12, e.WaterLevel, 1), (13, e.FanRpm, 2), (15, mV(e.Vlin), 2), (17, mV(e.Vled), 2));
        }

        void Reset(bool statistics, bool diagnostics, List<Guid> changed)
        {
            if (statistics)
                foreach (var key in Records.Keys.Where(k => k.Item1.ToString().StartsWith("CMD_CTRL_STATISTICS")).ToList())
                    Records.Remove(key);
            if (diagnostics)
            {
                Array.Clear(Values[G.ActiveAndHistoryErrors], 2, 120);
                changed.Add(G.ActiveAndHistoryErrors);
            }
        }

        byte[] Record(CommandId command, int selector, int length) =>
            Records.TryGetValue((command, selector), out var record) ? record : Records[(command, selector)] = new byte[length];

        static void Add(byte[] data, int at, uint value, int size)
        {
            long sum = 0;
            for (int i = 0; i < size; i++)
                sum = sum << 8 | data[at + i];
            Put(data, at, sum + value, size);
        }

        static void Put(byte[] data, int at, long value, int size)
        {
            for (int i = size - 1; i >= 0; i--, value >>= 8)
                data[at + i] = (byte)value;
        }

        static byte[] Bytes(int length, params (int at, long value, int size)[] fields)
        {
            var data = new byte[length];
            foreach (var (at, value, size) in fields)
                Put(data, at, value, size);
            return data;
        }

        static byte[] Text(int length, string text)
        {
            var data = new byte[length];
            Encoding.UTF8.GetBytes(text).Take(length).ToArray().CopyTo(data, 0);
            return data;
        }
    }

    /// <summary>An E-Fire unit behind the fire controller's gateway, with the readings its live diagnose reply carries.</summary>
    public class EFireUnit
    {
        public double Vcc = 24, Vprot = 24, V5 = 5, Vlin = 12, Vled = 12;
        public byte Temperature = 30, WaterLevel;
        public ushort FanRpm;
    }
}
