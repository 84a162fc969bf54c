using System;
using System.Collections.Generic;
using System.Diagnostics;
using System.Net;
using System.Net.Sockets;
using System.Numerics;
using System.Text;
using System.Threading;
using System.Threading.Tasks;
using NorvaTro.NetworkDrivers.WiFiIpAdapter;
using NorvaTro.NetworkDrivers.WiFiIpAdapter.Contracts;
using static NorvaTro.NetworkDrivers.WiFiIpAdapter.Contracts.IOTCM_COMMANDID;
using static NorvaTro.NetworkDrivers.WiFiIpAdapter.Contracts.IOTCM_ERRORCODES;
using static NorvaTro.NetworkDrivers.WiFiIpAdapter.Contracts.IOTCM_FPCMD;
using static NorvaTro.NetworkDrivers.WiFiIpAdapter.Contracts.IOTCM_ITCCONFIGITEMID;
using static NorvaTro.NetworkDrivers.WiFiIpAdapter.Contracts.IOTCM_ITCRESETID;

namespace NorvaTro.Stubs
{
    /// <summary>Fire modes as the status reply numbers them.</summary>
    public enum FireMode : byte { Off, Manual, Eco, Thermostat }

    /// <summary>
    /// Stands in for a fireplace's WiFi module and fire controller: announces itself every second
    /// by UDP to DiscoveryAddress:59779 and answers ITC frames on ITCConnection.PortNumber of the
    /// address it was started on, every reply built from its own state.
    /// </summary>
    public class WiFiFireplace
    {
        public const int DiscoveryPort = 59779;

        // Settings.
        public string Name = "Fireplace";
        public uint SerialNumber = 1001;
        public IPAddress DiscoveryAddress = IPAddress.Loopback;
        public IPAddress Address { get; private set; }
        public int SignalStrength = -50;
        public bool Pairing = true, UpdateNotification;

        // State.
        public FireMode Mode;
        public int FlameHeight, FlameWidth, EcoLevel;      // percent, percent, 1..5
        public double Setpoint, RoomTemperature = 19, ControllerTemperature = 25, BatteryVoltage = 3.0, SupplyVoltage = 6.0;
        public bool WindowOpen, GlowLed;
        public byte NominalPower = 60, Sensors = 0b101;     // tenths of kW; bit 0 window detector, 1 presence detector, 2 glow led
        public uint SoftwareId = 1203, HardwareId = 21, RemoteSerial = 4711;
        public ushort ErrorFlags, WarningFlags;
        public readonly byte[] DiagnosticCounters = new byte[12];
        /// <summary>Burning hours, standby hours, controller-on hours, energy in kWh: overall and since the last maintenance.</summary>
        public readonly double[] Overall = new double[4], SinceMaintenance = new double[4];
        public DateTime MaintenanceDate = new DateTime(2099, 12, 31);
        public ushort MaintenanceHours = 65535;
        public long CalibrationMs = -1;
        /// <summary>Configuration items as set; an item not set reads as its default.</summary>
        public readonly Dictionary<IOTCM_ITCCONFIGITEMID, uint> Numbers = new();
        public readonly Dictionary<IOTCM_ITCCONFIGITEMID, string> Texts = new();
        TimeSpan clockOffset;
        // Statistics per hour of day, day of week, month and year % 10; each slot keeps the period it counts.
        readonly double[][] statEnergy = { new double[24], new double[7], new double[12], new double[10] };
        readonly double[][] statHours = { new double[24], new double[7], new double[12], new double[10] };
        readonly long[][] statPeriod = { new long[24], new long[7], new long[12], new long[10] };
        readonly object gate = new object();
        UdpClient udp;
        CancellationTokenSource cancel;
        Timer timer;
        DateTime last;

        public WiFiFireplace() => ResetUserData();

        public DateTime Clock => DateTime.Now + clockOffset;

        /// <summary>Flame in percent as it burns now: eco levels give 30..70, the thermostat stops at the setpoint.</summary>
        public int Flame => Mode switch
        {
            FireMode.Off => 0,
            FireMode.Eco => 20 + 10 * EcoLevel,
            FireMode.Thermostat when RoomTemperature >= Setpoint => 0,
            _ => FlameHeight,
        };

