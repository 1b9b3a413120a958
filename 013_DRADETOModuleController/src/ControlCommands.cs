/*
 * Exposes a controller at one bus address as typed calls, each sending a numbered request through
 * the inherited Dispatcher and reporting success only when iCppiTelegram.IsStatusOk accepts the
 * reply. Arguments are packed into a byte block, mostly floats from IBitConverter with the
 * byte-order flag false. Getters preset their out values (NaN, empty strings or freshly built
 * objects) before sending, so callers always receive defined values on failure, then decode the
 * reply block at fixed offsets or through the data classes' Parse methods. Some calls also pass an
 * iCppiPolicy built from a number. SetControllerRangeLower builds on ReadFRAMSection and
 * WriteFRAMSection near the end of the class.
 */
using System;
using System.Collections.Generic;
using System.Text;
using SelreFen.Comm.Core;
using SelreFen.Comm.Dispatcher;
using SelreFen.Conversion;
using SelreFen.Protocols.Cppi;
using DRADETO.Core;
using DRADETO.Core.Module;
using SelreFen.Application.Core;

namespace DRADETO.Module.Controller
{
	/// <summary>
	/// Relies on CppiCommands for Address and Dispatcher. Every public method makes one
	/// request/reply exchange, except SetControllerRangeLower, which makes a read and then possibly
	/// a write.
	/// </summary>
	public class ControlCommands: CppiCommands
	{
		static byte SwitchTestState = (byte)0;

		/// <summary>
		/// Only forwards the client and address to the base class; no extra setup is done here.
		/// </summary>
		public ControlCommands(SelreFen.Comm.Core.iSerialCommClient serialCommClient, byte address) : base(serialCommClient, address)
		{

		}

		#region 控制参数相关的指令
		/// <summary>
		/// 设置控制器的参数(有些控制器的设置命令是500指令，有些是501指令)
		/// </summary>
		/// <param name="ctrlParams">参数使用 ControlParams.GetBytes() 来生成</param>
		/// <returns></returns>
		public bool SetControlParams(ControlParams ctrlParams)
		{
			ControlStatus ctrlStatus = ControlStatus.Measure;
			// Command 500 carries ctrlParams.ToTelegram as its block. On an OK reply, the first
			// reply byte is read as a ControlStatus, but the returned bool depends only on the
			// status check.
			iCppiTelegram telegram = base.Dispatcher.Execute(
				new iCppiTelegram(base.Address, (ushort)500, ctrlParams.ToTelegram)
			) as iCppiTelegram;
			if (iCppiTelegram.IsStatusOk(telegram))
				{ //a2 6a 00 00 00 01 f4 00 d6 93 9d
				ctrlStatus = (ControlStatus)telegram.Block[0]; 
				return true;
			}
			else return false;
		}

		public bool SetControlParams_UH(ControlParams ctrlParams)
		{
			ControlStatus ctrlStatus = ControlStatus.Measure;
			// Same sequence as SetControlParams, but sent as command 600.
			iCppiTelegram telegram = base.Dispatcher.Execute(
				new iCppiTelegram(base.Address, (ushort)600, ctrlParams.ToTelegram)
			) as iCppiTelegram;
			if (iCppiTelegram.IsStatusOk(telegram))
			{
				ctrlStatus = (ControlStatus)telegram.Block[0];
				return true;
			}
			else return false;
		}

		/// <summary>
		/// 读取控制器的参数(有些控制器的设置命令是500指令，有些是501指令)
		/// </summary>
		/// <param name="ctrlParmas"></param>
		/// <returns></returns>
		public bool GetControlParams(out ControlParams ctrlParmas)
		{
			// Preset to a Measure-status object so the out parameter is never null, even when the
			// exchange fails.
			ctrlParmas = new ControlParams(ControlStatus.Measure);
			iCppiTelegram telegram = base.Dispatcher.Execute(
				new iCppiTelegram(base.Address, (ushort)501)
			) as iCppiTelegram;
			if (iCppiTelegram.IsStatusOk(telegram))
			{
				// Two-stage parse. The generic Parse first reveals Status, then the same block is
				// parsed again by the matching subclass. Control and SemiAutoControl go to
				// AutoControlParams, and Manual goes to ManualControlParams. Any other status
				// keeps the generic object, e.g. a Measure reply stays a plain ControlParams.
				ctrlParmas = ControlParams.Parse(telegram.Block);
				if (ctrlParmas.Status == ControlStatus.Control || ctrlParmas.Status == ControlStatus.SemiAutoControl)
				{
					ctrlParmas = AutoControlParams.Parse(telegram.Block);
				}
				else if (ctrlParmas.Status == ControlStatus.Manual)
				{
					ctrlParmas = ManualControlParams.Parse(telegram.Block);
				}
				return true;
			}
			else return false;
		}

