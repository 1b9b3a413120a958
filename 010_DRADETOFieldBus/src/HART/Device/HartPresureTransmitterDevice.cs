/*
 * Extends the common HART device with three trim commands, 130, 131 and 138, which the constructor
 * registers in a per-instance parser dictionary. GetCommandParser asks the base class first and
 * only then falls back to that dictionary, so a base parser for the same command number takes
 * precedence. The LowTrimPoint, HighTrimPoint and TrimRestore setters each build a request
 * payload, send it through SendCommand and turn any returned error into a HartException.
 */
using System;
using System.Collections.Generic;

namespace DRADETO.FieldBus.HART.Device
{
	/// <summary>
	/// 压力变送器基类
	/// 用于实现基本的HART扩展命令，执行仪表校准和传感器修正动作
	/// </summary>
	public class HartPresureTransmitterDevice : HartCommonDevice
	{
		/// <summary>
		/// 添加当前设备实体的修正模式命令
		/// 注：该处没有重载父类的静态字典，是为了避免同一个实现类型对静态变量的重写
		/// 正为HART是一个新的开放的通讯协议，随时可能增加指令，因此我们也推荐开发者使用实例字典
		/// </summary>
		protected Dictionary<byte, CommandParserHandler> SensorTrimCommandParsers
		{
			get
			{
				return _SensorTrimCommandParsers;
			}
		}

		/// <summary>
		/// 命令命令解析器
		/// </summary>
		/// <param name="command">命令ID</param>
		/// <returns>命令解析器代理</returns>
		protected override CommandParserHandler GetCommandParser(byte command)
		{
			CommandParserHandler handler = base.GetCommandParser(command);
			if (handler != null)
				return handler;

			// Reached only when the base returns null; the method yields null when the command is
			// in neither table.
			foreach (byte key in SensorTrimCommandParsers.Keys)
			{
				if (key == command)
					return SensorTrimCommandParsers[key];
			}
			return null;
		}

		#region 修正模式中扩展的命令 和 解析器
		private Dictionary<byte, CommandParserHandler> _SensorTrimCommandParsers = new Dictionary<byte, CommandParserHandler>(10);

		public HartPresureTransmitterDevice(Hart hart, UniqueIdentifier uniqIdentifier)
			: base(hart, uniqIdentifier)
		{
			// Filling the dictionary in the constructor means the parsers exist before any
			// response is handled for this instance; assigning by index overwrites rather than
			// throws on a repeated key.
			SensorTrimCommandParsers[131] = new CommandParserHandler(Command131_Parser);
			SensorTrimCommandParsers[130] = new CommandParserHandler(Command130_Parser);
			SensorTrimCommandParsers[138] = new CommandParserHandler(Command138_Parser);
		}

		private HartError Command131_Parser(HartFrame rcvFrame)
		{
			return HartError.NoError;
		}
		private HartError Command130_Parser(HartFrame rcvFrame)
		{
			return HartError.NoError;
		}

		private HartError Command138_Parser(HartFrame rcvFrame)
		{
			return HartError.NoError;
		}
		#endregion

		#region 修正模式下命令接口
		/// <summary>
		/// 写入低量程
		/// 操作者需确保设置的修正点对应的输入量和编写的单位是正确的
		/// </summary>
		public virtual float LowTrimPoint
		{
			get
			{
				return LRV;
			}
			set
			{
				// The payload is five bytes: byte 0 carries the current primary-variable unit code
				// and bytes 1 to 4 the trim point as produced by Hart.FloatToBytes.
				byte[] requestData = new byte[5];
				requestData.SetValue(iPV_Unit_Code.Value, 0);
				Array.Copy(Hart.FloatToBytes(value), 0, requestData, 1, 4);

				HartError err = SendCommand(131, requestData);

				// A null error or NoError counts as success; any other error is thrown so the
				// caller sees the failed trim.
				if (!HartError.IsNullOrNoError(err))
					throw new HartException(err);
			}
		}

		/// <summary>
		/// 写入高量程
		/// 操作者需确保设置的修正点对应的输入量和编写的单位是正确的
		/// </summary>
		public virtual float HighTrimPoint
		{
			get
			{
				return URV;
			}
			set
			{
				byte[] requestData = new byte[5];
				requestData.SetValue(iPV_Unit_Code.Value, 0);
				Array.Copy(Hart.FloatToBytes(value), 0, requestData, 1, 4);

				// Same five-byte layout as LowTrimPoint, sent with command 130.
				HartError err = SendCommand(130, requestData);

				if (!HartError.IsNullOrNoError(err))
					throw new HartException(err);
			}
		}

		/// <summary>
		/// 恢复出厂修正值
		/// </summary>
		public virtual byte TrimRestore
		{
			set
			{
				// The single value byte is the whole payload of command 138.
				HartError err = SendCommand(138, new byte[] { value });

				if (!HartError.IsNullOrNoError(err))
					throw new HartException(err);
			}
		}
		#endregion
	}
}
