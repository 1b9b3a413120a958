/*
 * Holds one repair entry: a short summary, the operator, the repair date and the repair content,
 * plus a Guid id. Every constructor gives the entry a new id, and ToString yields that id as text.
 */
using System;

namespace DRADETO.UI.Setup.Service.Maintenance
{
	public class RepairInfo
	{
		private Guid _id;
		private string _briefInfo;
		private string _operator;
		private DateTime _repairDate;
		private string _repairContent;


		public Guid Id
		{
			set
			{
				this._id = value;
			}
			get
			{
				return this._id;
			}
		}

		public string BriefInfo
		{
			set
			{
				this._briefInfo = value;
			}
			get
			{
				return this._briefInfo;
			}
		}

		public string Operator
		{
			set
			{
				this._operator = value;
			}
			get
			{
				return this._operator;
			}
		}

		public DateTime RepairDate
		{
			set
			{
				this._repairDate = value;
			}
			get
			{
				return this._repairDate;
			}
		}

		public string RepairContent
		{
			set
			{
				this._repairContent = value;
			}
			get
			{
				return this._repairContent;
			}
		}



		public RepairInfo()
		{
			// Guid
			this._id = Guid.NewGuid();
		}

		/// <summary>
		/// Chaining to this() assigns the new Guid first; the four values are then stored exactly
		/// as given, nulls included.
		/// </summary>
		public RepairInfo(string briefInfo,string person,DateTime date,string content):this()
		{
			this._briefInfo = briefInfo;
			this._operator = person;
			this._repairDate = date;
			this._repairContent = content;
		}

		public override string ToString()
		{
			return this.Id.ToString();
		}




	}
}