		public bool GetControlParams_UH(out ControlParams ctrlParmas)
		{
			// Same as GetControlParams, but the request is command 601; the reply is decoded by
			// the same two-stage parse.
			ctrlParmas = new ControlParams(ControlStatus.Measure);
			iCppiTelegram telegram = base.Dispatcher.Execute(
				new iCppiTelegram(base.Address, (ushort)601)
			) as iCppiTelegram;
			if (iCppiTelegram.IsStatusOk(telegram))
			{
				ctrlParmas = ControlParams.Parse(telegram.Block);
				if (ctrlParmas.Status == ControlStatus.Control || ctrlParmas.Status == ControlStatus.SemiAutoControl)
				{
					ctrlParmas = AutoControlParams.Parse(telegram.Block);
				}
				else if (ctrlParmas.Status == ControlStatus.Manual)
				{
					ctrlParmas = ManualControlParams.Parse(telegram.Block);
				}
				return true;
			}
			else return false;
		}
		#endregion

		#region 用用户自行设置的量程
		/// <summary>
		/// 得到控制器的温度量程
		/// </summary>
		/// <param name="lowLimitTemp"></param>
		/// <param name="highLimitTemp"></param>
		/// <returns></returns>
		public bool GetControllerRange(out float lowLimitTemp, out float highLimitTemp)
		{
			// NaN marks "not read", so a failed exchange can't be mistaken for a real limit of 0.
			lowLimitTemp = float.NaN;
			highLimitTemp = float.NaN;
			iCppiTelegram telegram = base.Dispatcher.Execute(
				new iCppiTelegram(base.Address, (ushort)502)
			) as iCppiTelegram;
			if (iCppiTelegram.IsStatusOk(telegram))
			{
				// The reply block holds two 4-byte floats: bytes 0–3 are the low limit and bytes
				// 4–7 the high limit, both decoded with the false byte-order flag.
				lowLimitTemp = IBitConverter.ToSingle(telegram.Block, 0, false);
				highLimitTemp = IBitConverter.ToSingle(telegram.Block, 4, false);
				return true;
			}
			else return false;
		}

		/// <summary>
		/// 设置控制器的下量程，这个量程的有效性需要依赖设置前的监控确认
		/// </summary>
		/// <returns></returns>
		public bool SetControllerRangeLower(float lrv)
		{
			// FRAM byte addresses: the 4 bytes (one float) at 1796 are checked, and the new value
			// is written to 1792.
			uint address = 1796;
			uint addressBuffer = 1792;
			ushort length = 4;
			byte[] bytes;
			// The guard must pass before anything is written. If the read fails, or its float does
			// not truncate to 155, nothing is written and false is returned.
			if (this.ReadFRAMSection(address, length, out bytes))
			{
				//判断是否为155.0
				var buffer = IBitConverter.ToSingle(bytes, 0, true);
				// The float is decoded with the byte-order flag true, unlike most commands here,
				// and is cast to int, which truncates. For example, 155.7 becomes 155 and passes,
				// while 154.99 becomes 154 and fails.
				if ((int)buffer == 155)
				{
					// lrv is encoded as 4 bytes with flag true, matching how the check value was
					// decoded; the result is whatever WriteFRAMSection reports.
					return this.WriteFRAMSection(addressBuffer, IBitConverter.GetBytes(lrv, true));
				}
			}

			// Reached when the FRAM read failed or the read value did not pass the check.
			return false;

		}
		#endregion

		#region 套筒的相关指令
		/// <summary>
		/// 读取套筒的温度和温度差
		/// </summary>
		/// <param name="live"></param>
		/// <returns></returns>
		public bool GetLiveData(byte liveDataType, float exTemp, float exDiffTemp, out LiveData live)
		{
			// The request block is 1 type byte followed by two floats, 9 bytes in total.
			live = new LiveData();
			List<byte> buffersByte = new List<byte>();
			buffersByte.Add(liveDataType);
			buffersByte.AddRange(IBitConverter.GetBytes((float)exTemp, false));
			buffersByte.AddRange(IBitConverter.GetBytes((float)exDiffTemp, false));

			// Command 503 is sent together with an iCppiPolicy built from 500.
			iCppiTelegram telegram = base.Dispatcher.Execute(
				new iCppiTelegram(base.Address, (ushort)503, buffersByte.ToArray()),
				new iCppiPolicy(500)
			) as iCppiTelegram;
			if (iCppiTelegram.IsStatusOk(telegram))
			{
				// The requested liveDataType is passed to TryParse, so the expected reply layout
				// follows what was asked for. An OK status with an unparsable block still returns
				// false.
				if (LiveData.TryParse(telegram.Block, out live, liveDataType, true))
				{
					return true;
				}
			}		

			return false;
		}