        public void Start(IPAddress address)
        {
            Address = address;
            udp = new UdpClient(new IPEndPoint(address, ITCConnection.PortNumber)) { EnableBroadcast = true };
            cancel = new CancellationTokenSource();
            last = DateTime.Now;
            _ = Serve(udp, cancel.Token);
            timer = new Timer(_ => Tick(), null, 0, 1000);
        }

        public void Stop()
        {
            timer?.Dispose();
            cancel?.Cancel();
            udp?.Dispose();
        }

        /// <summary>Lets time pass: counters and statistics grow while the fire burns, the room follows the thermostat.</summary>
        public void Advance(TimeSpan elapsed)
        {
            lock (gate)
            {
                double h = elapsed.TotalHours, burning = Flame > 0 ? h : 0, kwh = h * NominalPower / 10.0 * Flame / 100.0;
                double[] add = { burning, h - burning, h, kwh };
                for (int i = 0; i < 4; i++)
                {
                    Overall[i] += add[i];
                    SinceMaintenance[i] += add[i];
                }
                var t = Clock;
                int[] slot = { t.Hour, (int)t.DayOfWeek, t.Month - 1, t.Year % 10 };
                long[] period = { t.Ticks / TimeSpan.TicksPerHour, t.Ticks / TimeSpan.TicksPerDay, t.Year * 12 + t.Month, t.Year };
                for (int i = 0; i < 4; i++)
                {
                    if (statPeriod[i][slot[i]] != period[i])
                    {
                        statPeriod[i][slot[i]] = period[i];
                        statEnergy[i][slot[i]] = statHours[i][slot[i]] = 0;
                    }
                    statEnergy[i][slot[i]] += kwh;
                    statHours[i][slot[i]] += burning;
                }
                if (Mode == FireMode.Thermostat)
                    RoomTemperature += Math.Clamp(Setpoint - RoomTemperature, -h, h);   // one degree an hour
            }
        }

        void Tick()
        {
            var now = DateTime.Now;
            Advance(now - last);
            last = now;
            var message = DiscoveryServiceMessage.Encode(SerialNumber, Address.GetAddressBytes(), SignalStrength, UpdateNotification, Name);
            if (DiscoveryAddress == null) return;   // a fireplace that answers but does not announce
            try { udp.Send(message, message.Length, new IPEndPoint(DiscoveryAddress, DiscoveryPort)); }
            catch (Exception ex) when (ex is SocketException || ex is ObjectDisposedException) { }
        }

        async Task Serve(UdpClient client, CancellationToken token)
        {
            while (!token.IsCancellationRequested)
            {
                UdpReceiveResult datagram;
                try { datagram = await client.ReceiveAsync(token); }
                catch (Exception ex) when (ex is OperationCanceledException || ex is ObjectDisposedException || ex is SocketException) { continue; }
                var request = new ITCMessage();
                if (request.Decode(datagram.Buffer, datagram.Buffer.Length) == 0)
                    _ = Reply(client, request, datagram.RemoteEndPoint);
            }
        }

        async Task Reply(UdpClient client, ITCMessage request, IPEndPoint to)
        {
            var frame = (await Answer(request)).Encode();
            try { await client.SendAsync(frame, frame.Length, to); }
            catch (Exception ex) when (ex is SocketException || ex is ObjectDisposedException) { }
        }

