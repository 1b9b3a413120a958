using System;

namespace DRADETO.UI.Setup.Service.Update.Diagnosis
{
    /// <summary>
    /// This class used to return text to draw, and should draw as MultiText. 
    /// When Text's length exceed limited, Return true to Truncation member.                                                
    /// </summary>
    public class ComplexText
    {
        /// <summary>
        /// Holds text for multi-line drawing; Truncation is set by whoever builds it, true when the
        /// text exceeded its limit.
        /// </summary>
        public String Text;
        public bool Truncation;

        public ComplexText(string text, bool truncation)
        {   
            Text = text;
            Truncation = truncation;
        }
    }
}