		/// <summary>
		/// 读取套筒的温度和温度差
		/// </summary>
		/// <param name="live"></param>
		/// <returns></returns>
		public bool GetLiveData(byte liveDataType, float exTemp, float exDiffTempOne, float exDiffTempTwo, out LiveData live)
		{
			// Overload with two difference temperatures: the block grows to 13 bytes (type byte
			// plus three floats).
			live = new LiveData();
			List<byte> buffersByte = new List<byte>();
			buffersByte.Add(liveDataType);
			buffersByte.AddRange(IBitConverter.GetBytes((float)exTemp, false));
			buffersByte.AddRange(IBitConverter.GetBytes((float)exDiffTempOne, false));
			buffersByte.AddRange(IBitConverter.GetBytes((float)exDiffTempTwo, false));

			// Sent as command 603 instead of 503; its reply is read by TryParse_UH.
			iCppiTelegram telegram = base.Dispatcher.Execute(
				new iCppiTelegram(base.Address, (ushort)603, buffersByte.ToArray()),
				new iCppiPolicy(500)
			) as iCppiTelegram;
			if (iCppiTelegram.IsStatusOk(telegram))
			{
				if (LiveData.TryParse_UH(telegram.Block, out live, liveDataType, true))
				{
					return true;
				}
			}

			return false;
		}
		#endregion

		#region 比较法套筒
		/// <summary>
		/// 设置比较法套筒的参数
		/// </summary>
		/// <param name="value"></param>
		/// <returns></returns>
		public bool SetComparisonRTDData(float value)
		{
			// Command 509 carries the single value as 4 bytes with the false byte-order flag; no
			// reply data is read.
			iCppiTelegram telegram = base.Dispatcher.Execute(
				new iCppiTelegram(base.Address, (ushort)509, IBitConverter.GetBytes(value, false)),
				new iCppiPolicy(500)
			) as iCppiTelegram;
			if (iCppiTelegram.IsStatusOk(telegram))
			{
				return true;
			}
			else return false;
		}


		/// <summary>
		/// 读取比较法套筒的参数
		/// </summary>
		/// <param name="value"></param>
		/// <returns></returns>
		public bool GetComparisonRTDData(out float value)
		{
			// NaN stays in place when the exchange fails.
			value = float.NaN;
			iCppiTelegram telegram = base.Dispatcher.Execute(
				new iCppiTelegram(base.Address, (ushort)510),
				new iCppiPolicy(500)
			) as iCppiTelegram;
			if (iCppiTelegram.IsStatusOk(telegram))
			{
				// Command 510 replies with one float at offset 0, using the same byte order as
				// SetComparisonRTDData writes.
				value = IBitConverter.ToSingle(telegram.Block, 0, false);
				return true;
			}
			else return false;
		}
		#endregion

		#region 控制器的转换量程
		/// <summary>
		/// 从控制器获取转换过量程量程[lrv],[urv]
		/// </summary>
		/// <param name="lrv"></param>
		/// <param name="urv"></param>
		/// <returns></returns>
		public bool GetControlRangeTransfer(out float lrv, out float urv)
		{
			// Both limits stay NaN unless command 517 succeeds.
			lrv = float.NaN;
			urv = float.NaN;
			iCppiTelegram telegram = base.Dispatcher.Execute(
				new iCppiTelegram(base.Address, (ushort)517)
			) as iCppiTelegram;
			if (iCppiTelegram.IsStatusOk(telegram))
			{
				// Offsets 0 and 4 follow the lrv-then-urv order that SetControlRangeTransfer
				// writes.
				lrv = IBitConverter.ToSingle(telegram.Block, 0, false);
				urv = IBitConverter.ToSingle(telegram.Block, 4, false);
				return true;
			}
			else return false;
		}

		/// <summary>
		/// 向控制器设置转换量程[lrv],[urv]
		/// </summary>
		/// <param name="lrv"></param>
		/// <param name="urv"></param>
		/// <returns></returns>
		public bool SetControlRangeTransfer(float lrv, float urv)
		{
			// Block is 8 bytes: lrv, then urv, each a float with the false byte-order flag; sent
			// as command 516.
			List<byte> buffersByte = new List<byte>();
			buffersByte.AddRange(IBitConverter.GetBytes(lrv, newBig: false));
			buffersByte.AddRange(IBitConverter.GetBytes(urv, newBig: false));

			iCppiTelegram telegram = base.Dispatcher.Execute(
				new iCppiTelegram(base.Address, (ushort)516, buffersByte.ToArray())				
			) as iCppiTelegram;
			if (iCppiTelegram.IsStatusOk(telegram))
			{
				return true;
			}
			else return false;
		}
		#endregion

		#region 电源设置
		/// <summary>
		/// 设置电源
		/// </summary>
		/// <param name="voltageMode">0: +8.0v OOK   1:  8.8v    2:  12v</param>
		/// <returns></returns>
		public bool SetPowerVoltage(byte voltageMode)
		{
			// The mode byte is sent as given, with no range check here; the call carries an
			// iCppiPolicy built from 1000.
			iCppiTelegram telegram = base.Dispatcher.Execute(
				new iCppiTelegram(base.Address, (ushort)519, new byte[] { voltageMode }),
				new iCppiPolicy(1000)
			) as iCppiTelegram;
			if (iCppiTelegram.IsStatusOk(telegram))
			{
				return true;
			}
			else return false;
		}
		#endregion

