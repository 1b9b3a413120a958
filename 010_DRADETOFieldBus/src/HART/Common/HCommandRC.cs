/*
 * Holds a HART response code byte, its type and a meaning key, all fixed at construction;
 * subclasses may override the lookup to vary the meaning by command.
 */
using System;

namespace DRADETO.FieldBus.HART.Common
{
	/// <summary>
	/// HART Command Response code
	/// </summary>
	public class HCommandRC
	{
		private byte _code;

		public byte Code
		{
			get { return _code; }
		}

		private HCommandRCType _type;

		public HCommandRCType Type
		{
			get { return _type; }
		}

		private string _meaningKey;

		public string MeaningKey
		{
			get { return _meaningKey; }
		}

		public HCommandRC(byte code, HCommandRCType type)
		{
			_code = code;
			_type = type;
			// Without a given key, the meaning falls back to the shared undefined key.
			_meaningKey = HCommandResponseCodes.RC_Undefined_KEY;
		}

		public HCommandRC(byte code, HCommandRCType type, string meaningKey)
		{
			_code = code;
			_type = type;
			_meaningKey = meaningKey;
		}

		/// <summary>
		/// The base version ignores cmd and returns the key set in the constructor.
		/// </summary>
		public virtual string GetMeaningKey(byte cmd)
		{
			return _meaningKey;
		}
	}
}
