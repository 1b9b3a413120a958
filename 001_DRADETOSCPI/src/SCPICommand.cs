/*
 * Registers this application's SCPI command set on the shared ScpiListener.Entity object and
 * configures that listener before use. InitialApplicationCommands passes one table to AddCommands.
 * Each entry pairs a header pattern with a handler method defined elsewhere in the partial class.
 * The method then adds voltage unit suffixes, sizes the error queue and sets the IEEE 488.2/SCPI
 * status enable masks. Last, it connects the listener's logging, command-processing and beep hooks
 * to local methods. The only state touched outside the listener is the
 * applicationCommandsInitialed flag, which is set once the table has been added.
 */
using System;
using System.Diagnostics;
using System.Drawing.Drawing2D;
using System.Windows.Forms;
using DRADETO.Apps.AppBase;
using DRADETO.BTLE;
using DRADETO.CloudClient;
using DRADETO.CloudClient.BusinessObjects;
using DRADETO.CloudClient.IO;
using DRADETO.Communication;
using DRADETO.Core;
using DRADETO.Core.Diagnosis;
using DRADETO.LiveDataLog;
using DRADETO.Marketing.Authoriaztion;
using DRADETO.Module.Controller;
using DRADETO.Module.Electric;
using DRADETO.Resources.Themes;
using DRADETO.Wlan;
using SelreFen.Communication;
using SelreFen.Communication.Core;
using SelreFen.Formulae;
using SelreFen.IO;
using SelreFen.IO.Log;
using SelreFen.IO.Profile;
using SelreFen.OS;
using SelreFen.Protocols.SCPI;
using SelreFen.SensorLib;

