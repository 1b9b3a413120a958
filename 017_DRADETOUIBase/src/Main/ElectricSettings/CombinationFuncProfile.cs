using System.IO;
using DRADETO.Core;
using SelreFen.IO.Profile;

namespace DRADETO.UI.Base.Main.ElectricSettings
{
    /// <summary>
    /// The settings of the channel function Func(A,B): the formulas offered (the first four fixed,
    /// the last one the user's own), the one chosen, the unit and the decimals of the result. They
    /// are kept in the profile file CombinationFuncProfile.config in <see cref="FilePath.Profiles"/>.
    /// </summary>
    public static class CombinationFuncProfile
    {
        const string Section = "CombinationFunc";

        static readonly string[] DefaultFunctions = new string[] { "A-B", "B-A", "A+B", "(A+B)/2", "A-B" };

        static iProfile _profile = null;

        static iProfile Profile
        {
            get
            {
                if (_profile == null)
                    _profile = new iProfile(Path.Combine(FilePath.Profiles, "CombinationFuncProfile.config"));
                return _profile;
            }
        }

        /// <summary>
        /// The formulas offered, by index; setting one keeps it in the profile.
        /// </summary>
        public static readonly FunctionList Functions = new FunctionList();

        /// <summary>
        /// The index of the formula chosen.
        /// </summary>
        public static int SelectIndex
        {
            get
            {
                int index;
                return int.TryParse(Profile.GetValue(Section, "SelectIndex", "0"), out index)
                    && index >= 0 && index < DefaultFunctions.Length ? index : 0;
            }
            set { Profile.SetValue(Section, "SelectIndex", value); }
        }

        /// <summary>
        /// The unit name shown with the result.
        /// </summary>
        public static string Unit
        {
            get { return Profile.GetValue(Section, "Unit", string.Empty); }
            set { Profile.SetValue(Section, "Unit", value); }
        }

        /// <summary>
        /// The decimals of the result.
        /// </summary>
        public static int Decimals
        {
            get
            {
                int decimals;
                return int.TryParse(Profile.GetValue(Section, "Decimals", "2"), out decimals) ? decimals : 2;
            }
            set { Profile.SetValue(Section, "Decimals", value); }
        }

        /// <summary>
        /// The formulas of the profile by index.
        /// </summary>
        public class FunctionList
        {
            /// <summary>
            /// The number of formulas offered.
            /// </summary>
            public int Count
            {
                get { return DefaultFunctions.Length; }
            }

            public string this[int index]
            {
                get { return Profile.GetValue(Section, "Function" + index, DefaultFunctions[index]); }
                set { Profile.SetValue(Section, "Function" + index, value); }
            }
        }
    }
}