		#region 控制器的可选项
		/// <summary>
		///bit7: 允许控制风扇
		///bit6: 允许控制气泵
		///bit5: 允许更换舱体的模式，会导致控制器的设置状态改为实测模式
		/// </summary>
		/// <returns></returns>
		public bool SetControlOptional(bool windStateOpen, bool controlAirOpen, bool fastMode)
		{
			// Packs the three flags into bits 7, 6 and 5 of one byte; the low five bits are always
			// zero. For example, wind on, air off and fast on gives 0x80 | 0x20 = 0xA0.
			byte data = 0x00;
			data |= (byte)((windStateOpen) ? (1 << 7) : 0);
			data |= (byte)((controlAirOpen) ? (1 << 6) : 0);
			data |= (byte)((fastMode) ? (1 << 5) : 0);
			iCppiTelegram telegram = base.Dispatcher.Execute(
				new iCppiTelegram(base.Address, (ushort)522, new byte[] { data })
			) as iCppiTelegram;
			if (iCppiTelegram.IsStatusOk(telegram))
			{
				return true;
			}
			else return false;			
		}

		/// <param name="fastModeOpen">风速为真切控制器为厂家维护模式</param>
		/// <returns></returns>
		public bool GetControlOptional(out bool windStateOpen, out bool controlAirOpen, out bool fastModeOpen)
		{
			windStateOpen = false;
			controlAirOpen = false;
			fastModeOpen = false;
			// Command 523 reads back the byte that SetControlOptional sends with command 522.
			iCppiTelegram telegram = base.Dispatcher.Execute(
				new iCppiTelegram(base.Address, (ushort)523)
			) as iCppiTelegram;
			if (iCppiTelegram.IsStatusOk(telegram))
			{
				// Indexing an empty reply block throws, and the exception is caught so the method
				// returns false instead.
				try
				{
					var buffer = telegram.Block[0]; //控制气泵控制风扇
					// Mirror of SetControlOptional's packing: 0xA0 decodes to wind true, air
					// false, fast true.
					windStateOpen = (((buffer >> 7) & 0x01) == 1); //true为开，false为关
					controlAirOpen = (((buffer >> 6) & 0x01) == 1);
					fastModeOpen = (((buffer >> 5) & 0x01) == 1);
					return true;
				}
				catch
				{
					return false;
				}				
			}
			return false;
		}
		#endregion

		#region 故障设置
		/// <summary>
		/// 设置控制器仓体电源故障
		/// </summary>
		/// <returns></returns>
		public bool Diag_SetPowerSupply(bool is12vOpened, bool is8_8vOpened, bool is8vOpened)
		{
			// Three bytes, each 1 for true and 0 for false, in the order 12 V, 8.8 V, 8 V, sent as
			// command 601.
			iCppiTelegram telegram = base.Dispatcher.Execute(
				new iCppiTelegram(base.Address, (ushort)601, new byte[] { (byte)((is12vOpened) ? 0x01 : 0x00), (byte)((is8_8vOpened) ? 0x01 : 0x00), (byte)((is8vOpened) ? 0x01 : 0x00) })				
			) as iCppiTelegram;
			if (iCppiTelegram.IsStatusOk(telegram))
			{
				return true;
			}
			else return false;
		}
		#endregion

		#region 控制器与PT100连接相关
		/// <summary>
		/// 读取控制器的连接块数据
		/// </summary>
		/// <param name="controllerInfo">已将错误码置好</param>
		/// <returns></returns>
		public bool GetPtSensorInfo(ref InnerPtSensorInfo controllerInfo)
		{
			// The ref argument is replaced at once, so whatever instance the caller passed in is
			// discarded, even on failure.
			controllerInfo = new InnerPtSensorInfo();
			iCppiTelegram telegram = base.Dispatcher.Execute(
				new iCppiTelegram(base.Address, (ushort)506)
			) as iCppiTelegram;
			if (iCppiTelegram.IsStatusOk(telegram))
			{
				// Exceptions from InnerPtSensorInfo.Parse are swallowed; the caller then gets
				// false and the fresh empty object.
				try
				{
					controllerInfo = InnerPtSensorInfo.Parse(telegram.Block);
					return true;
				}
				catch { }
			}
			return false;
		}

		public bool SetPtSensorInfo(InnerPtSensorInfo controllerInfo)
		{
			// Command 505 carries controllerInfo.GetBytes() unchanged as the request block.
			iCppiTelegram telegram = base.Dispatcher.Execute(
				new iCppiTelegram(base.Address, (ushort)505, controllerInfo.GetBytes() )
			) as iCppiTelegram;
			if (iCppiTelegram.IsStatusOk(telegram))
			{
				return true;
			}
			else return false;
		}