        /// <summary>The reply to one request: CommandData1 the result, data as the app's decoders read it.</summary>
        public async Task<ITCMessage> Answer(ITCMessage q)
        {
            var reply = new ITCMessage { CommandId = q.CommandId | ITCConnection.RESPONSEFLAG };
            if (q.CommandId == (uint)IOTCMITC_STARTCALIBRATIONRUN && Mode == FireMode.Off)
            {
                var watch = Stopwatch.StartNew();
                await Task.Delay(1000);     // the run itself
                CalibrationMs = watch.ElapsedMilliseconds;
            }
            byte[] d = null;
            var result = IOTCMERR_OK;
            lock (gate)
            {
                switch ((IOTCM_COMMANDID)q.CommandId)
                {
                    case IOTCM_NOPIN_HELLO:
                        d = new byte[96];
                        d[0] = (byte)(Pairing ? 1 : 0);
                        Put(d, 32, 32, Text(ITCCFG_FPARTICLENBR));
                        Put(d, 64, 32, Name);
                        break;
                    case IOTCMITC_GETSTATUS: d = Status(); break;
                    case IOTCMITC_GETIDENTIFICATION: d = Identification(); break;
                    case IOTCMITC_GETCONFIGURATION:
                        d = new byte[10];
                        d[0] = (byte)Number(ITCCFG_MAXROOMTMP);
                        d[1] = (byte)Number(ITCCFG_MAXCNTRTMP);
                        d[2] = (byte)Number(ITCCFG_AUTOSWOFF);
                        d[3] = (byte)Number(ITCCFG_TIMEZONE);
                        d[8] = (byte)Number(ITCCFG_ECOMODE);
                        d[9] = (byte)Number(ITCCFG_LEDBRIGHTNESS);
                        break;
                    case IOTCMITC_SETCONFIGURATIONITEM: result = SetItem(q); break;
                    case IOTCMITC_SENDUSERREQUEST: result = UserRequest((IOTCM_FPCMD)(q.CommandData1 & 0xFF), q.CommandData2); break;
                    case IOTCMITC_GETMAINTENANCE:
                        d = new byte[25];
                        for (int i = 0; i < 4; i++)
                        {
                            Put(d, 3 * i, 3, Overall[i]);
                            Put(d, 12 + 2 * i, 2, SinceMaintenance[i]);
                        }
                        d[20] = (byte)(MaintenanceDate.Year % 100);
                        d[21] = (byte)MaintenanceDate.Month;
                        d[22] = (byte)MaintenanceDate.Day;
                        Put(d, 23, 2, MaintenanceHours);
                        break;
                    case IOTCMITC_SETMAINTENANCE: result = SetMaintenance(q); break;
                    case IOTCMITC_GETDIAGNOSTICS:
                        d = new byte[19];
                        d[0] = (byte)BitOperations.PopCount(ErrorFlags);
                        d[1] = (byte)BitOperations.PopCount(WarningFlags);
                        Put(d, 3, 2, ErrorFlags);
                        Put(d, 5, 2, WarningFlags);
                        DiagnosticCounters.CopyTo(d, 7);
                        break;
                    case IOTCM_GETDEALERINFO:
                        d = new byte[224];
                        Put(d, 0, 32, Text(ITCCFG_DEALERNAME));
                        Put(d, 32, 32, Text(ITCCFG_DEALERPHONE));
                        Put(d, 64, 64, Text(ITCCFG_DEALERURL));
                        Put(d, 128, 64, Text(ITCCFG_DEALEREMAIL));
                        Put(d, 192, 32, Text(ITCCFG_DEALERSERVICEENGINEER));
                        break;
                    case IOTCM_GETUSERINFO:
                        d = new byte[224];
                        Put(d, 0, 32, Text(ITCCFG_USERGIVENNAME));
                        Put(d, 32, 32, Text(ITCCFG_USERFAMILYNAME));
                        Put(d, 64, 32, Text(ITCCFG_USERPHONE));
                        Put(d, 96, 64, Text(ITCCFG_USEREMAIL));
                        break;
                    case IOTCMITC_GETSTATISTICS: result = Statistics(q.CommandData1, out d); break;
                    case IOTCM_RESET: result = Reset((IOTCM_ITCRESETID)q.CommandData1); break;
                    case IOTCM_SETRTC: result = SetRtc(q); break;
                    case IOTCMITC_STARTCALIBRATIONRUN:
                        // A burning fire refuses the run: 0xFFFF instead of a time.
                        result = Mode == FireMode.Off ? IOTCMERR_OK : IOTCMERR_FPCOMMANDEXECUTIONERROR;
                        reply.CommandData2 = Mode == FireMode.Off ? (uint)CalibrationMs : 0xFFFF;
                        break;
                    default: result = IOTCMERR_UNKOWNCOMMANDID; break;
                }
            }
            reply.CommandData1 = (uint)result;
            if (d != null)
            {
                reply.DataLength = (uint)d.Length;
                reply.DataArray = d;
            }
            return reply;
        }

