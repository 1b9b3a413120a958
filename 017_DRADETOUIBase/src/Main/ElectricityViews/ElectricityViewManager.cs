namespace DRADETO.UI.Base.Main.ElectricityViews
{
	/// <summary>
	/// SingleA, SingleB and Combine (shown as CH1) share one view class that receives the mode. Any
	/// unlisted mode gets the empty view instead of an exception.
	/// </summary>
	internal static class ElectricityViewManager
	{
		public static ElectricityView GetView(ElectricityViewMode viewMode, ucElectricity uElectricity)
		{
			switch (viewMode)
			{
				case ElectricityViewMode.SingleA:
				case ElectricityViewMode.SingleB:
				case ElectricityViewMode.Combine:
					return new SingleElectricityView(uElectricity, viewMode);

				case ElectricityViewMode.Dual:
					return new DualElectricityView(uElectricity);

                case ElectricityViewMode.HART:
                    return new HARTElectricityView(uElectricity);
				default:
					return new NoneElectricityView(uElectricity);
			}
		}
	}
}
