/*
 * Wraps a Param as a data item whose SetValue ignores the bytes and reports success.
 */
namespace DRADETO.FieldBus.HARTDD.Parser.Common
{
	public class InfoDataItem : DataItem
	{

		public InfoDataItem(Param param)
			: base(param)
		{
		}

		public override bool SetValue(byte[] bigEndianBytes, int startIndex)
		{
			return true;
		}
	}
}