        byte[] Status()
        {
            var d = new byte[31];
            var clock = Clock;
            d[0] = (byte)BitOperations.PopCount(ErrorFlags);
            d[1] = (byte)BitOperations.PopCount(WarningFlags);
            d[2] = (byte)Mode;
            d[3] = 1;                                   // on line
            d[4] = (byte)(sbyte)SignalStrength;
            d[6] = (byte)Flame;
            d[7] = (byte)(Mode == FireMode.Off ? 0 : FlameWidth);
            d[8] = (byte)(Setpoint * 2);
            d[9] = (byte)EcoLevel;
            d[10] = (byte)(sbyte)Math.Round(ControllerTemperature);
            // Tenths of a degree; below zero as 0xFFFF minus the magnitude, the way the app reads it.
            var tenths = (int)Math.Round(RoomTemperature * 10);
            Put(d, 11, 2, tenths < 0 ? 0xFFFF + tenths : tenths);
            d[13] = (byte)(Flame > 0 ? 5 * (8 + Flame / 10) : 0);    // thermocouple, fifths of a mV
            d[18] = (byte)(clock.Year - 2000);
            d[19] = (byte)clock.Month;
            d[20] = (byte)clock.Day;
            d[21] = (byte)clock.DayOfWeek;
            d[22] = (byte)clock.Hour;
            d[23] = (byte)clock.Minute;
            d[24] = (byte)clock.Second;
            d[25] = (byte)Math.Round(BatteryVoltage * 10);
            d[29] = (byte)((WindowOpen ? 1 : 0) | (GlowLed ? 4 : 0));
            d[30] = (byte)Math.Round(SupplyVoltage * 10);
            return d;
        }

        byte[] Identification()
        {
            var d = new byte[87];
            Put(d, 0, 24, Name);
            Put(d, 24, 11, Text(ITCCFG_FPARTICLENBR));
            Put(d, 36, 4, Text(ITCCFG_FPFAMCODE));
            Put(d, 40, 4, Number(ITCCFG_FPSRNR));
            d[44] = (byte)Number(ITCCFG_FPCNTTYPE);
            d[45] = NominalPower;
            Address.GetAddressBytes().CopyTo(d, 46);
            d[50] = 0x02;                               // a locally administered MAC made of the serial number
            Put(d, 52, 4, SerialNumber);
            Put(d, 56, 4, 0xFFFFFF00);                  // net mask
            Put(d, 72, 4, SerialNumber);
            for (int i = 0; i < 4; i++)
                d[76 + i] = (byte)(SoftwareId / (uint)Math.Pow(10, 3 - i) % 10);
            d[80] = (byte)(HardwareId / 10);
            d[81] = (byte)(HardwareId % 10);
            Put(d, 82, 4, RemoteSerial);
            d[86] = Sensors;
            return d;
        }

        uint Number(IOTCM_ITCCONFIGITEMID id) => Numbers.TryGetValue(id, out var value) ? value : id switch
        {
            ITCCFG_FPTYPE or ITCCFG_FPPWR or ITCCFG_TIMEZONE => 1,
            ITCCFG_FPSRNR => SerialNumber,
            ITCCFG_FPCNTTYPE => 0x10,
            ITCCFG_MAXROOMTMP => 31,
            ITCCFG_MAXCNTRTMP => 60,
            ITCCFG_AUTOSWOFF => 8,
            ITCCFG_LEDBRIGHTNESS => 8,
            _ => 0,
        };

        string Text(IOTCM_ITCCONFIGITEMID id) => Texts.TryGetValue(id, out var value) ? value : id switch
        {
            ITCCFG_FPARTICLENBR => "20110100",
            ITCCFG_FPFAMCODE => "NT01",
            _ => string.Empty,
        };

