/*
 * Marks methods with a ControllerType value; one method may carry several such tags, and methods
 * that override it do not inherit them.
 */
using DRADETO.Module.Controller;
using System;

namespace DRADETO.UI.SmartDiagnosisCenter.DiagnosisFuncs
{
	/**
	 *	控制器类型特性
	 */
	[AttributeUsage(AttributeTargets.Method, AllowMultiple = true, Inherited = false)]
	public class ControllerTypeAttribute : Attribute
	{
		private ControllerType mType = default(ControllerType);
		public ControllerType MType
		{
			get { return mType; }
			set { mType = value; }
		}

		public ControllerTypeAttribute(ControllerType type)
		{
			this.mType = type;
		}
	}
}