namespace DRADETO.SCPI
{
    public partial class SCPICommand
    {
        /// <summary>
        /// Static and parameterless, so all of its effects land on the listener singleton and on
        /// the class-level flag rather than on any instance. It does every registration in one
        /// sequence: headers first, then units, then queue size, status masks and hooks. The table
        /// covers these areas in order: electrical channel measurement and setup, the temperature
        /// controller, calibration data, system settings and networking, programs and tracing, the
        /// task/instrument/result store, HART devices, application data, sensors, display, mass
        /// memory, diagnostics and live data.
        /// </summary>
        public static void InitialApplicationCommands()
        {
            // Patterns follow SCPI header syntax. Uppercase letters are the short form of each
            // keyword, square brackets mark optional nodes, and a trailing '?' marks a query.
            // Placeholders such as <Numeric>, <QuoteStr>, <UnquoStr> and <Boolean> give parameter
            // kinds, with '|' separating alternatives. For example, "MEAS:CONT?" fits
            // "MEASure[:SCALar]:CONTrol?" because SCALar is optional and MEAS and CONT are short
            // forms. Queries and settings are separate entries with separate handlers. SetLanguage
            // and QueryLanguage are each registered under both DISPlay and DIAGnostic headers, so
            // both paths reach the same method.
            ScpiListener.Entity.AddCommands(new SCommand[]
            {
                new SCommand("MEASure[:SCALar][:TEMPerature]?", GetControlInfo),
                new SCommand("MEASure[:SCALar]:CONTrol?", GetControlBriefInfo),
                new SCommand("MEASure[:SCALar]:ELECtricity#(1,2,3)?", MeasureElectricity),
                new SCommand("SENSe:ELECtricity:TCCHannel#(1,2) <QuoteStr>,Auto|Fixed,<Numeric>",
                    SetTCConfiguration),
                new SCommand("SENSe:ELECtricity:RTDChannel#(1,2) <QuoteStr>,<QuoteStr>,2|3|4",
                    SetRTDConfiguration),
                new SCommand("SENSe:ELECtricity:RTDChannel:LRTD#(1,2) <QuoteStr>,<Numeric>,2|3|4",
                    SetTemporaryRTDConfig),
                new SCommand("SENSe:ELECtricity:CHITem#(1,2) Current|Switch|RTD|TC|Volt|HART|None",
                    SetElectricityItem),
                new SCommand("SENSe:ELECtricity:CHANsItem Current|Switch|RTD|TC|Volt|HART|None", SetElectricityItems),
                new SCommand("SENSe:ELECtricity:CHITem?", GetElectricityItem),
                new SCommand("SENSe:ElECtricity:CHINfo#(1,2)?", GetCurrentChannelInfo),
                new SCommand("SENSe:ELECtricity:TCCHannel#(1,2)?", GetTCConfiguration),
                new SCommand("SENSe:ELECtricity:RTDChannel#(1,2)?", GetRTDConfiguration),
                new SCommand("SENSe:ElECtricity:RANGe#(1,2)? Current|Switch|RTD|TC|Volt|HART", GetItemRange),
                new SCommand("SENSe:ELECtricity:VOLTchannel#(1,2) Volt12|Volt30", SetVoltConfiguration),
                new SCommand("SENSe:ELECtricity:VOLTchannel#(1,2)?", GetVoltConfiguration),
                new SCommand("SENSe:ELECtricity:SWITchchannel#(1,2) DryContact|WetContact|PNP|NPN",
                    SetSwitchConfiguration),
                new SCommand("SENSe:ELECtricity:SWITchchannel#(1,2)?", GetSwitchConfiguration),

                new SCommand("MEASure[:SCALar]:AELectricity?", MeasureAllElectricity),
                new SCommand("MEASure[:SCALar]:AEINfo?", GetAllElecInfo),
                new SCommand("MEASure[:SCALar]:CH? PV|SV|TV|FV", MeasureCHValue),
                new SCommand("SENSe:ELECtricity:ZERo#(1,2) <Boolean>|ON|OFF", SetElectricalChannelZero),
                new SCommand("SENSe:ELECtricity:CJC:R0_?", GetCJCR0),
                new SCommand("SENSe:ELECtricity:CJC:R0_#(0,1,2) Manufactor|User,<UnquoStr>,<Numeric>", SetCJCR0),
                new SCommand("SENSe:ELECtricity:CHATtached?", GetElectricityAttached),
                new SCommand("SENSe:ELECtricity:CHATtached <Boolean>", SetElectricityAttached),

                new SCommand("[SOURce:]TEMPerature:STATus:MEASure", SetMeasureStatus),
                new SCommand("[SOURce:]TEMPerature:STATus:CONTrol <Numeric>,<Numeric>[,0|1,<Numeric>]",
                    SetTargetValue),
                new SCommand("[SOURce:]TEMPerature:TARGet <Numeric>,<Numeric>", SetTargetTemperature),
                new SCommand("[SOURce:]TEMPerature:TARGet?", GetTargetTemperature),
                new SCommand("[SOURce:]TEMPerature:STATus?", GetControllerStatus),
                new SCommand("OUTPut:24V[:STATe] 0|1|OFF|ON", Set24VState),
                new SCommand("OUTPut:24V[:STATe]? [<Boolean>]", Get24VState),

                new SCommand("[SOURce:]TEMPerature:OPTions?", GetControllerOptions),
                new SCommand(
                    "[SOURce:]TEMPerature:OPTions <Numeric>,<Numeric>,<Numeric>,<Numeric>,0|1,<Numeric>,<Boolean>|ON|OFF,<Numeric>,<Numeric>,<Numeric>[,<Numeric>]",
                    SetControllerOptions),
                new SCommand("[SOURce:]TEMPerature:STABility <Numeric>,<Numeric>", SetControllerStabilityTolerance),
                new SCommand("[SOURce:]TEMPerature:STABility?", GetStabilityTolerance),
                new SCommand("[SOURce:]TEMPerature:STABility:LIMit?", GetStabilityToleranceLimit),
                new SCommand("[SOURce:]TEMPerature:DWELlminutes?", GetDwellMinutes),
                new SCommand("[SOURce:]TEMPerature:DWELlminutes <Numeric>", SetDwellMinutes),
                new SCommand("[SOURce:]TEMPerature:TARTolerance?", GetTargetTolerance),
                new SCommand("[SOURce:]TEMPerature:TARTolerance <Numeric>,<Numeric>", SetTargetTolerance),
                new SCommand("[SOURce:]TEMPerature:TARTolerance:LIMit?", GetTargetToleranceLimit),
                new SCommand("[SOURce:]TEMPerature:SLEW <Numeric>,<Numeric>", SetControlSlew),
                new SCommand("[SOURce:]TEMPerature:SLEW?", GetControlSlew),
                new SCommand("[SOURce:]TEMPerature:PERSlew <Numeric>", SetControlSlewPercent),
                new SCommand("[SOURce:]TEMPerature:PERSlew?", GetControlSlewPercent),
                new SCommand("[SOURce:]TEMPerature:SLEW:LIMit?", GetControlSlewLimits),
                new SCommand("[SOURce:]TEMPerature:SLEW:PERLimit?", GetControlSlewPercentLimit),
                new SCommand("[SOURce:]TEMPerature:SETPoints:LIMit?", GetControllerSetpointLimits),
                new SCommand("[SOURce:]TEMPerature:CLIMit?", GetControllerLimits),
                new SCommand("[SOURce:]TEMPerature:SLIMit?", GetSetpointLimits),
                new SCommand("[SOURce:]TEMPerature:SLIMit <Boolean>|ON|OFF,<Numeric>,<Numeric>", SetSetpointLimits),
                new SCommand("[SOURce:]TEMPerature:CONFig?", GetControllerMeasureConfig),
                new SCommand("[SOURce:]TEMPerature:CONFig 0|1|2", SetControllerMeasureConfig),
                new SCommand("[SOURce:]TEMPerature:CONParams?", GetUnderlyingParams),
                new SCommand(
                    "[SOURce:]TEMPerature:CONParams <Numeric>,<Numeric>,<Numeric>,<Numeric>,<Numeric>,<Numeric>,<Numeric>,<Numeric>",
                    SetUnderlyingParams),

                new SCommand(
                    "CALibration:ELECtricity:DATA Manufactor|User,<UnquoStr>,<Numeric>,<Numeric>,<Numeric>,<QuoteStr>,<QuoteStr>,<Numeric>,<Numeric>,<Numeric>",
                    SetCalibrateData),
                new SCommand("CALibration:ELECtricity:DATA? Manufactor|User,<UnquoStr>,<Numeric>", GetCalibrationData),
                new SCommand("CALibration:ELECtricity:PRESet <Numeric>", RestoreToFactorCalibration),
                new SCommand("CALibration:CONTroller:DATA:INDication? Manufactor|User,<UnquoStr>",
                    GetControllerIndicationCalData),
                new SCommand(
                    "CALibration:CONTroller:DATA:INDication:INCRement Manufactor|User,<UnquoStr>,<Numeric>,<Numeric>,<QuoteStr>,<QuoteStr>,<Numeric>,<Numeric>,<Numeric>",
                    SetControllerIndicationCalDataIncrement),
                new SCommand(
                    "CALibration:CONTroller:DATA:INDication:ABSolute Manufactor|User,<UnquoStr>,<Numeric>,<Numeric>,<QuoteStr>,<QuoteStr>,<Numeric>,<Numeric>,<Numeric>",
                    SetControllerIndicationCalDataAbsolute),
                new SCommand(
                    "CALibration:CONTroller:DATA:FACTorsecondorder:INDication:ABSolute <UnquoStr>,<Numeric>,<Numeric>,<QuoteStr>,<QuoteStr>,<Numeric>,<Numeric>,<Numeric>",
                    SetControllerIndicationSecondOrderCalDataAbsolute),
                new SCommand("CALibration:CONTroller:DATA:FIELd? Manufactor|User,<UnquoStr>",
                    GetControllerTempFieldCalibrationData),
                new SCommand(
                    "CALibration:CONTroller:DATA:FIELd:INCRement Manufactor|User,<UnquoStr>,<Numeric>,<Numeric>,<Numeric>,<QuoteStr>,<QuoteStr>,<Numeric>,<Numeric>,<Numeric>",
                    SetControllerTempFieldCalibrationDataIncrement),
                new SCommand(
                    "CALibration:CONTroller:DATA:FIELd:ABSolute Manufactor|User,<UnquoStr>,<Numeric>,<Numeric>,<Numeric>,<Numeric>,<QuoteStr>,<QuoteStr>,<QuoteStr>,<QuoteStr>,<Numeric>,<Numeric>,<Numeric>",
                    SetControllerTempFieldCalibrationDataAbsulote),
                new SCommand("CALibration:CONTroller:FRESet 1|2|3", TempFieldCalibrationDataRestore),

                new SCommand("CALibration:CONTroller:PERiod:COUNt?", GetPeriodCount),
                new SCommand("CALibration:CONTroller:PERiod:HEADer?", GetPeriodHeaders),
                new SCommand("CALibration:CONTroller:PERiod:INFo? <UnquoStr>", GetPeriodCalInfo),

                new SCommand("SYSTem:ERRor[:NEXT]?", QueryErrorMessage),
                new SCommand(
                    "SYSTem:VERSion? [\"APPLication\"|\"OS:FIRMware\"|\"OS:HARDware\"|\"CONTroller:FIRMware\"|\"CONTroller:HARDware\"|\"ElECtricity:FIRMware\"|\"ElECtricity:HARDware\"|\"DDLib-P\"|\"DDLib-T\"|\"XmlDDLib\"]",
                    GetVersion),
                new SCommand("SYSTem:DATE <Numeric>,<Numeric>,<Numeric>", SetSystemDate),
                new SCommand("SYSTem:DATE?", GetSystemDate),
                new SCommand("SYSTem:TIME <Numeric>,<Numeric>,<Numeric>", SetSystemTime),
                new SCommand("SYSTem:TIME?", GetSystemTime),
                new SCommand("SYSTem:TIME:FORMat?", GetSystemTimeFormat),
                new SCommand("SYSTem:TIME:FORMat <Boolean>,<Numeric>", SetSystemTimeFormat),
                new SCommand("SYSTem:KLOCk <Boolean>|ON|OFF", LockLocalControl),
                new SCommand("SYSTem:KLOCk?", QueryLocalLockState),
                new SCommand("SYSTem:BEEPer:ALARm <Boolean>|ON|OFF", SetAlarmBeeperState),
                new SCommand("SYSTem:BEEPer:TOUCh <Boolean>|ON|OFF", SetTouchBeeperState),
                new SCommand("SYSTem:BEEPer:ORANge <Boolean>|ON|OFF", SetOverRangeBeeperState),
                new SCommand("SYSTem:POWGrid:Specification <Boolean>|ON|OFF,<UnquoStr>", SetPowerGridSpecification),
                new SCommand("SYSTem:ERSource:Auto <Boolean>|ON|OFF", SetAutoExtRefSourceStatus),
                new SCommand("SYSTem:STABility:TIME <Numeric>", SetStabilityTime),
                new SCommand("SYSTem:STABility:TOLerance <Numeric>", SetStabilityTolerance),
                new SCommand("SYSTem:COMMunicate:SOCKet:WLAN[:STATe] <Boolean>|ON|OFF", SetWLANState),
                new SCommand("SYSTem:COMMunicate:SOCKet:WLAN[:STATe]?", QueryWLANState),
                new SCommand("SYSTem:COMMunicate:SOCKet:WLAN:ADDRess <UnquoStr>", SetWLANAddress),
                new SCommand("SYSTem:COMMunicate:SOCKet:WLAN:ADDRess?", QueryWLANAddress),
                new SCommand("SYSTem:COMMunicate:SOCKet:WLAN:MASK <UnquoStr>", SetWLANMask),
                new SCommand("SYSTem:COMMunicate:SOCKet:WLAN:MASK?", QueryWLANMask),
                new SCommand("SYSTem:COMMunicate:SOCKet:WLAN:GATeway <UnquoStr>", SetWLANGateway),
                new SCommand("SYSTem:COMMunicate:SOCKet:WLAN:GATeway?", QueryWLANGateway),
                new SCommand("SYSTem:COMMunicate:SOCKet:WLAN:MAC?", QueryWLANMac),
                new SCommand("SYSTem:COMMunicate:SOCKet:WLAN:DHCP[:STATe] <Boolean>|OFF|ON", SetWLANDHCPState),
                new SCommand("SYSTem:COMMunicate:SOCKet:WLAN:DHCP[:STATe]?", QueryWLANDHCPState),
                new SCommand("SYSTem:COMMunicate:SOCKet:WLAN:SSID? [ALL]", QueryWLANSSID),
                new SCommand("SYSTem:COMMunicate:SOCKet:WLAN:CONNect <QuoteStr>,<QuoteStr>[,<QuoteStr>]", ConnectWLAN),
                new SCommand("SYSTem:COMMunicate:SOCKet:WLAN:CONNect?", QueryWLANConnectState),
                new SCommand("SYSTem:COMMunicate:SOCKet:WLAN:DISConnect", DisconnectWLAN),
                new SCommand("SYSTem:COMMunicate:SOCKet:WLAN:DBM?", QueryWLANdBm),
                new SCommand("SYSTem:COMMunicate:SOCKet:ETHernet:DHCP?", GetEthernetDHCPEnable),
                new SCommand("SYSTem:COMMunicate:SOCKet:ETHernet:DHCP <Boolean>|OFF|ON", SetEthernetDHCPEnable),
                new SCommand("SYSTem:COMMunicate:SOCKet:ETHernet:ADDRess?", GetEthernetAddress),
                new SCommand("SYSTem:COMMunicate:SOCKet:ETHernet:ADDRess <UnquoStr>", SetEthernetAddress),
                new SCommand("SYSTem:COMMunicate:SOCKet:ETHernet:MASK?", GetEthernetMask),
                new SCommand("SYSTem:COMMunicate:SOCKet:ETHernet:MASK <UnquoStr>", SetEthernetMask),
                new SCommand("SYSTem:COMMunicate:SOCKet:ETHernet:GATeway?", GetEthernetGateway),
                new SCommand("SYSTem:COMMunicate:SOCKet:ETHernet:GATeway <UnquoStr>", SetEthernetGatway),
                new SCommand("SYSTem:COMMunicate:SOCKet:ETHernet:PHYSicaladdress?", GetEthernetPhysicalAddress),


                new SCommand("SYSTem:REGistry:INITiate [<Boolean>]", InitiateRegistry),
                new SCommand("SYSTem:REGistry:DATA <QuoteStr>,<QuoteStr>,<QuoteStr>,BINary|DWord|ExpandString|MultiString|QWord|String", SetRegistry),
                new SCommand("SYSTem:REGistry:DATA? <QuoteStr>,<QuoteStr>", GetRegistry),
                new SCommand("SYSTem:REGistry:DELete <QuoteStr>,<QuoteStr>", DeleteRegistry),
                new SCommand("SYSTem:REGistry:SAVE HKEY_LOCAL_MACHINE|HKEY_CLASSES_ROOT|HKEY_CURRENT_USER|HKEY_USERS|ALL", SaveRegistry),
                new SCommand("SYSTem:STATe?", QuerySystemState),
                new SCommand("SYSTem:STATe <Boolean>", SetSystemState),

                new SCommand("SYSTem:PASSword:EDIT <UnquoStr>,<UnquoStr>,<UnquoStr>", EditUserPassword),
                new SCommand("SYSTem:PASSword:ENABle:TASK?", GetPasswordEnableTask),
                new SCommand("SYSTem:PASSword:ENABle:TASK <Boolean>", SetPasswordEnableTask),
                new SCommand("SYSTem:PASSword:ENABle:SENSor?", GetPasswordEnableSensor),
                new SCommand("SYSTem:PASSword:ENABle:SENSor <Boolean>", SetPasswordEnableSensor),

                new SCommand("SYSTem:VOLume?", GetSoundVolume),
                new SCommand("SYSTem:VOLume <Numeric>", SetSoundVolume),
                new SCommand("SYSTem:COMMunicate:BLUEtooth[:STATe]?", QueryBlueToothState),
                new SCommand("SYSTem:COMMunicate:BLUEtooth[:STATe] <Boolean>|ON|OFF", SetBlueToothState),
                new SCommand("SYSTem:COMMunicate:BLUEtooth:NAMe?", QueryBlueToothName),
                new SCommand("SYSTem:COMMunicate:BLUEtooth:NAMe <UnquoStr>", SetBlueToothName),
                new SCommand("SYSTem:COMMunicate:BLUEtooth:SEARch <Boolean>", SearchBlueToothDevices),
                new SCommand("SYSTem:SCReensaver 1|5|10|30|60|-1", SetScreenSaverSettings),
                new SCommand("SYSTem:SCReensaver?", GetScreenSaverSettings),

                new SCommand("SYSTem:COMMunicate:BLE:CONFig? Name|Enable|PackSize|PackIntervalMillisecond|TimeIntervalLivedataMillisecond|SR|SE|SS|PS|ST|PC_1|PC_2|PC_3|PC_4|SUW_1|SUW_2|SUW_3|SUW_4", GetBLEParams),
                new SCommand("SYSTem:COMMunicate:BLE:CONFig Manufactor|User,<UnquoStr>,Name|Enable|PackSize|PackIntervalMillisecond|TimeIntervalLivedataMillisecond|SR|SE|SS|PS|ST|PC_1|PC_2|PC_3|PC_4|SUW_1|SUW_2|SUW_3|SUW_4,<UnquoStr>[,<UnquoStr>][,<UnquoStr>]", SetBLEParams),


                new SCommand("PROGram:RUN <QuoteStr>[,<QuoteStr>]", RunProgram),
                new SCommand("PROGram:EXIT [<QuoteStr>]", StopProgram),
                new SCommand("PROGram:STATe? [<QuoteStr>]", QueryProgramState),
                new SCommand("TRACe:CATalog?", QueryTraceCatalog),
                new SCommand("TRACe#(-1)[:DATA]?", QueryTraceData),
                new SCommand("TRACe:STARt", StartTrace),
                new SCommand("TRACe:STOP", StopTrace),
                new SCommand("TRACe:STATe?", QueryTraceState),
                new SCommand("UNIT:TEMPerature <Numeric>|<QuoteStr>", SetSystemTemperatureUnit),
                new SCommand("UNIT:TEMPerature?", GetSystemTemperatureUnit),
                new SCommand("TASK:INSTrument:COUNt?", QueryInstrumentCount),
                new SCommand("TASK:INSTrument:RESult:COUNt? <UnquoStr>", QueryInstrumentResultCount),
                new SCommand("TASK:INSTrument:CATalog? <Numeric>,<Numeric>", QueryInstrumentHeader),
                new SCommand("TASK:INSTrument:RESult:CATalog? <UnquoStr>,<Numeric>,<Numeric>",
                    QueryInstrumentResultHeader),
                new SCommand("TASK:INSTrument:INFo? <UnquoStr>|<QuoteStr>", QueryInstrumentInfo),
                new SCommand("TASK:INSTrument:RESult:CLEAr <UnquoStr>", ClearInstrumentResults),
                new SCommand("TASK:INSTrument:SEARch:COUNt? <QuoteStr>", QueryInstrumentSearchCount),
                new SCommand("TASK:INSTrument:SEARch:CATalog? <QuoteStr>,<Numeric>,<Numeric>",
                    QueryInstrumentSearchHeader),
                new SCommand("TASK:TEST:COUNt?", QueryTaskCount),
                new SCommand("TASK:TEST:RESult:COUNt? <UnquoStr>", QueryTaskResultCount),
                new SCommand("TASK:TEST:CATalog? <Numeric>,<Numeric>", QueryTaskHeader),
                new SCommand("TASK:TEST:RESult:CATalog? <UnquoStr>,<Numeric>,<Numeric>", QueryTaskResultHeader),
                new SCommand("TASK:TEST:INFo? <UnquoStr>|<QuoteStr>", QueryTaskInfo),
                new SCommand("TASK:TEST:RESult:CLEAr <UnquoStr>", ClearTaskResults),
                new SCommand("TASK:TEST:SEARch:COUNt? <QuoteStr>", QueryTaskSearchCount),
                new SCommand("TASK:TEST:SEARch:CATalog? <QuoteStr>,<Numeric>,<Numeric>", QueryTaskSearchHeader),
                new SCommand("TASK:RESult:COUNt?", QueryResultCount),
                new SCommand("TASK:RESult:CATalog? <Numeric>,<Numeric>", QueryResultHeader),
                new SCommand("TASK:RESult:INFo? <UnquoStr>|<QuoteStr>", QueryResultInfo),
                new SCommand("TASK:RESult:SEARch:COUNt? <QuoteStr>", QueryResultSearchCount),
                new SCommand("TASK:RESult:SEARch:CATalog? <QuoteStr>,<Numeric>,<Numeric>", QueryResultSearchHeader),
                new SCommand("TASK:DELete TASK|RESult|INSTrument,<UnquoStr>|<QuoteStr>", ExecuteDelete),
                new SCommand("TASK:ADD:TEST <UnquoStr>", AddTask),
                new SCommand("TASK:ADD:INSTrument <UnquoStr>,<UnquoStr>", AddInstrument),
                new SCommand("TASK:ADD:RESult <UnquoStr>", AddResult),

                new SCommand("HART:SEARCH Start|Stop|Zero[,<Numeric>][,<Numeric>]", SetHartToSearch),
                new SCommand("HART:DEVICES?", QueryHartDevices),
                new SCommand("HART:CONnect <Numeric>", SetHartToConnectDevice),
                new SCommand("HART:ONLDEVice:INFO? [<UnquoStr>]", QueryHartDeviceInfo),
                new SCommand("HART:ONLDEVice:SENSor? [<UnquoStr>]", QueryHartDeviceSensorInfo),
                new SCommand("HART:ONLDEVice:OUTput? [<UnquoStr>]", QueryHartDeviceOutputInfo),
                new SCommand("HART:ONLDEVice:PARameter? <QuoteStr>", QueryHartDeviceParameters),
                new SCommand("HART:ONLDEVice:PARameter <QuoteStr>,<QuoteStr>|<Numeric>", SetHartDeviceParameters),
                new SCommand("HART:ONLDEVice:CONNected?", QueryHartDeviceConnected),
                new SCommand("HART:ONLDEVice:PROCess?", QueryHartDeviceProcessVariable),
                new SCommand("HART:ONLDEVice:PROCess PV|AO|%|SV|TV|FV|LoopCurrent", SetHartDeviceProcessVariable),
                new SCommand("HART:ONLDEVice:PROCess:VALue? [PV|AO|%|SV|TV|FV|LoopCurrent]",
                    QueryHartDeviceProcessValue),

                new SCommand("APPLication:DATas:COUNt? POWer|STEP|SWITch|SNAPshot|CONTrolcurve",
                    GetApplicationDataCount),
                new SCommand("APPLication:DATas:DATa? POWer|STEP|SWITch|SNAPshot|CONTrolcurve,<Numeric>",
                    GetApplicationData),
                new SCommand("APPLication:DATas:DELete POWer|STEP|SWITch|SNAPshot|CONTrolcurve,<UnquoStr>",
                    DeleteApplicationData),
                new SCommand("APPLication:DATas:DIAGnosis:RESult:LENGth? <QuoteStr>",
                    GetDiagnosisDataResultsLength),
                new SCommand(
                    "APPLication:DATas:DIAGnosis:RESult:DATa? <QuoteStr>,<Numeric>,<Numeric>",
                    GetDiagnosisDataResult),

                new SCommand("SENSor:COUNt? RTD|SPRT|CVD|NTC|NTC_SH2|SMART|UUT|<Numeric>", GetSensorsCount),
                new SCommand("SENSor:CATalog? UUT|SPRT|RTD|CVD|NTC|NTC_SH2|SMART|<Numeric>,<Numeric>,<Numeric>",
                    GetSensorsHeader),
                new SCommand(
                    "SENSor:INFormations? <UnquoStr>|<QuoteStr>", GetSensorInfo),
                new SCommand("SENSor:SETSensorinfo:ADD RTD|SPRT|CVD|NTC|NTC_SH2|<Numeric>,<QuoteStr>", AddSensorInfo),
                new SCommand("SENSor:SETSensorinfo:UPDate RTD|SPRT|CVD|NTC|NTC_SH2|<Numeric>,<QuoteStr>",
                    UpdateSensorInfo),
                new SCommand("SENSor:Delete <QuoteStr>", DeleteSensor),
                new SCommand("SENSor:SEARch? <QuoteStr>", SearchSensors),
                new SCommand("SENSor:REF:AVAilable?", GetExtRefAvailable),
                new SCommand("SENSor:REF[:SENSorinfo]?", GetRefInfo),
                new SCommand("SENSor:REF[:SENSorinfo]:ORDinary <UnquoStr>,<QuoteStr>", SetRefOrdinarySensor),
                new SCommand("SENSor:REF[:SENSorinfo]:SMARt <UnquoStr>,<QuoteStr>", SetRefSmartSensor),
                new SCommand("SENSor:REF:SMARt:DATA?", GetExtRefInfoByteArray),
                new SCommand("SENSor:REF:SMARt:DATA <QuoteStr>", SetExtRefInfoByteArray),


                new SCommand("DISPlay:BRIGhtness Percentage|Value,<Numeric>", SetDisplayBrightness),
                new SCommand("DISPlay:BRIGhtness? Percentage|Value", QueryDisplayBrightness),
                new SCommand("DISPlay:LANGuage <UnquoStr>[,<Boolean>]", SetLanguage),
                new SCommand("DISPlay:LANGuage?", QueryLanguage),
                new SCommand("DISPlay:MESSagebox <QuoteStr>", DisplayMessagebox),
                new SCommand("DISPlay:DECimals:CONTrol?", GetDisplayControllerDecimal),
                new SCommand("DISPlay:DECimals:CONTrol 0|1|2|3", SetDisplayControllerDecimal),
                new SCommand("DISPlay:DECimals:REF?", GetDisplayRefDecimals),
                new SCommand("DISPlay:DECimals:REF 0|1|2|3", SetDisplayRefDecimals),
                new SCommand("DISPlay:DECimals:CHTemp?", GetCHTempDecimals),
                new SCommand("DISPlay:DECimals:CHTemp 0|1|2|3", SetCHTempDecimals),
                new SCommand("DISPlay:DECimals:ELECtric?", GetCHElectricItemsDecimals),
                new SCommand("DISPlay:DECimals:ELECtric 0|1|2|3|4", SetCHElectricItemsDecimals),
                new SCommand("DISPlay:HOME?", QueryDisplayBackToHome),
                new SCommand("DISPlay:HOME", SetDisplayBackToHome),
                new SCommand("DISPlay:THEMe?", GetSystemThemeName),
                new SCommand("DISPlay:THEMe:ALLNames?", GetSystemThemesAllName),
                new SCommand("DISPlay:THEMe <UnquoStr>[,<Boolean>]", SetSystemTheme),
                new SCommand("DISPlay:ACLOud:CAPTcha 0|1,<UnquoStr>,<Numeric>", DisplayCaptcha),


                new SCommand("MMEMory:FREE[:ALL]?", QueryMMemoryFreeSize),
                new SCommand("MMEMory:DISK:FREE? <QuoteStr>", QueryDiskFreeSize),
                new SCommand("MMEMory:CATalog? [<QuoteStr>]", QueryMMemoryCatalog),
                new SCommand("MMEMory:EXISt:FILE? <QuoteStr>", QueryFileIsExist),
                new SCommand("MMEMory:EXISt:DIREctory? <QuoteStr>", QueryDirectoryIsExist),
                new SCommand("MMEMory:DATA <QuoteStr>,<UnquoStr>,APPend|TRUNcate", WriteFile),
                new SCommand("MMEMory:DATA? <QuoteStr>", ReadFile),

                new SCommand("MMEMory:UNPAck <QuoteStr>,<QuoteStr>[,<QuoteStr>]", UnpackFile),
                new SCommand("MMEMory:DELete <QuoteStr>", DeleteFile),
                new SCommand("MMEMory:DELete:DIRectory <QuoteStr>[,<Boolean>]", DeleteDirectory),
                new SCommand("MMEMory:VALue <QuoteStr>,<QuoteStr>", WriteToConfigFile),
                new SCommand("MMEMory:VALue? <QuoteStr>,<QuoteStr>", ReadFromConfigFile),
                new SCommand("MMEMory:FILE <QuoteStr>,<UnquoStr>,<Numeric>", WriteFileWiCheck),
                new SCommand("MMEMory:CHECk? <QuoteStr>,MD5|CRC16", QueryFileMD5),
                new SCommand("MMEMory:USBDirectory?", QueryUsbDirectory),



                new SCommand("DIAGnostic:VirtualDiagnosis 0|1", SetVirtualDiagnosisState),
                new SCommand("DIAGnostic:VirtualDiagnosisItemError 0|1,<QuoteStr>", SetVirtualDiagnosisItems),
                new SCommand("DIAGnostic:IDN?", GetSerialNumber),
                new SCommand("DIAGnostic:IDN <UnquoStr>", SetSerialNumber),
                new SCommand("DIAGnostic:MODel?", GetModel),
                new SCommand("DIAGnostic:MODel <UnquoStr>", SetModel),
                new SCommand("DIAGnostic:TAG?", GetTag),
                new SCommand("DIAGnostic:TAG <UnquoStr>", SetTag),
                new SCommand("DIAGnostic:NAMe?", GetName),
                new SCommand("DIAGnostic:NAMe <UnquoStr>", SetName),
                new SCommand("DIAGnostic:GUID?", GetGuid),
                new SCommand("DIAGnostic:GUID <UnquoStr>", SetGuid),
                new SCommand("DIAGnostic:HOST? <UnquoStr>", QueryHostFieldValue),
                new SCommand("DIAGnostic:HOST <UnquoStr>,<UnquoStr>", SetHostFieldValue),
                new SCommand("DIAGnostic:RANGe?", GetRange),
                new SCommand("DIAGnostic:RANGe <Numeric>,<Numeric>,<Numeric>|<QuoteStr>", SetRange),
                new SCommand("DIAGnostic:CONTroller:RANGe:TRANsfer?", GetControllerRangeTransfer),
                new SCommand("DIAGnostic:CONTroller:RANGe:TRANsfer <Numeric>,<Numeric>,<Numeric>",
                    SetControllerRangeTransfer),
                new SCommand("DIAGnostic:PROFile? <QuoteStr>,<UnquoStr>,<UnquoStr>", QueryProfileFieldValue),
                new SCommand("DIAGnostic:PROFile <QuoteStr>,<UnquoStr>,<UnquoStr>,<QuoteStr>", SetProfileFieldValue),
                new SCommand("DIAGnostic:VERSion[:PRODuct]? [ALL|<QuoteStr>]", QureyAppVersion),
                new SCommand("DIAGnostic:FEATures:ENABle? [0|1|2|3|4|5|ALL|HART|TASK|Electric|WLAN|BLE]", QueryFunctionEnable),
                new SCommand("DIAGnostic:FEATures:ENABle [0|1|2|3|4|5|ALL|HART|TASK|Electric|WLAN|BLE,]<Boolean>", SetFunctionEnable),
                new SCommand("DIAGnostic:SYSTem:UPDAte <QuoteStr>[,<UnquoStr>]", GotoUpdate),
                new SCommand("DIAGnostic:SYSTem:UPDAte?", GetToolingUpdateStatus),
                new SCommand("DIAGnostic:SYSTem:VPID?", GetSystemVidPid),
                new SCommand("DIAGnostic:SYSTem:VPID MICRosoft|TelveRia", SetSystemVidPid),
                new SCommand("DIAGnostic:SYSTem:RESTore Manufactor|User,<UnquoStr>[,0|1]", RestoreSystem),
                new SCommand("DIAGnostic:SYSTem:INFOs:VOLTages?", GetSystemVoltages),
                new SCommand("DIAGnostic:SYSTem:INFOs:SCREen?", GetScreenPixels),

                new SCommand("DIAGnostic:LOGO?", GetExistLogoImagesName),
                new SCommand("DIAGnostic:LOGO <UnquoStr>", SetLogo),
                new SCommand("DIAGnostic:LOGO:DELete <UnquoStr>", DeleteLogo),
                new SCommand("DIAGnostic:BLOGo <QuoteStr>", SetBootLogo),
                new SCommand("DIAGnostic:LANGuage <UnquoStr>[,<Boolean>]", SetLanguage),
                new SCommand("DIAGnostic:LANGuage?", QueryLanguage),
                new SCommand("DIAGnostic:LANGuage:CONFig <QuoteStr>", SetLanguageStr),
                new SCommand("DIAGnostic:LANGuage:CONFig?", QueryLanguageStr),
                new SCommand("DIAGnostic:SYSTem:REBoot", SystemReboot),
                new SCommand("DIAGnostic:DIAGnosis 0|1", DiagnosisEnable),
                new SCommand("DIAGnostic:CalDueDate?", GetCalDueDate),
                new SCommand("DIAGnostic:StatisticalTime?", GetStatisticsTime),
                new SCommand("DIAGnostic:CalDueDate <Boolean>[,<Numeric>,<Numeric>,<Numeric>]", SetCalDueDate),
                new SCommand("DIAGnostic:SYSTem:LNKRun <QuoteStr>", RestStartupProgram),


                new SCommand("SENSe:CONTrol:STATus:SEMiAuto <Numeric>,<Numeric>,<Numeric>",
                    SetSemiAutoStatus),
                new SCommand("SENSe:CONTrol:STATus:MANual <Numeric>,<Numeric>,<Numeric>,<Numeric>", SetManualStatus),


                new SCommand("MEASure:PV?", MeasurePV),
                new SCommand("MEASure:SV?", MeasureSV),

                new SCommand("SENSe:ELECtricity:TEST <Numeric>", SetTestMode),
                new SCommand("SENSe:CONTrol:SEMiauto#(0,1)", SetControllerSemiAutoVisible),
                new SCommand("DIAGnostic:CONTroller:RUNinfo? <Numeric>", GetControllerRunInfo),
                new SCommand("DIAGnostic:CONTroller:POWer <Boolean>", SetControllerPowerEnable),
                new SCommand("DIAGnostic:CONTroller:FRAM? B64|HEX,<Numeric>,<Numeric>", GetFeRAMData),
                new SCommand("DIAGnostic:CONTroller:FRAM B64|HEX,<Numeric>,<QuoteStr>", SetFeRamData),
                new SCommand("DIAGnostic:CONTroller:IDN?", GetControllerSN),
                new SCommand("DIAGnostic:CONTroller:IDN <QuoteStr>", SetControllerSN),
                new SCommand("DIAGnostic:CONTroller:TAG?", GetControllerTag),
                new SCommand("DIAGnostic:CONTroller:TAG <QuoteStr>", SetControllerTag),
                new SCommand("DIAGnostic:CONTroller:ROOMtemp?", GetRoomTemp),
                new SCommand("DIAGnostic:CONTroller:COMParisonres? <UnquoStr>", GetComparisonRTD),
                new SCommand("DIAGnostic:CONTroller:COMParisonres <UnquoStr>,<Numeric>", SetComparisonRTD),
                new SCommand("DIAGnostic:CONTroller:SOFTcutdown <Boolean>", SetSoftCutDownEnable),

                new SCommand("DIAGnostic:CONTroller:TEMP:STARt P1|P2", SetTempFieldCalPhaseStart),
                new SCommand("DIAGnostic:CONTroller:TEMP:QUERy?", QueryTempFieldStageInfo),
                new SCommand("DIAGnostic:CONTroller:TEMP:QDIFfdata?", QueryTempFieldPh1CaledData),
                new SCommand("DIAGnostic:CONTroller:TEMP:CALData?", GetCurrentTempFieldCalData),
                new SCommand("DIAGnostic:CONTroller:TEMP:CALSave", SaveTempFieldCalData),
                new SCommand("DIAGnostic:CONTroller:TEMP:SDATa?", GetTempFieldShowData),
                new SCommand("DIAGnostic:CONTroller:TEMP:RSETfacsetpoints <QuoteStr>,<QuoteStr>",
                    ResetTempFieldFacCalSetpoints),

                new SCommand("DIAGnostic:CONTroller:LOADer?", CheckControllerLoader),
                new SCommand("DIAGnostic:CONTroller:TOPext?", GetTopExtControlEnable),
                new SCommand("DIAGnostic:CONTroller:TOPext <Boolean>", SetTopExtControlEnable),
                new SCommand("DIAGnostic:ELECtricity:POWer <Boolean>", SetElectricityPowerEnable),
                new SCommand("DIAGnostic:ELECtricity:DEVicetype?", GetElectricityDeviceType),
                new SCommand("DIAGnostic:ELECtricity:IDN?", GetElectricitySN),
                new SCommand("DIAGnostic:ELECtricity:IDN <QuoteStr>", SetElectricitySN),
                new SCommand("DIAGnostic:ELECtricity:TAG?", GetElectricityTag),
                new SCommand("DIAGnostic:ELECtricity:TAG <QuoteStr>", SetElectricityTag),
                new SCommand("DIAGnostic:ELECtricity:CRINfo?", GetElectricityCopyRightInfo),
                new SCommand("DIAGnostic:ELECtricity:CRINfo <QuoteStr>",
                    SetElectricityCopyRightInfo),
                new SCommand("DIAGnostic:ELECtricity:MFRDate?", GetManufactureDate),
                new SCommand("DIAGnostic:ELECtricity:MFRDate <UnquoStr>", SetManufactureDate),
                new SCommand("DIAGnostic:ELECtricity:LFRDate?", GetProductionDate),
                new SCommand("DIAGnostic:ELECtricity:LFRDate <UnquoStr>", SetProductionDate),
                new SCommand("DIAGnostic:ELECtricity:POWerstatus?", GetElectricPowerStatus),

                new SCommand("DIAGnostic:ElECtricity:CLS:STACtions#(1,2)", ClearElectricitySTActions),

                new SCommand("DIAGnostic:ELECtricity:IDIagnosis <Numeric>", SetElectricItemDiagnosis),
                new SCommand("DIAGnostic:ELECtricity:LOADer?", CheckElectricityLoader),
                new SCommand("DIAGnostic:MEMory?", GetSystemMemory),
                new SCommand("DIAGnostic:CPU?", QueryCpuPercent),
                new SCommand("DIAGnostic:WRITe? <Numeric>", WriteOutBuffers),
                new SCommand("DIAGnostic:WRITe:CLEar", OutBufferClear),
                new SCommand("DIAGnostic:FORWardform 0|1[,<QuoteStr>]", ShowForwardForm),
                new SCommand("DIAGnostic:FORWardform?", QueryForwardForm),
                new SCommand("DIAGnostic:FORWardform:VALue <Numeric>,<UnquoStr>", SetForwardFormValue),
                new SCommand("DIAGnostic:LOCKforward 0|1", LockForwardForm),
                new SCommand("DIAGnostic:EXCeption:SET <Numeric>,<Boolean>", SetExceptionTestEnable),
                new SCommand("DIAGnostic:CONTroller:COMMand <QuoteStr>", SendControllerCommand),
                new SCommand("DIAGnostic:ElECtricity:COMMand <QuoteStr>", SendElectricityCommand),
                new SCommand("DIAGnostic:SCREen:CHECker <Numeric>[,<Numeric>]", ScreenAndAudioCheckCommand),
                new SCommand("DIAGnostic:AUTHoriaztion:ENABle <Boolean>",
                    SetDiagnosticAuthoriaztionEnableState),
                new SCommand("DIAGnostic:AUTHoriaztion:ENABle?", GetDiagnosticAuthoriaztionEnableState),
                new SCommand("DIAGnostic:AUTHoriaztion:WRITe <UnquoStr>,<Numeric>,<QuoteStr>",
                    SetDiagnosticAuthoriaztion),
                new SCommand("DIAGnostic:AUTHoriaztion:READ? <UnquoStr>,<Numeric>", GetDiagnosticAuthoriaztion),
                new SCommand("DIAGnostic:AUTHoriaztion:RESet <UnquoStr>,<Numeric>", ResetDiagnosticAuthoriaztion),

                new SCommand("DATA:LIVe?", GetLiveData),
                new SCommand("DATA:LIVe:UPLoad <Boolean>[,<Numeric>]", SetUpLoadLiveData),
                new SCommand("DATA:DEViceinfo?", GetDeviceInfo),

                new SCommand("DIAGnostic:Electricity:RARB?", GetElectricityRARB),
                new SCommand("DIAGnostic:LiveDate:Run 0|1", SetLiveDataLogState)
            });
            // Assigned only after AddCommands returns. If building the table or registering it
            // throws, the flag stays false and the unit, status and hook setup below is skipped as
            // well.
            applicationCommandsInitialed = true;
            // Only voltage suffixes are added. Each UnitInfo gives the suffix, the base unit "v"
            // and the factor that converts one unit of that suffix into volts. For example, 250 mv
            // × 0.001 = 0.25 v, and 2 kv × 1000 = 2000 v. Mega uses "mav" with factor 1000000
            // because, under SCPI suffix rules, a plain "m" prefix means milli, and "mv" is
            // already taken by the 0.001 entry.
            ScpiListener.Entity.AddUnits(new[]
            {
                new UnitInfo(UnitType.Voltage, "nv", "v", 0.000000001),
                new UnitInfo(UnitType.Voltage, "uv", "v", 0.000001),
                new UnitInfo(UnitType.Voltage, "mv", "v", 0.001),
                new UnitInfo(UnitType.Voltage, "v", "v", 1),
                new UnitInfo(UnitType.Voltage, "kv", "v", 1000),
                new UnitInfo(UnitType.Voltage, "mav", "v", 1000000)
            });
            // Caps the listener's error queue at 50 entries. That queue is what the
            // SYSTem:ERRor[:NEXT]? header registered above, handled by QueryErrorMessage, belongs
            // to in the SCPI model.
            ScpiListener.Entity.MaxCountOfErrorQueue = 50;
            // The four flags are ORed into one mask and assigned, replacing any previous value
            // rather than adding to it. Under IEEE 488.2, only summary bits whose enable bit is
            // set here can contribute to a service request. Any status-byte bit not listed
            // therefore stays out of that summary.
            ScpiListener.Entity.StatusByteEnable = StatusByteEnableRegister.ErrorQueueReady |
                                                   StatusByteEnableRegister.QueueReady |
                                                   StatusByteEnableRegister.EventStatusReady |
                                                   StatusByteEnableRegister.OperationStatusReady;
            // The standard event status enable mask is assigned, not ORed, so exactly these four
            // event bits are enabled after this line. Event bits outside this set can still be
            // recorded but do not feed the event summary bit in the status byte enabled just
            // above.
            ScpiListener.Entity.StandardEventStatusEnable = StandardEventStatusEnableRegister.OPC4 |
                                                            StandardEventStatusEnableRegister.PRR2 |
                                                            StandardEventStatusEnableRegister.QUE |
                                                            StandardEventStatusEnableRegister.OPC;
            // Uses |= so the User bit is added on top of any event bits already set, instead of
            // clearing them. User is not among the enable flags set just above. Under the IEEE
            // 488.2 model, this bit is therefore held in the event register without passing into
            // the event summary.
            ScpiListener.Entity.StandardEventStatus |= StandardEventStatusRegister.User;
            // Enables the Voltage and Temperature conditions of the questionable data status
            // group. This assignment replaces any earlier mask, so other questionable conditions
            // are not summarised upward.
            ScpiListener.Entity.QuestionableDataStatusEnable = QuestionableDataStatusEnableRegister.Voltage |
                                                               QuestionableDataStatusEnableRegister.Temperature;
            // Only the CurrentControl condition is enabled in the operation status group. Because
            // the whole mask is assigned, any operation condition enabled earlier is dropped here.
            ScpiListener.Entity.OperationStatusEnable = OperationStatusEnableRegister.CurrentControl;

            // The listener's informational logging is routed to LogHelper.WriteInfo by
            // method-group conversion, so no wrapper delegate is written here.
            ScpiListener.Entity.LogInfo = LogHelper.WriteInfo;
            // Error logging goes to LogHelper.WriteError, kept separate from the informational
            // path so the two kinds of message reach different writers.
            ScpiListener.Entity.LogError = LogHelper.WriteError;

            // Unlike the table entries, this hook is given as a single delegate on the listener
            // rather than tied to one header. ProcessForwardTemperatureModuleCommand in this
            // partial class receives whatever the listener passes through ProcessCommandHandle.
            ScpiListener.Entity.ProcessCommandHandle = ProcessForwardTemperatureModuleCommand;
            // BeepAction is pointed at this class's BeepError method, which is the last hook the
            // setup connects.
            ScpiListener.Entity.BeepAction = BeepError;
        }


    }
}