        static bool IsText(IOTCM_ITCCONFIGITEMID id) => id is ITCCFG_FPARTICLENBR or ITCCFG_FPFAMCODE || (int)id >= 0x30 && (int)id < 0x50;

        IOTCM_ERRORCODES SetItem(ITCMessage q)
        {
            var id = (IOTCM_ITCCONFIGITEMID)q.CommandData1;
            if (q.CommandData1 == 0x23 && q.DataLength <= 24)       // system name (admin, 0-24 chars)
                Name = Encoding.ASCII.GetString(q.DataArray, 0, (int)q.DataLength);
            else if (q.CommandData1 == 0x24 && q.CommandData2 <= 255)   // nominal power, tenths of kW
                NominalPower = (byte)q.CommandData2;
            if (q.CommandData1 is 0x23 or 0x24)
                return q.DataLength <= 24 && q.CommandData2 <= 255 ? IOTCMERR_OK : IOTCMERR_PARAMETERINVALID;
            if (!Enum.IsDefined(id) || q.DataLength > 64 || !IsText(id) && id != ITCCFG_FPSRNR && q.CommandData2 > 255)
                return IOTCMERR_PARAMETERINVALID;
            if (IsText(id))
                Texts[id] = Encoding.ASCII.GetString(q.DataArray, 0, (int)q.DataLength);
            else
                Numbers[id] = q.CommandData2;
            return IOTCMERR_OK;
        }

        IOTCM_ERRORCODES UserRequest(IOTCM_FPCMD command, uint value)
        {
            switch (command)
            {
                case ITC_FPCMD_SystemOff: Mode = FireMode.Off; break;
                case ITC_FPCMD_SystemOn: if (Mode == FireMode.Off) Mode = FireMode.Manual; break;
                case ITC_FPCMD_FireLower: FlameHeight = Math.Max(0, FlameHeight - 25); break;
                case ITC_FPCMD_FireHigher: FlameHeight = Math.Min(100, FlameHeight + 25); break;
                case ITC_FPCMD_FireNarrow: FlameWidth = 0; break;
                case ITC_FPCMD_FireWide: FlameWidth = 100; break;
                case ITC_FPCMD_WindowClose: WindowOpen = false; break;
                case ITC_FPCMD_WindowOpen: WindowOpen = true; break;
                case ITC_FPCMD_FireSetVolume:
                case ITC_FPCMD_FireSet:
                    if (value > 100) return IOTCMERR_PARAMETERINVALID;
                    FlameHeight = (int)value;
                    break;
                case ITC_FPCMD_FireSetWidth:
                    if (value > 100) return IOTCMERR_PARAMETERINVALID;
                    FlameWidth = (int)value;
                    break;
                case ITC_FPCMD_GlowEffectOff: GlowLed = false; break;
                case ITC_FPCMD_GlowEffectOn: GlowLed = true; break;
                case ITC_FPCMD_ActivateManualMode: Mode = FireMode.Manual; break;
                case ITC_FPCMD_ActivateEcoMode:         // value: eco level 1..5, 0 keeps the level
                    if (value > 5) return IOTCMERR_PARAMETERINVALID;
                    if (value > 0) EcoLevel = (int)value;
                    Mode = FireMode.Eco;
                    break;
                case ITC_FPCMD_ActivateThermostatMode:  // value: setpoint in half degrees (5..27 °C), 0 keeps it
                    if (value != 0 && (value < 10 || value > 54)) return IOTCMERR_PARAMETERINVALID;
                    if (value > 0) Setpoint = value / 2.0;
                    Mode = FireMode.Thermostat;
                    break;
                case ITC_FPCMD_ActivateWeekProgram: return IOTCMERR_NOTSUPPORTED;
                default: return IOTCMERR_UNKNOWNFPCOMMAND;
            }
            return IOTCMERR_OK;
        }

        IOTCM_ERRORCODES SetMaintenance(ITCMessage q)
        {
            var d = q.DataArray;
            if (q.DataLength < 5 || !DateTime.TryParse($"{2000 + d[0]:D4}-{d[1]:D2}-{d[2]:D2}", out var date))
                return IOTCMERR_PARAMETERINVALID;
            MaintenanceDate = date;
            MaintenanceHours = (ushort)(d[3] << 8 | d[4]);
            Array.Clear(SinceMaintenance);
            return IOTCMERR_OK;
        }