		public bool GetPtSensorSN(ref string SN)
		{
			// Cleared first, so a failed read leaves an empty string rather than the caller's
			// previous value.
			SN = string.Empty;
			iCppiTelegram telegram = base.Dispatcher.Execute(
				new iCppiTelegram(base.Address, (ushort)508)
			) as iCppiTelegram;

			if (iCppiTelegram.IsStatusOk(telegram))
			{
				// The whole block is decoded as ASCII. Trim removes NUL, CR and LF only at the
				// ends, so "AB12\0\0" becomes "AB12" while embedded characters remain.
				var sn = System.Text.Encoding.ASCII.GetString(telegram.Block, 0, telegram.Block.Length);
				SN = sn.Trim(new char[] { '\0', '\r', '\n' });
				return true;
			}
			else return false;
		}

		public bool SetPtSensorSN(string SN)
		{
			// Encoding.ASCII turns characters outside ASCII into '?', and a null SN makes GetBytes
			// throw before anything is sent.
			iCppiTelegram telegram = base.Dispatcher.Execute(
				new iCppiTelegram(base.Address, (ushort)507, System.Text.Encoding.ASCII.GetBytes(SN))
			) as iCppiTelegram;
			if (iCppiTelegram.IsStatusOk(telegram))
			{
				return true;
			}
			else return false;
		}
		#endregion

		#region 控制器的校准系数

		#region	
		/// <summary>
		/// 恢复控制器的校准信息（所谓恢复，就是写入0而已）
		/// </summary>
		/// <param name="calItem"></param>
		/// <returns></returns>
		public bool RestoreControllerCalibrationInfo(ControllerCalibrationItem calItem)
		{
			// The calibration item enum is sent as a single byte with command 550.
			iCppiTelegram telegram = base.Dispatcher.Execute(
				new iCppiTelegram(base.Address, (ushort)550, new byte[]{ (byte)calItem })
			) as iCppiTelegram;
			if (iCppiTelegram.IsStatusOk(telegram))
			{
				return true;
			}
			else return false;
		}

		/// <summary>
		/// 获得自校准的参数(GetSelfCalibrationFinally)
		/// </summary>
		/// <param name="corrInfo"></param>
		/// <param name="role"></param>
		/// <returns></returns>
		public bool GetSelfCalibrationFinally(out ControllerCalibrationData corrInfo, CalibrationRole role)
		{
			// The role picks the single request byte: 0x46 for CalibrationRole.Measure, 0x55 for
			// any other role. The same selection is used by the other role-based calibration
			// calls.
			corrInfo = new ControllerCalibrationData();
			iCppiTelegram telegram = base.Dispatcher.Execute(
				new iCppiTelegram(base.Address, (ushort)542, new byte[] {
					(byte)((CalibrationRole.Measure == role) ? 0x46 : 0x55)
				} )
			) as iCppiTelegram;
			if (iCppiTelegram.IsStatusOk(telegram))
			{
				corrInfo = ControllerCalibrationData.Parse(telegram.Block);
				return true;
			}
			else return false;
		}

		/// <summary>
		/// 设置自校准的参数(SetSelfCalibrationIncrement)
		/// </summary>
		/// <param name="corrInfo"></param>
		/// <returns></returns>
		public bool SetSelfCalibrationIncrement(ControllerCalibrationData corrInfo)
		{
			// The increment form always uses Type 0x55 and ignores role; Type is set before
			// Datagram is read for command 541.
			corrInfo.Type = 0x55;
			iCppiTelegram telegram = base.Dispatcher.Execute(
				new iCppiTelegram(base.Address, (ushort)541, corrInfo.Datagram)
			) as iCppiTelegram;
			if (iCppiTelegram.IsStatusOk(telegram))
			{
				return true;
			}
			else return false;
		}

		/// <summary>
		/// 设置自校准的参数(SetSelfCalibrationAbsolute)
		/// </summary>
		/// <param name="corrInfo"></param>
		/// <param name="role"></param>
		/// <returns></returns>
		public bool SetSelfCalibrationAbsolute(ControllerCalibrationData corrInfo, CalibrationRole role)
		{
			// The absolute form (command 540) sets Type from role with the same 0x46/0x55 choice
			// as the getter.
			corrInfo.Type = (byte)((CalibrationRole.Measure == role) ? 0x46 : 0x55);
			iCppiTelegram telegram = base.Dispatcher.Execute(
				new iCppiTelegram(base.Address, (ushort)540, corrInfo.Datagram)
			) as iCppiTelegram;
			if (iCppiTelegram.IsStatusOk(telegram))
			{
				return true;
			}
			else return false;
		}
		#endregion
				
