/*
 * Keeps the result-search settings in static fields and mirrors them into one config file held by
 * a lazily created iProfile. The static constructor fills every field from the file once, with a
 * fallback per key, before any property is first read. After that, each getter returns only the
 * in-memory field, and each setter writes to the file only when the new value differs from the
 * current one. Two sections are used: one for the four quick button types, and one for the search
 * conditions, where most conditions pair a value with a separate enable flag.
 */
using System;
using SelreFen.IO.Profile;
using SelreFen.OS;
using SelreFen.Application.Core;
using DRADETO.Core;
using DRADETO.Documenting;

namespace DRADETO.UI.Documenting.Datas
{
    public class SearchProfile
    {
        /// <summary>
        /// 配置文件
        /// </summary>
        static iProfile _profile = null;
        /// <summary>
        /// Created on first access, which in practice is the static constructor's first GetValue
        /// call; every later read and write goes through this same instance and file path.
        /// </summary>
        static iProfile Profile
        {
            get
            {
                if (_profile == null)
                { 
                    _profile = new iProfile($"{FilePath.Profiles}\\task\\ResultSearchProfile.config");
                }
                return _profile;
            }
        }

        /// <summary>
        /// 快捷按钮类型配置
        /// </summary>
        static readonly string SearchType = "SearchType";
        /// <summary>
        /// In these declarations and in the constructor's casts, SearchType names the enum type;
        /// passed as an argument to GetValue or SetValue, it is the string field holding the
        /// section name.
        /// </summary>
        static SearchType _btn1Type;
        static SearchType _btn2Type;
        static SearchType _btn3Type;
        static SearchType _btn4Type;

        public static SearchType Btn1Type
        {
            get { return SearchProfile._btn1Type; }
            set
            {
                // Setting the same value again writes nothing; only a change reaches the file.
                // Btn2Type to Btn4Type follow the same pattern, each under its own key in the same
                // section.
                if (SearchProfile._btn1Type != value)
                {
                    SearchProfile._btn1Type = value;
                    // The enum is stored as its integer value, which is how the static constructor
                    // reads it back with int.Parse and a cast.
                    Profile.SetValue(SearchType, "Btn1Type", (int)_btn1Type);
                }
            }
        }
        public static SearchType Btn2Type
        {
            get { return SearchProfile._btn2Type; }
            set
            {
                if (SearchProfile._btn2Type != value)
                {
                    SearchProfile._btn2Type = value;
                    Profile.SetValue(SearchType, "Btn2Type", (int)_btn2Type);
                }
            }
        }
        public static SearchType Btn3Type
        {
            get { return SearchProfile._btn3Type; }
            set
            {
                if (SearchProfile._btn3Type != value)
                {
                    SearchProfile._btn3Type = value;
                    Profile.SetValue(SearchType, "Btn3Type", (int)_btn3Type);
                }
            }
        }
        public static SearchType Btn4Type
        {
            get { return SearchProfile._btn4Type; }
            set
            {
                if (SearchProfile._btn4Type != value)
                {
                    SearchProfile._btn4Type = value;
                    Profile.SetValue(SearchType, "Btn4Type", (int)_btn4Type);
                }
            }
        }

        /// <summary>
        /// 搜索条件配置
        /// </summary>
        static readonly string ConditionSection = "Condition";
        /// <summary>
        /// 全部搜索
        /// </summary>
        static bool _searchAll;
        /// <summary>
        /// 设备名称
        /// </summary>
        static string _deviceName;
        /// <summary>
        /// 设备序列号
        /// </summary>
        static string _deviceSN;
        /// <summary>
        /// 任务名称
        /// </summary>
        static string _taskName;
        /// <summary>
        /// 任务执行人
        /// </summary>
        static string _taskOperator;
        /// <summary>
        /// 设备大类是否启用
        /// </summary>
        static bool _deviceCategoryEnable;
        /// <summary>
        /// 设备大类
        /// </summary>
        static int _deviceCategory;
        /// <summary>
        /// 结果类型是否启用
        /// </summary>
        static bool _resultTypeEnable;
        /// <summary>
        /// 结果类型
        /// </summary>
        static int _resultType;
        /// <summary>
        /// 是否通过是否启用
        /// </summary>
        static bool _passEnable;
        /// <summary>
        /// 是否通过
        /// </summary>
        static bool _pass;
        /// <summary>
        /// 执行开始时间是否启用
        /// </summary>
        static bool _executeStartTimeEnable;
        /// <summary>
        /// 执行开始时间
        /// </summary>
        static DateTime _executeStartTime;
        /// <summary>
        /// 执行结束时间是否启用
        /// </summary>
        static bool _executeEndTimeEnable;
        /// <summary>
        /// 执行结束时间
        /// </summary>
        static DateTime _executeEndTime;

