/*
 * Builds the property model and BLE drivers for one controller variant, all inside the
 * constructor, which first runs the base constructor. It creates a GfpProperty for each value the
 * controller exposes and wires most of them to the shared UpdateRequest callback; the writable
 * ones also get WriteRequest. It then stores a Master and a Slave set of diagnostic properties on
 * Middleware.Interfaces.FenveDex and sets a user-management flag there. Last, it creates drivers
 * that each bind to one GATT service and characteristic pair and report changes by handing an
 * *Updated handler to Shared.ScheduledAction, then registers those drivers through AddDisposables.
 */
namespace NorvaTro.Gfp.Controllers.Honeywell
{
    using NetworkDrivers.BleAdapter.Exceptions;
    using System;
    using NorvaTro.Gfp.Controllers;
    using NorvaTro.Valbetra.Controllers.Honeywell;
    using NetworkDrivers.BleAdapter;
    using NorvaTro.Gfp.Services;

    partial class FenveDex : Controllers.FenveDex
    {
        /// <summary>
        /// Runs base() before anything else, so every member of the base Controllers.FenveDex used
        /// below (UpdateRequest, WriteRequest, the Gfp properties, AddDisposableProperties,
        /// AddDisposables) belongs to an already constructed base part. The body then has three
        /// stages in a fixed sequence: property creation, registration of those properties together
        /// with the middleware flag, and driver creation followed by driver registration. Driver
        /// callbacks can only reach properties that already exist, because every property is
        /// assigned before the first driver is built.
        /// </summary>
        public FenveDex() : base()
        {
            #region DON'T CHANGE THE ORDER of elements initialization

            // Temperature reported by the controller: a nullable double, so it can stay null until
            // the device has supplied a value. It gets an update callback but no write callback,
            // and ReadOnly = true keeps it display-only even though writeAccess is set to
            // AccessLevel.User.
            ControllerTemperature = new GfpProperty<double?>(
                nameof(ControllerTemperature), 
                min: 0, 
                max: 0, 
                writeAccess: AccessLevel.User, 
                updateRequest: UpdateRequest
            )
            {
                ReadOnly = true
            };

            // Unlike its neighbours, this is a non-nullable double and gets no updateRequest, so
            // it never takes part in the UpdateRequest path. Presizion = 1 is set only here among
            // the diagnostics; MaxControllerTemperature is the only other property in this
            // constructor that sets Presizion, and it uses 0.
            DiagnosticExpectedPressure = new GfpProperty<double>(
                nameof(DiagnosticExpectedPressure), 
                min: 0, 
                max: 0, 
                writeAccess: AccessLevel.User
            )
            {
                Presizion = 1,
                ReadOnly = true,
            };

            // DiagnosticIcomm and the diagnostic entries that follow, through DiagnosticVstep,
            // share one shape: a nullable double, min and max both 0, User write access, the
            // UpdateRequest callback, no write callback and ReadOnly = true. When adding another
            // read-only diagnostic, copy this block rather than the DiagnosticExpectedPressure
            // one, which lacks the update callback.
            DiagnosticIcomm = new GfpProperty<double?>(
                nameof(DiagnosticIcomm), 
                min: 0, 
                max: 0, 
                writeAccess: AccessLevel.User,
                updateRequest: UpdateRequest
            )
            {
                ReadOnly = true
            };
            
            // Same read-only, update-only shape as DiagnosticIcomm above.
            DiagnosticIGasValveWidth = new GfpProperty<double?>(
                nameof(DiagnosticIGasValveWidth), 
                min: 0, 
                max: 0, 
                writeAccess: AccessLevel.User,
                updateRequest: UpdateRequest
            )
            {
                ReadOnly = true
            };

            // DiagnosticIonisation together with its Avg, Max and Min siblings below forms a group
            // of four separate properties. Each is refreshed through the same UpdateRequest
            // callback; none of them is computed from the others in this class.
            DiagnosticIonisation = new GfpProperty<double?>(
                nameof(DiagnosticIonisation), 
                min: 0, 
                max: 0, 
                writeAccess: AccessLevel.User,
                updateRequest: UpdateRequest
            )
            {
                ReadOnly = true
            };

            // Read-only, update-only nullable double, same as DiagnosticIonisation.
            DiagnosticIonisationAvg = new GfpProperty<double?>(
                nameof(DiagnosticIonisationAvg), 
                min: 0, 
                max: 0, 
                writeAccess: AccessLevel.User,
                updateRequest: UpdateRequest
            )
            {
                ReadOnly = true
            };

            // Read-only, update-only nullable double, same as DiagnosticIonisation.
            DiagnosticIonisationMax = new GfpProperty<double?>(
                nameof(DiagnosticIonisationMax), 
                min: 0, 
                max: 0, 
                writeAccess: AccessLevel.User,
                updateRequest: UpdateRequest
            )
            {
                ReadOnly = true
            };

            // Read-only, update-only nullable double, same as DiagnosticIonisation.
            DiagnosticIonisationMin = new GfpProperty<double?>(
                nameof(DiagnosticIonisationMin), 
                min: 0, 
                max: 0, 
                writeAccess: AccessLevel.User,
                updateRequest: UpdateRequest
            )
            {
                ReadOnly = true
            };

            // Start of the voltage diagnostics (V24, V5, V6, Vcore, Vlin, Vpower, Vstep). Each one
            // is a separate read-only nullable double with the UpdateRequest callback and no write
            // path.
            DiagnosticV24 = new GfpProperty<double?>(
                nameof(DiagnosticV24), 
                min: 0, 
                max: 0, 
                writeAccess: AccessLevel.User,
                updateRequest: UpdateRequest
            )
            {
                ReadOnly = true
            };

            // Same read-only, update-only shape as DiagnosticV24.
            DiagnosticV5 = new GfpProperty<double?>(
                nameof(DiagnosticV5), 
                min: 0, 
                max: 0, 
                writeAccess: AccessLevel.User,
                updateRequest: UpdateRequest
            )
            {
                ReadOnly = true
            };

            // Same read-only, update-only shape as DiagnosticV24.
            DiagnosticV6 = new GfpProperty<double?>(
                nameof(DiagnosticV6), 
                min: 0, 
                max: 0, 
                writeAccess: AccessLevel.User,
                updateRequest: UpdateRequest
            )
            {
                ReadOnly = true
            };

            // Same read-only, update-only shape as DiagnosticV24.
            DiagnosticVcore = new GfpProperty<double?>(
                nameof(DiagnosticVcore), 
                min: 0, 
                max: 0, 
                writeAccess: AccessLevel.User,
                updateRequest: UpdateRequest
            )
            {
                ReadOnly = true
            };

            // Same read-only, update-only shape as DiagnosticV24.
            DiagnosticVlin = new GfpProperty<double?>(
                nameof(DiagnosticVlin), 
                min: 0, 
                max: 0, 
                writeAccess: AccessLevel.User,
                updateRequest: UpdateRequest
            )
            {
                ReadOnly = true
            };

            // Same read-only, update-only shape as DiagnosticV24.
            DiagnosticVpower = new GfpProperty<double?>(
                nameof(DiagnosticVpower), 
                min: 0, 
                max: 0, 
                writeAccess: AccessLevel.User,
                updateRequest: UpdateRequest
            )
            {
                ReadOnly = true
            };

            // Last of the voltage diagnostics; same read-only, update-only shape as DiagnosticV24.
            DiagnosticVstep = new GfpProperty<double?>(
                nameof(DiagnosticVstep), 
                min: 0, 
                max: 0, 
                writeAccess: AccessLevel.User,
                updateRequest: UpdateRequest
            )
            {
                ReadOnly = true
            };

            // A plain enum assignment rather than a GfpProperty, so it has no callbacks, access
            // level or ReadOnly flag. It sits inside the ordered region, so its position relative
            // to the properties around it is kept as written.
            FireplaceType = Controllers.FireplaceType.ITC_Controller;

            // Hardware and software identifiers are non-nullable uint, unlike the nullable
            // diagnostics. Before the device reports anything they therefore hold the uint default
            // of 0 rather than null.
            HardwareId = new GfpProperty<uint>(
                nameof(HardwareId), 
                min: 0, 
                max: 0, 
                writeAccess: AccessLevel.User, 
                updateRequest: UpdateRequest
            )
            {
                ReadOnly = true
            };

            // A nullable DateTime, so it can stay null until a value is supplied. The same numeric
            // min: 0, max: 0 arguments as the numeric properties are passed for a date type here.
            InstallationDate = new GfpProperty<DateTime?>(
                nameof(InstallationDate),
                min: 0, 
                max: 0, 
                writeAccess: AccessLevel.User, 
                updateRequest: UpdateRequest
            )
            {
                ReadOnly = true
            };

            // Read-only string with the update callback only; its limits are 0 and 0, unlike the
            // other read-only strings such as Manufacturer (32), ProductId (5), SerialNr (10) and
            // Uuid (24).
            InterfaceId = new GfpProperty<string>(
                nameof(InterfaceId), 
                min: 0, 
                max: 0, 
                writeAccess: AccessLevel.User, 
                updateRequest: UpdateRequest
            )
            {
                ReadOnly = true
            };

            // Passes both updateRequest and writeRequest, yet the initializer also sets ReadOnly =
            // true. Its max of 32 matches the Oem* strings below.
            Manufacturer = new GfpProperty<string>(
                nameof(Manufacturer), 
                min: 0, 
                max: 32, 
                writeAccess: AccessLevel.User,
                updateRequest: UpdateRequest,
                writeRequest: WriteRequest
            )
            {
                ReadOnly = true
            };

            // One of the few properties here with a real numeric window: min 50 and max 85. Dealer
            // access is required to write it. Presizion = 0 sets the precision for a nullable
            // double, so a reading such as 72.4 is held at precision 0. It is wired for both
            // update and write and has no ReadOnly initializer, so it stays writable.
            MaxControllerTemperature = new GfpProperty<double?>(
                nameof(MaxControllerTemperature),
                min: 50,
                max: 85,
                writeAccess: AccessLevel.Dealer, 
                updateRequest: UpdateRequest,
                writeRequest: WriteRequest)
            {
                Presizion = 0,
            };

            // OemFamilyCode begins a run of Oem* string properties (FamilyCode, Model, ProductId,
            // ProductIdNr, Reserved, SerialNr). They share min 0 and max 32, Dealer write access,
            // and both update and write callbacks. None has an object initializer, so ReadOnly
            // keeps whatever default GfpProperty gives it, and the usual ReadOnly = true block is
            // not applied.
            OemFamilyCode = new GfpProperty<string>(
                 nameof(OemFamilyCode),
                 min: 0,
                 max: 32,
                 writeAccess: AccessLevel.Dealer, 
                 updateRequest: UpdateRequest,
                 writeRequest: WriteRequest
            );

            // Same Dealer-writable, 0 to 32 string shape as OemFamilyCode.
            OemModel = new GfpProperty<string>(
                 nameof(OemModel),
                 min: 0,
                 max: 32,
                 writeAccess: AccessLevel.Dealer, 
                 updateRequest: UpdateRequest,
                 writeRequest: WriteRequest
            );

            // Same Dealer-writable, 0 to 32 string shape as OemFamilyCode. It is a separate
            // property from the read-only ProductId defined further down.
            OemProductId = new GfpProperty<string>(
                 nameof(OemProductId),
                 min: 0,
                 max: 32,
                 writeAccess: AccessLevel.Dealer, 
                 updateRequest: UpdateRequest,
                 writeRequest: WriteRequest
            );

            // Same Dealer-writable, 0 to 32 string shape as OemFamilyCode.
            OemProductIdNr = new GfpProperty<string>(
                 nameof(OemProductIdNr),
                 min: 0,
                 max: 32,
                 writeAccess: AccessLevel.Dealer, 
                 updateRequest: UpdateRequest,
                 writeRequest: WriteRequest
            );

            // Same Dealer-writable, 0 to 32 string shape as OemFamilyCode.
            OemReserved = new GfpProperty<string>(
                 nameof(OemReserved),
                 min: 0,
                 max: 32,
                 writeAccess: AccessLevel.Dealer, 
                 updateRequest: UpdateRequest,
                 writeRequest: WriteRequest
            );

            // Same Dealer-writable, 0 to 32 string shape as OemFamilyCode. It is a separate
            // property from the read-only SerialNr below.
            OemSerialNr = new GfpProperty<string>(
                nameof(OemSerialNr),
                min: 0,
                max: 32,
                writeAccess: AccessLevel.Dealer, 
                updateRequest: UpdateRequest,
                writeRequest: WriteRequest
            );

            // Read-only string with a max of 5, the tightest string bound in this constructor. It
            // has the update callback only.
            ProductId = new GfpProperty<string>(
                nameof(ProductId), 
                min: 0, 
                max: 5, 
                writeAccess: AccessLevel.User, 
                updateRequest: UpdateRequest
            )
            {
                ReadOnly = true
            };

            // Read-only nullable date, built the same way as InstallationDate.
            ProductionDate = new GfpProperty<DateTime?>(
                nameof(ProductionDate), 
                min: 0, 
                max: 0, 
                writeAccess: AccessLevel.User, 
                updateRequest: UpdateRequest
            )
            {
                ReadOnly = true
            };
            
            // Only the name is passed: no limits, access level, callbacks or initializer. Unlike
            // nearly everything above, it is not wired to UpdateRequest or WriteRequest here, and
            // no ReadOnly flag is set on it.
            RcBatteryVoltage = new GfpProperty<double?>(nameof(RcBatteryVoltage));

            // Read-only string with max 10 and the update callback only.
            SerialNr = new GfpProperty<string>(
                nameof(SerialNr), 
                min: 0,
                max: 10, 
                writeAccess: AccessLevel.User, 
                updateRequest: UpdateRequest
            )
            {
                ReadOnly = true
            };

            // Non-nullable uint like HardwareId, so it also reads 0 before any update.
            SoftwareId = new GfpProperty<uint>(
                nameof(SoftwareId), 
                min: 0, 
                max: 0, 
                writeAccess: AccessLevel.User, 
                updateRequest: UpdateRequest
            )
            {
                ReadOnly = true
            };

            // Name-only construction like RcBatteryVoltage: no callbacks, limits or ReadOnly flag
            // are set here.
            ThermoCoupleVoltage = new GfpProperty<double?>(nameof(ThermoCoupleVoltage));

            // Dealer-writable nullable int in the range 1 to 31 with DefaultValue = 8. The default
            // 8 lies inside that range (1 ≤ 8 ≤ 31). If the range is ever narrowed, the default
            // must stay within it.
            ThermostatDaysNoHeat = new GfpProperty<int?>(
                nameof(ThermostatDaysNoHeat),
                min: 1,
                max: 31,
                writeAccess: AccessLevel.Dealer, 
                updateRequest: UpdateRequest,
                writeRequest: WriteRequest)
            {
                DefaultValue = 8
            };

            // Same pattern as ThermostatDaysNoHeat but in the range 1 to 24. The shared default of
            // 8 also fits here (1 ≤ 8 ≤ 24).
            ThermostatHoursFullPower = new GfpProperty<int?>(
                nameof(ThermostatHoursFullPower),
                min: 1,
                max: 24,
                writeAccess: AccessLevel.Dealer, 
                updateRequest: UpdateRequest,
                writeRequest: WriteRequest)
            {
                DefaultValue = 8
            };

            // Read-only string with max 24 and the update callback only.
            Uuid = new GfpProperty<string>(
                nameof(Uuid), 
                min: 0, 
                max: 24, 
                writeAccess: AccessLevel.User, 
                updateRequest: UpdateRequest
            )
            {
                ReadOnly = true
            };

            // Name-only construction, so it has no update callback, but it is still marked
            // ReadOnly = true. Compare RcBatteryVoltage, which sets neither.
            WifiIpAddress = new GfpProperty<string>(
                nameof(WifiIpAddress)
            )
            {
                ReadOnly = true
            };

            // Nullable int built the same way as WifiIpAddress: no callbacks and ReadOnly = true.
            WifiSignalStrength = new GfpProperty<int?>(nameof(WifiSignalStrength))
            {
                ReadOnly = true
            };
            #endregion

            #region "DE1 parameters"

            // The properties in this region are stored on Middleware.Interfaces.FenveDex instead
            // of on this instance. Each is a bool with min 0 and max 0, User write access, and
            // both UpdateRequest and WriteRequest, so unlike most of the diagnostics above these
            // can be written. Every name ends in Master or Slave, and the Slave block further down
            // repeats the Master names. nameof is applied to the middleware member, so the
            // registered name is only the member name, without the Middleware.Interfaces.FenveDex
            // prefix.
            Middleware.Interfaces.FenveDex.IsDiagnosticEFireTransducer1EnabledMaster = new GfpProperty<bool>(
                nameof(Middleware.Interfaces.FenveDex.IsDiagnosticEFireTransducer1EnabledMaster),
                min: 0, max: 0,
                writeAccess: AccessLevel.User,
                updateRequest: UpdateRequest, writeRequest: WriteRequest);

            // Master bool, same shape as IsDiagnosticEFireTransducer1EnabledMaster.
            Middleware.Interfaces.FenveDex.IsDiagnosticEFireTransducer2EnabledMaster = new GfpProperty<bool>(
                 nameof(Middleware.Interfaces.FenveDex.IsDiagnosticEFireTransducer2EnabledMaster),
                 min: 0, max: 0,
                 writeAccess: AccessLevel.User,
                 updateRequest: UpdateRequest, writeRequest: WriteRequest);

            // Master bool, same shape as the transducer entries.
            Middleware.Interfaces.FenveDex.IsDiagnosticEFireFuelbedEnabledMaster = new GfpProperty<bool>(
                 nameof(Middleware.Interfaces.FenveDex.IsDiagnosticEFireFuelbedEnabledMaster),
                 min: 0, max: 0,
                 writeAccess: AccessLevel.User,
                 updateRequest: UpdateRequest, writeRequest: WriteRequest);

            // Master bool, same shape as the transducer entries.
            Middleware.Interfaces.FenveDex.IsDiagnosticEFireSolenoid1EnabledMaster = new GfpProperty<bool>(
                 nameof(Middleware.Interfaces.FenveDex.IsDiagnosticEFireSolenoid1EnabledMaster),
                 min: 0, max: 0,
                 writeAccess: AccessLevel.User,
                 updateRequest: UpdateRequest, writeRequest: WriteRequest);

            // Master bool, same shape as the transducer entries.
            Middleware.Interfaces.FenveDex.IsDiagnosticEFireSolenoid2EnabledMaster = new GfpProperty<bool>(
                 nameof(Middleware.Interfaces.FenveDex.IsDiagnosticEFireSolenoid2EnabledMaster),
                 min: 0, max: 0,
                 writeAccess: AccessLevel.User,
                 updateRequest: UpdateRequest, writeRequest: WriteRequest);

            // Master bool, same shape as the transducer entries.
            Middleware.Interfaces.FenveDex.IsDiagnosticEFireFan1EnabledMaster = new GfpProperty<bool>(
                 nameof(Middleware.Interfaces.FenveDex.IsDiagnosticEFireFan1EnabledMaster),
                 min: 0, max: 0,
                 writeAccess: AccessLevel.User,
                 updateRequest: UpdateRequest, writeRequest: WriteRequest);

            // Master bool, same shape as the transducer entries.
            Middleware.Interfaces.FenveDex.IsDiagnosticEFireFlameLedEnabledMaster = new GfpProperty<bool>(
                 nameof(Middleware.Interfaces.FenveDex.IsDiagnosticEFireFlameLedEnabledMaster),
                 min: 0, max: 0,
                 writeAccess: AccessLevel.User,
                 updateRequest: UpdateRequest, writeRequest: WriteRequest);

            // Master bool, same shape as the transducer entries.
            Middleware.Interfaces.FenveDex.IsDiagnosticEFireAmpEnabledMaster = new GfpProperty<bool>(
                 nameof(Middleware.Interfaces.FenveDex.IsDiagnosticEFireAmpEnabledMaster),
                 min: 0, max: 0,
                 writeAccess: AccessLevel.User,
                 updateRequest: UpdateRequest, writeRequest: WriteRequest);

            // Rel1 through Rel4 are four independent Master bools, each with its own update and
            // write callbacks.
            Middleware.Interfaces.FenveDex.IsDiagnosticEFireRel1EnabledMaster = new GfpProperty<bool>(
                 nameof(Middleware.Interfaces.FenveDex.IsDiagnosticEFireRel1EnabledMaster),
                 min: 0, max: 0,
                 writeAccess: AccessLevel.User,
                 updateRequest: UpdateRequest, writeRequest: WriteRequest);

            // Master bool, same shape as IsDiagnosticEFireRel1EnabledMaster.
            Middleware.Interfaces.FenveDex.IsDiagnosticEFireRel2EnabledMaster = new GfpProperty<bool>(
                 nameof(Middleware.Interfaces.FenveDex.IsDiagnosticEFireRel2EnabledMaster),
                 min: 0, max: 0,
                 writeAccess: AccessLevel.User,
                 updateRequest: UpdateRequest, writeRequest: WriteRequest);

            // Master bool, same shape as IsDiagnosticEFireRel1EnabledMaster.
            Middleware.Interfaces.FenveDex.IsDiagnosticEFireRel3EnabledMaster = new GfpProperty<bool>(
                 nameof(Middleware.Interfaces.FenveDex.IsDiagnosticEFireRel3EnabledMaster),
                 min: 0, max: 0,
                 writeAccess: AccessLevel.User,
                 updateRequest: UpdateRequest, writeRequest: WriteRequest);

            // Master bool, same shape as IsDiagnosticEFireRel1EnabledMaster.
            Middleware.Interfaces.FenveDex.IsDiagnosticEFireRel4EnabledMaster = new GfpProperty<bool>(
                 nameof(Middleware.Interfaces.FenveDex.IsDiagnosticEFireRel4EnabledMaster),
                 min: 0, max: 0,
                 writeAccess: AccessLevel.User,
                 updateRequest: UpdateRequest, writeRequest: WriteRequest);

            // The only non-bool in the Master set: a uint with min 0 and max 100, so it carries a
            // level rather than an on/off flag. Its Slave twin, DiagnosticEFireExtFanSlave, uses
            // the same bounds.
            Middleware.Interfaces.FenveDex.DiagnosticEFireExtFanMaster = new GfpProperty<uint>(
                 nameof(Middleware.Interfaces.FenveDex.DiagnosticEFireExtFanMaster),
                 min: 0, max: 100,
                 writeAccess: AccessLevel.User,
                 updateRequest: UpdateRequest, writeRequest: WriteRequest);

            // Strip1 through Strip4 each have separate R, G and B bools, so each strip is driven
            // by three independent properties and not by one combined colour value.
            Middleware.Interfaces.FenveDex.IsDiagnosticEFireStrip1RMaster = new GfpProperty<bool>(
                 nameof(Middleware.Interfaces.FenveDex.IsDiagnosticEFireStrip1RMaster),
                 min: 0, max: 0,
                 writeAccess: AccessLevel.User,
                 updateRequest: UpdateRequest, writeRequest: WriteRequest);

            // Master bool for one strip channel, same shape as IsDiagnosticEFireStrip1RMaster.
            Middleware.Interfaces.FenveDex.IsDiagnosticEFireStrip1GMaster = new GfpProperty<bool>(
                 nameof(Middleware.Interfaces.FenveDex.IsDiagnosticEFireStrip1GMaster),
                 min: 0, max: 0,
                 writeAccess: AccessLevel.User,
                 updateRequest: UpdateRequest, writeRequest: WriteRequest);

            // Master bool for one strip channel, same shape as IsDiagnosticEFireStrip1RMaster.
            Middleware.Interfaces.FenveDex.IsDiagnosticEFireStrip1BMaster = new GfpProperty<bool>(
                 nameof(Middleware.Interfaces.FenveDex.IsDiagnosticEFireStrip1BMaster),
                 min: 0, max: 0,
                 writeAccess: AccessLevel.User,
                 updateRequest: UpdateRequest, writeRequest: WriteRequest);

            // Master bool for one strip channel, same shape as IsDiagnosticEFireStrip1RMaster.
            Middleware.Interfaces.FenveDex.IsDiagnosticEFireStrip2RMaster = new GfpProperty<bool>(
                 nameof(Middleware.Interfaces.FenveDex.IsDiagnosticEFireStrip2RMaster),
                 min: 0, max: 0,
                 writeAccess: AccessLevel.User,
                 updateRequest: UpdateRequest, writeRequest: WriteRequest);

            // Master bool for one strip channel, same shape as IsDiagnosticEFireStrip1RMaster.
            Middleware.Interfaces.FenveDex.IsDiagnosticEFireStrip2GMaster = new GfpProperty<bool>(
                 nameof(Middleware.Interfaces.FenveDex.IsDiagnosticEFireStrip2GMaster),
                 min: 0, max: 0,
                 writeAccess: AccessLevel.User,
                 updateRequest: UpdateRequest, writeRequest: WriteRequest);

            // Master bool for one strip channel, same shape as IsDiagnosticEFireStrip1RMaster.
            Middleware.Interfaces.FenveDex.IsDiagnosticEFireStrip2BMaster = new GfpProperty<bool>(
                 nameof(Middleware.Interfaces.FenveDex.IsDiagnosticEFireStrip2BMaster),
                 min: 0, max: 0,
                 writeAccess: AccessLevel.User,
                 updateRequest: UpdateRequest, writeRequest: WriteRequest);

            // Master bool for one strip channel, same shape as IsDiagnosticEFireStrip1RMaster.
            Middleware.Interfaces.FenveDex.IsDiagnosticEFireStrip3RMaster = new GfpProperty<bool>(
                 nameof(Middleware.Interfaces.FenveDex.IsDiagnosticEFireStrip3RMaster),
                 min: 0, max: 0,
                 writeAccess: AccessLevel.User,
                 updateRequest: UpdateRequest, writeRequest: WriteRequest);

            // Master bool for one strip channel, same shape as IsDiagnosticEFireStrip1RMaster.
            Middleware.Interfaces.FenveDex.IsDiagnosticEFireStrip3GMaster = new GfpProperty<bool>(
                 nameof(Middleware.Interfaces.FenveDex.IsDiagnosticEFireStrip3GMaster),
                 min: 0, max: 0,
                 writeAccess: AccessLevel.User,
                 updateRequest: UpdateRequest, writeRequest: WriteRequest);

            // Master bool for one strip channel, same shape as IsDiagnosticEFireStrip1RMaster.
            Middleware.Interfaces.FenveDex.IsDiagnosticEFireStrip3BMaster = new GfpProperty<bool>(
                 nameof(Middleware.Interfaces.FenveDex.IsDiagnosticEFireStrip3BMaster),
                 min: 0, max: 0,
                 writeAccess: AccessLevel.User,
                 updateRequest: UpdateRequest, writeRequest: WriteRequest);

            // Master bool for one strip channel, same shape as IsDiagnosticEFireStrip1RMaster.
            Middleware.Interfaces.FenveDex.IsDiagnosticEFireStrip4RMaster = new GfpProperty<bool>(
                 nameof(Middleware.Interfaces.FenveDex.IsDiagnosticEFireStrip4RMaster),
                 min: 0, max: 0,
                 writeAccess: AccessLevel.User,
                 updateRequest: UpdateRequest, writeRequest: WriteRequest);

            // Master bool for one strip channel, same shape as IsDiagnosticEFireStrip1RMaster.
            Middleware.Interfaces.FenveDex.IsDiagnosticEFireStrip4GMaster = new GfpProperty<bool>(
                 nameof(Middleware.Interfaces.FenveDex.IsDiagnosticEFireStrip4GMaster),
                 min: 0, max: 0,
                 writeAccess: AccessLevel.User,
                 updateRequest: UpdateRequest, writeRequest: WriteRequest);

            // Last Master strip channel; after it the Slave counterparts begin.
            Middleware.Interfaces.FenveDex.IsDiagnosticEFireStrip4BMaster = new GfpProperty<bool>(
                 nameof(Middleware.Interfaces.FenveDex.IsDiagnosticEFireStrip4BMaster),
                 min: 0, max: 0,
                 writeAccess: AccessLevel.User,
                 updateRequest: UpdateRequest, writeRequest: WriteRequest);

            // Slave parameters

            Middleware.Interfaces.FenveDex.IsDiagnosticEFireTransducer1EnabledSlave = new GfpProperty<bool>(
                nameof(Middleware.Interfaces.FenveDex.IsDiagnosticEFireTransducer1EnabledSlave),
                min: 0, max: 0,
                writeAccess: AccessLevel.User,
                updateRequest: UpdateRequest, writeRequest: WriteRequest);

            // Slave bool, same shape as its Master counterpart.
            Middleware.Interfaces.FenveDex.IsDiagnosticEFireTransducer2EnabledSlave = new GfpProperty<bool>(
                 nameof(Middleware.Interfaces.FenveDex.IsDiagnosticEFireTransducer2EnabledSlave),
                 min: 0, max: 0,
                 writeAccess: AccessLevel.User,
                 updateRequest: UpdateRequest, writeRequest: WriteRequest);

            // Slave bool, same shape as its Master counterpart.
            Middleware.Interfaces.FenveDex.IsDiagnosticEFireFuelbedEnabledSlave = new GfpProperty<bool>(
                 nameof(Middleware.Interfaces.FenveDex.IsDiagnosticEFireFuelbedEnabledSlave),
                 min: 0, max: 0,
                 writeAccess: AccessLevel.User,
                 updateRequest: UpdateRequest, writeRequest: WriteRequest);

            // Slave bool, same shape as its Master counterpart.
            Middleware.Interfaces.FenveDex.IsDiagnosticEFireSolenoid2EnabledSlave = new GfpProperty<bool>(
                 nameof(Middleware.Interfaces.FenveDex.IsDiagnosticEFireSolenoid2EnabledSlave),
                 min: 0, max: 0,
                 writeAccess: AccessLevel.User,
                 updateRequest: UpdateRequest, writeRequest: WriteRequest);

            // Slave bool, same shape as its Master counterpart.
            Middleware.Interfaces.FenveDex.IsDiagnosticEFireFan1EnabledSlave = new GfpProperty<bool>(
                 nameof(Middleware.Interfaces.FenveDex.IsDiagnosticEFireFan1EnabledSlave),
                 min: 0, max: 0,
                 writeAccess: AccessLevel.User,
                 updateRequest: UpdateRequest, writeRequest: WriteRequest);

            // Slave bool, same shape as its Master counterpart.
            Middleware.Interfaces.FenveDex.IsDiagnosticEFireFlameLedEnabledSlave = new GfpProperty<bool>(
                 nameof(Middleware.Interfaces.FenveDex.IsDiagnosticEFireFlameLedEnabledSlave),
                 min: 0, max: 0,
                 writeAccess: AccessLevel.User,
                 updateRequest: UpdateRequest, writeRequest: WriteRequest);

            // Slave bool, same shape as its Master counterpart.
            Middleware.Interfaces.FenveDex.IsDiagnosticEFireAmpEnabledSlave = new GfpProperty<bool>(
                 nameof(Middleware.Interfaces.FenveDex.IsDiagnosticEFireAmpEnabledSlave),
                 min: 0, max: 0,
                 writeAccess: AccessLevel.User,
                 updateRequest: UpdateRequest, writeRequest: WriteRequest);

            // Slave relay bool; Rel1 through Rel4 mirror the Master relays.
            Middleware.Interfaces.FenveDex.IsDiagnosticEFireRel1EnabledSlave = new GfpProperty<bool>(
                 nameof(Middleware.Interfaces.FenveDex.IsDiagnosticEFireRel1EnabledSlave),
                 min: 0, max: 0,
                 writeAccess: AccessLevel.User,
                 updateRequest: UpdateRequest, writeRequest: WriteRequest);

            // Slave relay bool, same shape as IsDiagnosticEFireRel1EnabledSlave.
            Middleware.Interfaces.FenveDex.IsDiagnosticEFireRel2EnabledSlave = new GfpProperty<bool>(
                 nameof(Middleware.Interfaces.FenveDex.IsDiagnosticEFireRel2EnabledSlave),
                 min: 0, max: 0,
                 writeAccess: AccessLevel.User,
                 updateRequest: UpdateRequest, writeRequest: WriteRequest);

            // Slave relay bool, same shape as IsDiagnosticEFireRel1EnabledSlave.
            Middleware.Interfaces.FenveDex.IsDiagnosticEFireRel3EnabledSlave = new GfpProperty<bool>(
                 nameof(Middleware.Interfaces.FenveDex.IsDiagnosticEFireRel3EnabledSlave),
                 min: 0, max: 0,
                 writeAccess: AccessLevel.User,
                 updateRequest: UpdateRequest, writeRequest: WriteRequest);

            // Slave relay bool, same shape as IsDiagnosticEFireRel1EnabledSlave.
            Middleware.Interfaces.FenveDex.IsDiagnosticEFireRel4EnabledSlave = new GfpProperty<bool>(
                 nameof(Middleware.Interfaces.FenveDex.IsDiagnosticEFireRel4EnabledSlave),
                 min: 0, max: 0,
                 writeAccess: AccessLevel.User,
                 updateRequest: UpdateRequest, writeRequest: WriteRequest);

            // Slave uint with min 0 and max 100, matching the bounds of
            // DiagnosticEFireExtFanMaster.
            Middleware.Interfaces.FenveDex.DiagnosticEFireExtFanSlave = new GfpProperty<uint>(
                 nameof(Middleware.Interfaces.FenveDex.DiagnosticEFireExtFanSlave),
                 min: 0, max: 100,
                 writeAccess: AccessLevel.User,
                 updateRequest: UpdateRequest, writeRequest: WriteRequest);

            // Slave strip colour channel; as with the Master set, each strip has separate R, G and
            // B bools.
            Middleware.Interfaces.FenveDex.IsDiagnosticEFireStrip1RSlave = new GfpProperty<bool>(
                 nameof(Middleware.Interfaces.FenveDex.IsDiagnosticEFireStrip1RSlave),
                 min: 0, max: 0,
                 writeAccess: AccessLevel.User,
                 updateRequest: UpdateRequest, writeRequest: WriteRequest);

            // Slave strip channel, same shape as IsDiagnosticEFireStrip1RSlave.
            Middleware.Interfaces.FenveDex.IsDiagnosticEFireStrip1GSlave = new GfpProperty<bool>(
                 nameof(Middleware.Interfaces.FenveDex.IsDiagnosticEFireStrip1GSlave),
                 min: 0, max: 0,
                 writeAccess: AccessLevel.User,
                 updateRequest: UpdateRequest, writeRequest: WriteRequest);

            // Slave strip channel, same shape as IsDiagnosticEFireStrip1RSlave.
            Middleware.Interfaces.FenveDex.IsDiagnosticEFireStrip1BSlave = new GfpProperty<bool>(
                 nameof(Middleware.Interfaces.FenveDex.IsDiagnosticEFireStrip1BSlave),
                 min: 0, max: 0,
                 writeAccess: AccessLevel.User,
                 updateRequest: UpdateRequest, writeRequest: WriteRequest);

            // Slave strip channel, same shape as IsDiagnosticEFireStrip1RSlave.
            Middleware.Interfaces.FenveDex.IsDiagnosticEFireStrip2RSlave = new GfpProperty<bool>(
                 nameof(Middleware.Interfaces.FenveDex.IsDiagnosticEFireStrip2RSlave),
                 min: 0, max: 0,
                 writeAccess: AccessLevel.User,
                 updateRequest: UpdateRequest, writeRequest: WriteRequest);

            // Slave strip channel, same shape as IsDiagnosticEFireStrip1RSlave.
            Middleware.Interfaces.FenveDex.IsDiagnosticEFireStrip2GSlave = new GfpProperty<bool>(
                 nameof(Middleware.Interfaces.FenveDex.IsDiagnosticEFireStrip2GSlave),
                 min: 0, max: 0,
                 writeAccess: AccessLevel.User,
                 updateRequest: UpdateRequest, writeRequest: WriteRequest);

            // Slave strip channel, same shape as IsDiagnosticEFireStrip1RSlave.
            Middleware.Interfaces.FenveDex.IsDiagnosticEFireStrip2BSlave = new GfpProperty<bool>(
                 nameof(Middleware.Interfaces.FenveDex.IsDiagnosticEFireStrip2BSlave),
                 min: 0, max: 0,
                 writeAccess: AccessLevel.User,
                 updateRequest: UpdateRequest, writeRequest: WriteRequest);

            // Slave strip channel, same shape as IsDiagnosticEFireStrip1RSlave.
            Middleware.Interfaces.FenveDex.IsDiagnosticEFireStrip3RSlave = new GfpProperty<bool>(
                 nameof(Middleware.Interfaces.FenveDex.IsDiagnosticEFireStrip3RSlave),
                 min: 0, max: 0,
                 writeAccess: AccessLevel.User,
                 updateRequest: UpdateRequest, writeRequest: WriteRequest);

            // Slave strip channel, same shape as IsDiagnosticEFireStrip1RSlave.
            Middleware.Interfaces.FenveDex.IsDiagnosticEFireStrip3GSlave = new GfpProperty<bool>(
                 nameof(Middleware.Interfaces.FenveDex.IsDiagnosticEFireStrip3GSlave),
                 min: 0, max: 0,
                 writeAccess: AccessLevel.User,
                 updateRequest: UpdateRequest, writeRequest: WriteRequest);

            // Slave strip channel, same shape as IsDiagnosticEFireStrip1RSlave.
            Middleware.Interfaces.FenveDex.IsDiagnosticEFireStrip3BSlave = new GfpProperty<bool>(
                 nameof(Middleware.Interfaces.FenveDex.IsDiagnosticEFireStrip3BSlave),
                 min: 0, max: 0,
                 writeAccess: AccessLevel.User,
                 updateRequest: UpdateRequest, writeRequest: WriteRequest);

            // Slave strip channel, same shape as IsDiagnosticEFireStrip1RSlave.
            Middleware.Interfaces.FenveDex.IsDiagnosticEFireStrip4RSlave = new GfpProperty<bool>(
                 nameof(Middleware.Interfaces.FenveDex.IsDiagnosticEFireStrip4RSlave),
                 min: 0, max: 0,
                 writeAccess: AccessLevel.User,
                 updateRequest: UpdateRequest, writeRequest: WriteRequest);

            // Slave strip channel, same shape as IsDiagnosticEFireStrip1RSlave.
            Middleware.Interfaces.FenveDex.IsDiagnosticEFireStrip4GSlave = new GfpProperty<bool>(
                 nameof(Middleware.Interfaces.FenveDex.IsDiagnosticEFireStrip4GSlave),
                 min: 0, max: 0,
                 writeAccess: AccessLevel.User,
                 updateRequest: UpdateRequest, writeRequest: WriteRequest);

            // Last Slave strip channel and the last property created in this constructor.
            Middleware.Interfaces.FenveDex.IsDiagnosticEFireStrip4BSlave = new GfpProperty<bool>(
                 nameof(Middleware.Interfaces.FenveDex.IsDiagnosticEFireStrip4BSlave),
                 min: 0, max: 0,
                 writeAccess: AccessLevel.User,
                 updateRequest: UpdateRequest, writeRequest: WriteRequest);
            #endregion

            // Called only after every property above has been assigned, both on this instance and
            // on Middleware.Interfaces.FenveDex. If it reads those members, moving it earlier
            // would give it the ones not yet created.
            AddDisposableProperties();
            // Set as a plain bool directly on the middleware interface, not wrapped in a
            // GfpProperty, so it has no update or write callback. Every instance built through
            // this constructor sets it to true.
            Middleware.Interfaces.FenveDex.IsUserManagementAvailable = true;

            // Each driver below takes a GATT service, a characteristic within it, a change
            // callback and a SchedulerPriority. The callback does not run the *Updated handler
            // directly; it passes a lambda to Shared.ScheduledAction, so the handler runs wherever
            // that scheduler runs it. This driver alone uses Prio_15, reading
            // GattTable.Identification under the GfpConteroller service.
            deviceInfoDrv = new DeviceInfo(
               GattTable.GfpConteroller,
               GattTable.Identification,
               () => Shared.ScheduledAction(() => DeviceInformationUpdated()),
               SchedulerPriority.Prio_15);

            // Uses Prio_30, the only driver at that level; the remaining drivers all use Prio_50.
            // Its change callback schedules ConfigurationUpdateCounterUpdated.
            gfpConfigStatusDrv = new GfpConfigStatus(
                GattTable.GfpConteroller,
                GattTable.ConfigStatus,
                () => Shared.ScheduledAction(() => ConfigurationUpdateCounterUpdated()),
                SchedulerPriority.Prio_30);

            // RTC driver on the GfpConteroller service. Like the drivers after it, it uses Prio_50
            // and schedules its own handler, RtcUpdated.
            rtcDrv = new Rtc(
                GattTable.GfpConteroller,
                GattTable.Rtc,
                () => Shared.ScheduledAction(() => RtcUpdated()),
                SchedulerPriority.Prio_50);

            // GfpConfig characteristic on the GfpConteroller service; changes are routed to
            // GfpConfigUpdated through the scheduler.
            gfpConfigDrv = new GfpConfig(
                GattTable.GfpConteroller,
                GattTable.GfpConfig,
                () => Shared.ScheduledAction(() => GfpConfigUpdated()),
                SchedulerPriority.Prio_50
            );

            // Reads the ActiveAndHistoryErrors characteristic; it is the last driver bound to the
            // GfpConteroller service.
            errorListDrv = new ErrorList(
                GattTable.GfpConteroller,
                GattTable.ActiveAndHistoryErrors,
                () => Shared.ScheduledAction(() => ErrorListUpdated()),
                SchedulerPriority.Prio_50
            );

            // First of the drivers bound to GattTable.DeviceInformation instead of GfpConteroller;
            // the OEM name changes go to OemNameUpdated.
            oemNameDrv = new OemName(
                GattTable.DeviceInformation,
                GattTable.OemName,
                () => Shared.ScheduledAction(() => OemNameUpdated()),
                SchedulerPriority.Prio_50
            );

            // DeviceInfo1 and DeviceInfo2 are separate characteristics with separate drivers and
            // handlers, both on the DeviceInformation service.
            deviceInfo1Drv = new DeviceInfo1(
                GattTable.DeviceInformation,
                GattTable.DeviceInfo1,
                () => Shared.ScheduledAction(() => DeviceInfo1Updated()),
                SchedulerPriority.Prio_50
            );

            // Second device-information characteristic; changes are routed to DeviceInfo2Updated.
            deviceInfo2Drv = new DeviceInfo2(
                GattTable.DeviceInformation,
                GattTable.DeviceInfo2,
                () => Shared.ScheduledAction(() => DeviceInfo2Updated()),
                SchedulerPriority.Prio_50
            );

            // Bound to the ProductionInstallDates characteristic, although only an
            // InstallationDateUpdated handler is scheduled from it.
            installationDateDrv = new InstallationDate(
                GattTable.DeviceInformation,
                GattTable.ProductionInstallDates,
                () => Shared.ScheduledAction(() => InstallationDateUpdated()),
                SchedulerPriority.Prio_50
            );

            // Obtained from VirtualCommChannel.Instance rather than constructed, and given no GATT
            // pair, callback or priority here.
            virtualCommChannelDrv = VirtualCommChannel.Instance;

            // Registers all ten driver fields in one array, including the instance taken from
            // VirtualCommChannel.Instance. A driver added to the constructor must also be added to
            // this list, or it is left out of this registration.
            AddDisposables(
            new IDisposable[]{
                deviceInfoDrv,
                gfpConfigStatusDrv,
                rtcDrv,
                gfpConfigDrv,
                errorListDrv,
                oemNameDrv,
                deviceInfo1Drv,
                deviceInfo2Drv,
                installationDateDrv,
                virtualCommChannelDrv
            });

        }
    }
}