		#region 温度场校准系数
		/// <summary>
		/// 得到温度场校准时的温度值（一般有5个点）
		/// </summary>
		/// <param name="verticalCalInfo"></param>
		/// <returns></returns>
		public bool GetAxialTempCorrection(out TemperatureFieldCalibrationData verticalCalInfo, CalibrationRole role)
		{
			verticalCalInfo = new TemperatureFieldCalibrationData();
			// Command 544 with the role byte; the reply block goes whole to
			// TemperatureFieldCalibrationData.Parse.
			iCppiTelegram telegram = base.Dispatcher.Execute(
				new iCppiTelegram(base.Address, (ushort)544, new byte[]{
					(byte)((CalibrationRole.Measure == role) ? 0x46 : 0x55)
				})
			) as iCppiTelegram;
			if (iCppiTelegram.IsStatusOk(telegram))
			{
				verticalCalInfo = TemperatureFieldCalibrationData.Parse(telegram.Block);
				return true;
			}
			else return false;
		}

		public bool GetAxialTempCorrection_UH(out TemperatureField_UHCalibrationData verticalCalInfo, CalibrationRole role)
		{
			verticalCalInfo = new TemperatureField_UHCalibrationData();
			// Same pattern as GetAxialTempCorrection, but with command 644 and the
			// TemperatureField_UHCalibrationData parser.
			iCppiTelegram telegram = base.Dispatcher.Execute(
				new iCppiTelegram(base.Address, (ushort)644, new byte[]{
					(byte)((CalibrationRole.Measure == role) ? 0x46 : 0x55)
				})
			) as iCppiTelegram;
			if (iCppiTelegram.IsStatusOk(telegram))
			{
				verticalCalInfo = TemperatureField_UHCalibrationData.Parse(telegram.Block);
				return true;
			}
			else return false;
		}

		/// <summary>
		/// 设置温度场校准数据
		/// </summary>
		/// <param name="verticalCalInfo"></param>
		/// <returns></returns>
		public bool SetAxialTempCorrectionAbsolute(TemperatureFieldCalibrationData verticalCalInfo, CalibrationRole role)
		{
			// Type is set from role before Datagram is read, then sent as command 543.
			verticalCalInfo.Type = (byte)((CalibrationRole.Measure == role) ? 0x46 : 0x55);
			iCppiTelegram telegram = base.Dispatcher.Execute(
				new iCppiTelegram(base.Address, (ushort)543, verticalCalInfo.Datagram)
			) as iCppiTelegram;
			if (iCppiTelegram.IsStatusOk(telegram))
			{
				return true;
			}
			else return false;
		}

		/// <summary>
		/// 设置温度场校准数据
		/// </summary>
		/// <param name="verticalCalInfo"></param>
		/// <returns></returns>
		public bool SetAxialTempCorrectionAbsolute_UH(TemperatureField_UHCalibrationData verticalCalInfo, CalibrationRole role)
		{
			// Same as SetAxialTempCorrectionAbsolute, but with the UH data type and command 643.
			verticalCalInfo.Type = (byte)((CalibrationRole.Measure == role) ? 0x46 : 0x55);
			iCppiTelegram telegram = base.Dispatcher.Execute(
				new iCppiTelegram(base.Address, (ushort)643, verticalCalInfo.Datagram)
			) as iCppiTelegram;
			// As with every other setter here, success is tested with IsStatusOk. Changing the
			// test flips which device replies this method reports as
			// true.
			if (iCppiTelegram.IsStatusOk(telegram))
			{
				return true;
			}
			else return false;
		}

		public bool SetAxialTempCorrectionIncrement(TemperatureFieldIncreaseCalData axialCalInfo)
		{
			// Like SetSelfCalibrationIncrement, the increment form fixes Type to 0x55 and uses
			// command 545.
			axialCalInfo.Type = 0x55;
			iCppiTelegram telegram = base.Dispatcher.Execute(
				new iCppiTelegram(base.Address, (ushort)545, axialCalInfo.Datagram)
			) as iCppiTelegram;
			if (iCppiTelegram.IsStatusOk(telegram))
			{
				return true;
			}
			else return false;
		}
		#endregion

		#region AC校准系数
		/// <summary>
		/// 获得控制器的AC电压的校准系数
		/// </summary>
		/// <param name="acVoltCalInfo"></param>
		/// <returns></returns>
		public bool GetACVoltCalibrationInfo(out ControllerCalibrationData acVoltCalInfo, CalibrationRole role)
		{
			acVoltCalInfo  = new ControllerCalibrationData();
			// Command 512 with the role byte; the reply uses the same ControllerCalibrationData
			// layout as the self-calibration getter.
			iCppiTelegram telegram = base.Dispatcher.Execute(
				new iCppiTelegram(base.Address, (ushort)512, new byte[]{
					(byte)((CalibrationRole.Measure == role) ? 0x46 : 0x55)
				})
			) as iCppiTelegram;
			if (iCppiTelegram.IsStatusOk(telegram))
			{
				acVoltCalInfo = ControllerCalibrationData.Parse(telegram.Block);
				return true;
			}
			else return false;
		}

