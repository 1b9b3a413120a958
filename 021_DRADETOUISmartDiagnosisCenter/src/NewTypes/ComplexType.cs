/*
 * A serializable value record that bundles any object with an info text, an integer result code
 * and a timestamp. Json.NET serializes it through the public properties, and MDateText is excluded
 * because it is computed from the date.
 */
using System;
using System.Windows.Forms;
using DRADETO.Windows.Forms;
using DRADETO.UI;

using Newtonsoft.Json;

using SelreFen.Application.Core;
using SelreFen.Application.ExceptionV2;
using SelreFen.OS;

namespace DRADETO.UI.SmartDiagnosisCenter.NewTypes
{
    public class ComplexType
    {
        #region private property

        private object mValue = null;
        private string mInfo = string.Empty;
        /// <summary>
        /// Stays −1 and DateTime.MinValue when the parameterless constructor is used and nothing is
        /// set afterwards.
        /// </summary>
        private int mResult = -1;
        private DateTime mDate = DateTime.MinValue;

        #endregion

        #region constructor
        public ComplexType(object value, string info, int result, DateTime date)
        {
            mValue = value;
            mInfo = info;
            mResult = result;
            mDate = date;
        }

        public ComplexType()
        {

        }
        #endregion
        #region public property

        public object MValue
        {
            get { return mValue; }
            set { mValue = value; }
        }

        public string MInfo
        {
            get { return mInfo; }
            set { mInfo = value; }
        }

        public int MResult
        {
            get { return mResult; }
            set { mResult = value; }
        }

        public DateTime MDate
        {
            get { return mDate; }
            set { mDate = value; }
        }

        /// <summary>
        /// Computed on each read by formatting mDate through DateTimeEx.ToDateString. It is ignored
        /// by JSON so the derived text is not stored next to MDate.
        /// </summary>
        [JsonIgnore]
        public string MDateText
        {
            get { return ((DateTimeEx)mDate).ToDateString(); }
        }

        #endregion
    }
}