        IOTCM_ERRORCODES SetRtc(ITCMessage q)
        {
            var d = q.DataArray;
            if (q.DataLength < 7 || !DateTime.TryParse($"{2000 + d[0]:D4}-{d[1]:D2}-{d[2]:D2}T{d[4]:D2}:{d[5]:D2}:{d[6]:D2}", out var time))
                return IOTCMERR_PARAMETERINVALID;
            clockOffset = time - DateTime.Now;
            return IOTCMERR_OK;
        }

        /// <summary>Ids 0x10..0x17: energy (even) or burning hours (odd) per hour of day, day of week, month, year % 10.</summary>
        IOTCM_ERRORCODES Statistics(uint id, out byte[] d)
        {
            d = null;
            if (id == (uint)IOTCM_ITCSTATISTICSID.ITC_STATID_DB_GETDATA)
                return IOTCMERR_NOTSUPPORTED;
            if (id < 0x10 || id > 0x17)
                return IOTCMERR_UNKNOWNSTATID;
            var table = (id % 2 == 0 ? statEnergy : statHours)[(id - 0x10) / 2];
            d = new byte[3 + 3 * table.Length];
            d[0] = (byte)table.Length;
            d[1] = 3;
            d[2] = (byte)id;
            for (int i = 0; i < table.Length; i++)
                Put(d, 3 + 3 * i, 3, table[i]);
            return IOTCMERR_OK;
        }

        IOTCM_ERRORCODES Reset(IOTCM_ITCRESETID id)
        {
            switch (id)
            {
                case ITC_RESET_SYSTEM: Mode = FireMode.Off; break;
                case ITC_RESET_SS_WIFI:
                case ITC_RESET_SS_RF868: break;         // a module restarts; nothing it keeps changes
                case ITC_RESET_EXTDEVICES: RemoteSerial = 0; break;
                case ITC_RESET_SETTINGS_USER:
                    Forget(i => i is ITCCFG_TIMEZONE or ITCCFG_MAXROOMTMP or ITCCFG_AUTOSWOFF or ITCCFG_ECOMODE or ITCCFG_LEDBRIGHTNESS || (int)i >= 0x40 && (int)i < 0x50);
                    break;
                case ITC_RESET_SETTINGS_DEALER: Forget(i => i == ITCCFG_MAXCNTRTMP || (int)i >= 0x30 && (int)i < 0x40); break;
                case ITC_RESET_SETTINGS_OEM: Forget(i => (int)i < 0x10); break;
                case ITC_RESET_DATA_USER: ResetUserData(); break;
                case ITC_RESET_DIAGNOSTICS: Array.Clear(DiagnosticCounters); break;
                default: return IOTCMERR_UNKNOWNRESETID;
            }
            return IOTCMERR_OK;
        }

        void Forget(Func<IOTCM_ITCCONFIGITEMID, bool> group)
        {
            foreach (var id in new List<IOTCM_ITCCONFIGITEMID>(Numbers.Keys)) if (group(id)) Numbers.Remove(id);
            foreach (var id in new List<IOTCM_ITCCONFIGITEMID>(Texts.Keys)) if (group(id)) Texts.Remove(id);
        }

        void ResetUserData()
        {
            FlameHeight = 100;
            FlameWidth = 0;
            EcoLevel = 3;
            Setpoint = 21;
        }

        /// <summary>Big-endian unsigned number of the given width, rounded.</summary>
        static void Put(byte[] d, int at, int width, double value)
        {
            var number = (ulong)Math.Round(value);
            for (int i = width - 1; i >= 0; i--, number >>= 8)
                d[at + i] = (byte)number;
        }

        static void Put(byte[] d, int at, int width, string text)
        {
            var bytes = Encoding.UTF8.GetBytes(text ?? string.Empty);
            Array.Copy(bytes, 0, d, at, Math.Min(bytes.Length, width));
        }
    }
}