		/// <summary>
		/// 设置控制器的AC电压的校准系数
		/// </summary>
		/// <param name="acVoltCalInfo"></param>
		/// <returns></returns>
		public bool SetACVoltCalibrationInfo(ControllerCalibrationData acVoltCalInfo, CalibrationRole role)
		{
			// Type follows role before Datagram is built for command 511.
			acVoltCalInfo.Type = (byte)((CalibrationRole.Measure == role) ? 0x46 : 0x55);
			iCppiTelegram telegram = base.Dispatcher.Execute(
				new iCppiTelegram(base.Address, (ushort)511, acVoltCalInfo.Datagram)
			) as iCppiTelegram;
			if (iCppiTelegram.IsStatusOk(telegram))
			{
				return true;
			}
			else return false;
		}
		#endregion

		#endregion

		#region 通信变动
		
		/// <summary>
		/// 设置控制温度量程:	用于厂家验收时核对使用
		/// </summary>
		/// <param name="lrv"></param>
		/// <param name="urv"></param>
		/// <returns></returns>
		public bool SetRefControlTempRanges(float lrv, float urv)
		{
			// Same 8-byte lrv/urv layout as SetControlRangeTransfer, sent with command 517.
			List<byte> buffersByte = new List<byte>();
			buffersByte.AddRange(IBitConverter.GetBytes(lrv, newBig: false));
			buffersByte.AddRange(IBitConverter.GetBytes(urv, newBig: false));

			iCppiTelegram telegram = base.Dispatcher.Execute(
				new iCppiTelegram(base.Address, (ushort)517, buffersByte.ToArray())
			) as iCppiTelegram;
			if (iCppiTelegram.IsStatusOk(telegram))
			{
				return true;
			}
			else return false;
		}

		/// <summary>
		/// 设置控制系统的参考温度类型
		/// </summary>
		/// <param name="measurementConfig"></param>
		/// <returns></returns>
		public bool SetControlSystemConfig(TemperatureReference measurementConfig)
		{
			// The TemperatureReference value is cast to one byte for command 518.
			iCppiTelegram telegram = base.Dispatcher.Execute(
					new iCppiTelegram(base.Address, (ushort)518, new byte[] { (byte)measurementConfig})
				) as iCppiTelegram;
			if (iCppiTelegram.IsStatusOk(telegram))
			{
				return true;
			}
			else return false;
		}
		#endregion

		#region 控制器通道的控制参数
		/// <summary>
		/// 设置控制器的内部PID参数
		/// </summary>
		/// <param name="dampingRatio"></param>
		/// <param name="timeConstant"></param>
		/// <param name="KKp"></param>
		/// <param name="KTi"></param>
		/// <param name="KTd"></param>
		/// <param name="KTf"></param>
		/// <returns></returns>
		public bool SetControlUnderlyingParams(float dampingRatio, float timeConstant,
			float KKp, float KTi, float KTd, float KTf)
		{
			// Six floats, 24 bytes, in the order of the parameters; GetControlUnderlyingParams
			// reads them back at offsets 0 to 20.
			List<byte> buffersByte = new List<byte>();
			buffersByte.AddRange(IBitConverter.GetBytes(dampingRatio, newBig: false));
			buffersByte.AddRange(IBitConverter.GetBytes(timeConstant, newBig: false));
			buffersByte.AddRange(IBitConverter.GetBytes(KKp, newBig: false));
			buffersByte.AddRange(IBitConverter.GetBytes(KTi, newBig: false));
			buffersByte.AddRange(IBitConverter.GetBytes(KTd, newBig: false));
			buffersByte.AddRange(IBitConverter.GetBytes(KTf, newBig: false));

			iCppiTelegram telegram = base.Dispatcher.Execute(
				new iCppiTelegram(base.Address, (ushort)520, buffersByte.ToArray())
			) as iCppiTelegram;
			if (iCppiTelegram.IsStatusOk(telegram))
			{
				return true;
			}
			else return false;
		}

		/// <summary>
		/// 获取控制器的内部PID参数
		/// </summary>
		/// <param name="dampingRatio"></param>
		/// <param name="timeConstant"></param>
		/// <param name="KKp"></param>
		/// <param name="KTi"></param>
		/// <param name="KTd"></param>
		/// <param name="KTf"></param>
		/// <returns></returns>
		public bool GetControlUnderlyingParams(out float dampingRatio, out float timeConstant,
			out float KKp, out float KTi, out float KTd, out float KTf)
		{
			dampingRatio = float.NaN;
			timeConstant = float.NaN;
			KKp = float.NaN;
			KTi = float.NaN;
			KTd = float.NaN;
			KTf = float.NaN;
			// Command 521 has no request block.
			iCppiTelegram telegram = base.Dispatcher.Execute(
				new iCppiTelegram(base.Address, (ushort)521)
			) as iCppiTelegram;
			if (iCppiTelegram.IsStatusOk(telegram))
			{
				// If decoding throws, the exception is swallowed and false is returned, but
				// outputs already decoded keep their values while the rest stay NaN.
				try
				{
					dampingRatio = IBitConverter.ToSingle(telegram.Block, 0, false);
					timeConstant = IBitConverter.ToSingle(telegram.Block, 4, false);
					KKp = IBitConverter.ToSingle(telegram.Block, 8, false);
					KTi = IBitConverter.ToSingle(telegram.Block, 12, false);
					KTd = IBitConverter.ToSingle(telegram.Block, 16, false);
					KTf = IBitConverter.ToSingle(telegram.Block, 20, false);
					return true;
				}
				catch {}
			}
			return false;
		}
		#endregion

