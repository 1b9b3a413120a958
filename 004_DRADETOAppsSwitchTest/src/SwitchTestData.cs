using System;
using System.Collections.Generic;

using DRADETO.Core.Module;

namespace DRADETO.Apps.SwitchTest
{
    /// <summary>
    /// The switch points recorded per channel, one entry per recording leg (null where the switch did
    /// not act), with the contact types and the nominal setpoints the user gives afterwards.
    /// </summary>
    public class SwitchTestData
    {
        public SwitchTestData()
        {
            this.ChaSwitchData = new List<SwitchPoint>();
            this.ChbSwitchData = new List<SwitchPoint>();
        }

        public List<SwitchPoint> ChaSwitchData { get; set; }

        public List<SwitchPoint> ChbSwitchData { get; set; }

        /// <summary>
        /// Contact type of the CH1 switch.
        /// </summary>
        public SwitchNormalType Type { get; set; }

        /// <summary>
        /// Contact type of the CH2 switch.
        /// </summary>
        public SwitchNormalType CH2Type { get; set; }

        public bool ChaSetpointEnable { get; set; }

        public float ChaSetpoint { get; set; }

        public bool ChbSetpointEnable { get; set; }

        public float ChbSetpoint { get; set; }

        public float GetChaSetpointError(float setpoint, int stroke)
        {
            return GetSetpointError(this.ChaSwitchData, this.Type, setpoint, stroke);
        }

        public float GetChbSetpointError(float setpoint, int stroke)
        {
            return GetSetpointError(this.ChbSwitchData, this.CH2Type, setpoint, stroke);
        }

        public float GetChaDeadband(int stroke)
        {
            return GetDeadband(this.ChaSwitchData, stroke);
        }

        public float GetChbDeadband(int stroke)
        {
            return GetDeadband(this.ChbSwitchData, stroke);
        }

        /// <summary>
        /// Mean action temperature minus the setpoint. The action is the switch's own one: close for a
        /// normally open switch, open for a normally closed one; with the up stroke only every recorded
        /// action counts. NaN without such actions.
        /// </summary>
        private static float GetSetpointError(List<SwitchPoint> points, SwitchNormalType type, float setpoint, int stroke)
        {
            SwitchStatus action = type == SwitchNormalType.NO ? SwitchStatus.Close : SwitchStatus.Open;
            double sum = 0;
            int count = 0;
            foreach (SwitchPoint p in points)
            {
                if (p != null && (stroke == 0 || p.Status == action))
                {
                    sum += p.SwitchValue;
                    count++;
                }
            }
            return count == 0 ? float.NaN : (float)(sum / count - setpoint);
        }

        /// <summary>
        /// The hysteresis: the distance between the mean close and the mean open temperature. The up
        /// stroke alone gives no open and close pair, so the deadband is NaN then.
        /// </summary>
        private static float GetDeadband(List<SwitchPoint> points, int stroke)
        {
            if (stroke == 0)
            {
                return float.NaN;
            }
            double closeSum = 0, openSum = 0;
            int closeCount = 0, openCount = 0;
            foreach (SwitchPoint p in points)
            {
                if (p == null)
                {
                    continue;
                }
                if (p.Status == SwitchStatus.Close)
                {
                    closeSum += p.SwitchValue;
                    closeCount++;
                }
                else
                {
                    openSum += p.SwitchValue;
                    openCount++;
                }
            }
            if (closeCount == 0 || openCount == 0)
            {
                return float.NaN;
            }
            return (float)Math.Abs(closeSum / closeCount - openSum / openCount);
        }
    }
}
