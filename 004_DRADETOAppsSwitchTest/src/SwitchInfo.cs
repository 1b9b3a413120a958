/*
 * Plain data holder for one switch test result; the constructor creates empty config and data
 * objects, so TestConfig and TestData are not null until a caller replaces them.
 */
using System;

namespace DRADETO.Apps.SwitchTest
{
    /// <summary>
    /// One stored switch test result.
    /// </summary>
    public class SwitchInfo
    {
        public SwitchInfo()
        {
            this.TestConfig = new SwitchTestConfig();
            this.TestData = new SwitchTestData();
        }

        public string Guid { get; set; }

        public string Name { get; set; }

        public string Operator { get; set; }

        public string Note { get; set; }

        public DateTime StartTime { get; set; }

        public SwitchTestConfig TestConfig { get; set; }

        public SwitchTestData TestData { get; set; }
    }
}
