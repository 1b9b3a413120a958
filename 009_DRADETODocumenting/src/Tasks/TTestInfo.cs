/*
 * Describes what a task tests and the conditions of a run: process, contact and standard settings,
 * which tests are enabled, and temperature, humidity, operator and execution time. The public
 * constructors start with the indication test on and 25 °C at 60 humidity. The internal
 * constructor restores everything from a DITestInfo, and the implicit operators switch between the
 * two forms, keeping null as null.
 */
using System;
using System.Collections.Generic;
using SelreFen.Application.Core;
using DRADETO.Documenting.Serialization.DITasks;
using DRADETO.Documenting.Types;

namespace DRADETO.Documenting.Tasks
{
    /// <summary>
    /// What a task tests and how: the process settings, the contact settings, the standard
    /// settings, which tests are enabled, and the conditions and operator of the last run.
    /// </summary>
    public class TTestInfo
    {
        public TProcessTestSettings ProcessSetting { get; set; }

        /// <summary>
        /// The contact settings list is never null. It starts empty, and a null assignment becomes
        /// an empty list.
        /// </summary>
        private List<TContactTestSettings> _contactTestSettingList = new List<TContactTestSettings>();

        public List<TContactTestSettings> ContactTestSettingList
        {
            get { return _contactTestSettingList; }
            set { _contactTestSettingList = value ?? new List<TContactTestSettings>(); }
        }

        public TStandardSettings StandardSettings { get; set; }

        public bool IndicationEnable { get; set; }

        public bool ContactEnable { get; set; }

        public bool AnalogEnable { get; set; }

        public float Temperature { get; set; }

        public TemperatureUnit TemperatureUnit { get; set; }

        public int Humidity { get; set; }

        public string Operator { get; set; }

        public DateTime? ExecuteDateTime { get; set; }

        /// <summary>
        /// The indication test is on; contact and analog tests are off.
        /// </summary>
        public TTestInfo(TProcessTestSettings processSetting, TStandardSettings standardSettings)
        {
            ProcessSetting = processSetting;
            StandardSettings = standardSettings;
            IndicationEnable = true;
            // The defaults are 25 in Celsius and humidity 60. ContactEnable and AnalogEnable stay
            // false, and ExecuteDateTime is set to the time of creation.
            Temperature = 25;
            TemperatureUnit = TemperatureUnit.C;
            Humidity = 60;
            Operator = string.Empty;
            ExecuteDateTime = DateTime.Now;
        }

        /// <summary>
        /// The contact test is on when contact settings are given.
        /// </summary>
        public TTestInfo(TProcessTestSettings processSetting, TStandardSettings standardSettings, List<TContactTestSettings> contactSettings)
            : this(processSetting, standardSettings)
        {
            // The given list is copied, so later changes by the caller do not affect this object.
            // Null gives an empty list.
            ContactTestSettingList = contactSettings == null ? null : new List<TContactTestSettings>(contactSettings);
            // The contact test turns on only when at least one setting was given. For example, two
            // settings give true, and null or an empty list gives false.
            ContactEnable = ContactTestSettingList.Count > 0;
        }

        /// <summary>
        /// This constructor does not go through the public ones, so none of their defaults apply.
        /// Every value, including a null ExecuteDateTime, comes from the stored data.
        /// </summary>
        internal TTestInfo(DITestInfo diTestInfo)
        {
            // A missing process setting stays null rather than being replaced by a default.
            ProcessSetting = diTestInfo.ProcessTestSetting == null ? null : new TProcessTestSettings(diTestInfo.ProcessTestSetting);
            ContactTestSettingList = TContactTestSettings.Convert(diTestInfo.ContactTestSettingList);
            StandardSettings = diTestInfo.StandardSettings;
            IndicationEnable = diTestInfo.IndicationEnable;
            ContactEnable = diTestInfo.ContactEnable;
            AnalogEnable = diTestInfo.AnalogEnable;
            Temperature = diTestInfo.Temperature;
            // The unit is stored as an id and turned back into a TemperatureUnit through
            // TemperatureUnit.Parse.
            TemperatureUnit = TemperatureUnit.Parse(diTestInfo.TemperatureUnitId);
            Humidity = diTestInfo.Humidity;
            Operator = diTestInfo.Operator;
            ExecuteDateTime = diTestInfo.ExecuteDateTime;
        }

        /// <summary>
        /// Null maps to null, so a task without test info saves without a check.
        /// </summary>
        public static implicit operator DITestInfo(TTestInfo testInfo)
        {
            return testInfo == null ? null : new DITestInfo(testInfo);
        }

        public static implicit operator TTestInfo(DITestInfo diTestInfo)
        {
            return diTestInfo == null ? null : new TTestInfo(diTestInfo);
        }
    }
}