        /// <summary>
        /// 全部搜索
        /// </summary>
        public static bool SearchAll
        {
            get { return SearchProfile._searchAll; }
            set
            {
                // Like the button setters, each condition setter below writes to the file only
                // when the value changes, under a key named after the property in the Condition
                // section.
                if (SearchProfile._searchAll != value)
                {
                    SearchProfile._searchAll = value;
                    Profile.SetValue(ConditionSection, "SearchAll", value);
                }
            }
        }
        /// <summary>
        /// 设备名称
        /// </summary>
        public static string DeviceName
        {
            get { return SearchProfile._deviceName; }
            set
            {
                // String comparison here is by value, so reassigning equal text skips the write;
                // null and an empty string count as different, so switching between them does
                // write.
                if (SearchProfile._deviceName != value)
                {
                    SearchProfile._deviceName = value;
                    Profile.SetValue(ConditionSection, "DeviceName", value);
                }
            }
        }
        /// <summary>
        /// 设备序列号
        /// </summary>
        public static string DeviceSN
        {
            get { return SearchProfile._deviceSN; }
            set
            {
                if (SearchProfile._deviceSN != value)
                {
                    SearchProfile._deviceSN = value;
                    Profile.SetValue(ConditionSection, "DeviceSN", value);
                }
            }
        }
        /// <summary>
        /// 任务名称
        /// </summary>
        public static string TaskName
        {
            get { return SearchProfile._taskName; }
            set
            {
                if (SearchProfile._taskName != value)
                {
                    SearchProfile._taskName = value;
                    Profile.SetValue(ConditionSection, "TaskName", value);
                }
            }
        }
        /// <summary>
        /// 任务执行人
        /// </summary>
        public static string TaskOperator
        {
            get { return SearchProfile._taskOperator; }
            set
            {
                if (SearchProfile._taskOperator != value)
                {
                    SearchProfile._taskOperator = value;
                    Profile.SetValue(ConditionSection, "TaskOperator", value);
                }
            }
        }
        /// <summary>
        /// 设备大类是否启用
        /// </summary>
        public static bool DeviceCategoryEnable
        {
            // Each enable flag is stored apart from its value: turning the flag off leaves
            // DeviceCategory in place, so turning it back on brings back the last category without
            // entering it again.
            get { return SearchProfile._deviceCategoryEnable; }
            set
            {
                if (SearchProfile._deviceCategoryEnable != value)
                {
                    SearchProfile._deviceCategoryEnable = value;
                    Profile.SetValue(ConditionSection, "DeviceCategoryEnable", value);
                }
            }
        }
        /// <summary>
        /// 设备大类
        /// </summary>
        public static int DeviceCategory
        {
            get { return SearchProfile._deviceCategory; }
            set
            {
                if (SearchProfile._deviceCategory != value)
                {
                    SearchProfile._deviceCategory = value;
                    // Stored as a plain int and read back with int.Parse, with 0 when the key is
                    // missing.
                    Profile.SetValue(ConditionSection, "DeviceCategory", value);
                }
            }
        }
        /// <summary>
        /// 结果类型是否启用
        /// </summary>
        public static bool ResultTypeEnable
        {
            get { return SearchProfile._resultTypeEnable; }
            set
            {
                if (SearchProfile._resultTypeEnable != value)
                {
                    SearchProfile._resultTypeEnable = value;
                    Profile.SetValue(ConditionSection, "ResultTypeEnable", value);
                }
            }
        }
        /// <summary>
        /// 结果类型
        /// </summary>
        public static int ResultType
        {
            get { return SearchProfile._resultType; }
            set
            {
                if (SearchProfile._resultType != value)
                {
                    SearchProfile._resultType = value;
                    Profile.SetValue(ConditionSection, "ResultType", value);
                }
            }
        }
        /// <summary>
        /// 是否通过是否启用
        /// </summary>
        public static bool PassEnable
        {
            get { return SearchProfile._passEnable; }
            set
            {
                if (SearchProfile._passEnable != value)
                {
                    SearchProfile._passEnable = value;
                    Profile.SetValue(ConditionSection, "PassEnable", value);
                }
            }
        }
        /// <summary>
        /// 是否通过
        /// </summary>
        public static bool Pass
        {
            get { return SearchProfile._pass; }
            set
            {
                if (SearchProfile._pass != value)
                {
                    SearchProfile._pass = value;
                    Profile.SetValue(ConditionSection, "Pass", value);
                }
            }
        }
        /// <summary>
        /// 执行开始时间是否启用
        /// </summary>
        public static bool ExecuteStartTimeEnable
        {
            get { return SearchProfile._executeStartTimeEnable; }
            set
            {
                if (SearchProfile._executeStartTimeEnable != value)
                {
                    SearchProfile._executeStartTimeEnable = value;
                    Profile.SetValue(ConditionSection, "ExecuteStartTimeEnable", value);
                }
            }
        }
        /// <summary>
        /// 执行开始时间
        /// </summary>
        public static DateTime ExecuteStartTime
        {
            get { return SearchProfile._executeStartTime; }
            set
            {
                // DateTime inequality compares tick values only, so two times that differ only in
                // Kind count as equal and are not written.
                if (SearchProfile._executeStartTime != value)
                {
                    SearchProfile._executeStartTime = value;
                    // The static constructor reads this back with DateTime.Parse, so the text
                    // SetValue writes for a DateTime has to parse in the current culture, or
                    // loading stops at this key.
                    Profile.SetValue(ConditionSection, "ExecuteStartTime", value);
                }
            }
        }
        /// <summary>
        /// 执行结束时间是否启用
        /// </summary>
        public static bool ExecuteEndTimeEnable
        {
            get { return SearchProfile._executeEndTimeEnable; }
            set
            {
                if (SearchProfile._executeEndTimeEnable != value)
                {
                    SearchProfile._executeEndTimeEnable = value;
                    Profile.SetValue(ConditionSection, "ExecuteEndTimeEnable", value);
                }
            }
        }
        /// <summary>
        /// 执行结束时间
        /// </summary>
        public static DateTime ExecuteEndTime
        {
            get { return SearchProfile._executeEndTime; }
            set
            {
                if (SearchProfile._executeEndTime != value)
                {
                    SearchProfile._executeEndTime = value;
                    Profile.SetValue(ConditionSection, "ExecuteEndTime", value);
                }
            }
        }
        /// <summary>
        /// Runs once, before the first access to any static member, so every property already holds
        /// the loaded value when first read.
        /// </summary>
        static SearchProfile()
        {
            // When Utility.IsDesignTime is true, nothing is read and every field keeps its type
            // default, such as false, 0, null or DateTime.MinValue.
            if (!Utility.IsDesignTime)
            {
                // One try covers all keys, and the empty catch ends loading at the first value
                // that fails to parse. Fields read before it keep their loaded values; those after
                // it keep their type defaults. For example, a non-numeric DeviceCategory leaves
                // ResultType, Pass and both execute times unread.
                try
                {
                    // The fallbacks 1 to 4 give each quick button a different type when its key is
                    // missing; they are cast straight to SearchType.
                    _btn1Type = (SearchType)int.Parse(Profile.GetValue(SearchType, "Btn1Type", "1"));
                    _btn2Type = (SearchType)int.Parse(Profile.GetValue(SearchType, "Btn2Type", "2"));
                    _btn3Type = (SearchType)int.Parse(Profile.GetValue(SearchType, "Btn3Type", "3"));
                    _btn4Type = (SearchType)int.Parse(Profile.GetValue(SearchType, "Btn4Type", "4"));

                    // Boolean keys fall back to "false"; bool.Parse accepts only true or false
                    // text, ignoring case and surrounding whitespace, so any other stored text
                    // ends loading here.
                    _searchAll = bool.Parse(Profile.GetValue(ConditionSection, "SearchAll", "false"));
                    _deviceName = Profile.GetValue(ConditionSection, "DeviceName", "");
                    _deviceSN = Profile.GetValue(ConditionSection, "DeviceSN", "");
                    _taskName = Profile.GetValue(ConditionSection, "TaskName", "");
                    _taskOperator = Profile.GetValue(ConditionSection, "TaskOperator", "");
                    _deviceCategoryEnable = bool.Parse(Profile.GetValue(ConditionSection, "DeviceCategoryEnable", "false"));
                    _deviceCategory = int.Parse(Profile.GetValue(ConditionSection, "DeviceCategory", "0"));
                    _resultTypeEnable = bool.Parse(Profile.GetValue(ConditionSection, "ResultTypeEnable", "false"));
                    _resultType = int.Parse(Profile.GetValue(ConditionSection, "ResultType", "0"));
                    _passEnable = bool.Parse(Profile.GetValue(ConditionSection, "PassEnable", "false"));
                    _pass = bool.Parse(Profile.GetValue(ConditionSection, "Pass", "false"));
                    _executeStartTimeEnable = bool.Parse(Profile.GetValue(ConditionSection, "ExecuteStartTimeEnable", "false"));
                    // With no saved value, the fallback is today's date formatted as yyyy-MM-dd,
                    // which DateTime.Parse turns back into midnight of the current day, so the
                    // time of day starts at 00:00.
                    _executeStartTime = DateTime.Parse(Profile.GetValue(ConditionSection, "ExecuteStartTime", DateTime.Now.ToString("yyyy-MM-dd")));
                    _executeEndTimeEnable = bool.Parse(Profile.GetValue(ConditionSection, "ExecuteEndTimeEnable", "false"));
                    // The end time uses the same fallback, so with neither key saved both times
                    // equal midnight today.
                    _executeEndTime = DateTime.Parse(Profile.GetValue(ConditionSection, "ExecuteEndTime", DateTime.Now.ToString("yyyy-MM-dd")));
                }
                catch { }
            }
        }
    }
}