		#region 固件文件
		public bool ReadFRAMSection(uint address, ushort length, out byte[] bytes)
		{
			// Empty array rather than null on failure. The request is a 4-byte address plus a
			// 2-byte length, 6 bytes in total, for command 1001.
			bytes = new byte[0];
			List<byte> buffersByte = new List<byte>();
			buffersByte.AddRange(IBitConverter.GetBytes((uint)address, newBig: false));
			buffersByte.AddRange(IBitConverter.GetBytes((ushort)length, newBig: false));
			var opt = new iCppiTelegram(base.Address, 1001, buffersByte.ToArray());
			// The read uses an iCppiPolicy built from 300, the same as WriteFRAMSection.
			iCppiTelegram telegram = base.Dispatcher.Execute(opt,
				new iCppiPolicy(300)
				) as iCppiTelegram;
			if (iCppiTelegram.IsStatusOk(telegram))
			{
				bytes = telegram.Block;
				return true;
			}
			else return false;
		}

		/// <summary>
		/// 写入FRAM区段
		/// </summary>
		/// <param name="address"></param>
		/// <param name="bytes"></param>
		/// <returns></returns>
		public bool WriteFRAMSection(uint address, byte[] bytes)
		{
			// The block is address (4 bytes), length (2 bytes, from bytes.Length), then the data
			// itself, sent as command 1002.
			List<byte> buffersByte = new List<byte>();
			buffersByte.AddRange(IBitConverter.GetBytes((uint)address, newBig: false));
			buffersByte.AddRange(IBitConverter.GetBytes((ushort)bytes.Length, newBig: false));
			buffersByte.AddRange(bytes);
			iCppiTelegram telegram = base.Dispatcher.Execute(
				new iCppiTelegram(base.Address, (ushort)1002, buffersByte.ToArray()),
				new iCppiPolicy(300)
			) as iCppiTelegram;

			if (iCppiTelegram.IsStatusOk(telegram))
			{
				return true;
			}
			else return false;
		}

		/// <summary>
		/// 获得控制器的boardLoader文件的版本号
		/// </summary>
		/// <param name="version"></param>
		/// <param name="isExist"></param>
		/// <returns></returns>
		public bool GetBoardLoaderVersion(out iVersion version, out bool isExist)
		{
			// Both outputs start as "not found" and stay that way unless an OK, non-empty reply
			// arrives.
			version = new iVersion();
			isExist = false;
			iCppiTelegram telegram = base.Dispatcher.Execute(
				new iCppiTelegram(base.Address, (ushort)1003)
			) as iCppiTelegram;
			// A null or empty block is treated as failure even when the status is OK.
			if (iCppiTelegram.IsStatusOk(telegram) && telegram.Block != null && telegram.Block.Length > 0)
			{
				// A reply that is exactly the single byte 0x69 means the loader is absent,
				// reported as false with isExist false.
				if (telegram.Block.Length == 1 && telegram.Block[0] == 0x69)
				{
					//未找到固件
					isExist = false;
					return false;
				}
				isExist = true;
				// Any other reply is ASCII version text; NUL, CR and LF are trimmed from both ends
				// before being stored in version.Text.
				var buffer = System.Text.Encoding.ASCII.GetString(telegram.Block, 0, telegram.Block.Length);
				version.Text = buffer.Trim(new char[] { '\0', '\r', '\n' });
				return true;
			}
			else return false;
		}
		#endregion

		#region 厂家诊断工具交互
		/// <summary>
		/// 跳转到升级模式
		/// </summary>
		/// <returns></returns>
		public bool RebootToUpadate()
		{
			//A2 6A 00 00 03 E7 00 00 42
			iCppiTelegram telegram = base.Dispatcher.Execute(
				new iCppiTelegram(base.Address, (ushort)999)
			) as iCppiTelegram;
			//DCU不会回复，跳转到boardLoader固件
			if (iCppiTelegram.IsStatusOk(telegram))
			{
				// The result is simply whether IsStatusOk accepts whatever Execute returned for
				// command 999.
				return true;
			}
			else return false;
		}
		#endregion
	}
}
