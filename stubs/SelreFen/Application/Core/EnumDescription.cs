// Replacement of the maker's framework SelreFen.Application.Core: EnumDescription, the attribute
// that gives an enum value its text (usually a language key), and its lookup.
using System;
using System.Reflection;

namespace SelreFen.Application.Core
{
    /// <summary>
    /// The text of an enum value.
    /// </summary>
    [AttributeUsage(AttributeTargets.Field | AttributeTargets.Enum | AttributeTargets.Property | AttributeTargets.Class, AllowMultiple = false)]
    public class EnumDescription : Attribute
    {
        public EnumDescription(string text)
        {
            this.Text = text;
        }

        /// <summary>
        /// The description text.
        /// </summary>
        public string Text { get; private set; }

        /// <summary>
        /// The description of an enum value, or the value's name when it has none.
        /// </summary>
        public static string GetEnumDescription(Enum value)
        {
            if (value == null)
                return string.Empty;
            string name = value.ToString();
            FieldInfo field = value.GetType().GetField(name);
            if (field != null)
            {
                object[] attributes = field.GetCustomAttributes(typeof(EnumDescription), false);
                if (attributes.Length > 0)
                    return ((EnumDescription)attributes[0]).Text;
            }
            return name;
        }
    }
}
