/*
 * Buffers a stream of readings and judges them. Add appends a reading under a lock and drops the
 * oldest one once the count passes EnoughCount. CurrentValue averages the most recent readings,
 * and IsStable fits a least-squares line over the whole buffer to decide whether the readings have
 * stopped drifting. Every reader copies the list inside the same lock and then computes outside
 * it.
 */
using System;
using System.Collections.Generic;
using DRADETO.Core;
using SelreFen.IO.Log;
using DRADETO.UI.Components;
using DRADETO.UI.Base;
using System.Windows.Forms;
using DRADETO.Windows.Forms;
using SelreFen.Conversion;

namespace DRADETO.UI.Setup.Service.ControllerCal
{
    public class DataAcquisitionClass
    {
        /// <summary>
        /// Size of the averaging window for CurrentValue: with 600 readings held, only the newest
        /// 60 are averaged.
        /// </summary>
        private const int RE_CURRENT_COUNT = 60;

        /// <summary>
        /// Guards currentData between Add, Clear and the snapshot copies.
        /// </summary>
        object locker = new object();
        List<double> currentData = new List<double>();
        int startIndex = 0;

        private int enoughCount = 600;
        public int EnoughCount
        {
            get { return enoughCount; }
            set { enoughCount = value; }
        }

        public bool IsCountEnough
        {
            get
            {
                if (currentData == null) return false;
                return currentData.Count >= EnoughCount;
            }
        }

        private int _decimals = 3;
        public int Decimals
        {
            get { return _decimals; }
            set { _decimals = value; }
        }

        public double CurrentValue
        {
            get {
                if (currentData.Count > 0)
                {
                    double[] ybuf;
                    double[] ydat;
                    lock (locker)
                    {
                        ydat = currentData.ToArray();
                        ybuf = new double[ydat.Length];
                        Array.Copy(ydat, ybuf, ybuf.Length);
                    }
                    double sum = 0;
                    double ave = 0;
                    // Fewer than 60 readings, for example 45, are averaged as a whole; otherwise
                    // only the last 60 are.
                    if (ybuf.Length < RE_CURRENT_COUNT)
                    {
                        for (int i = 0; i < ybuf.Length; i++)
                        {
                            sum += ybuf[i];
                        }
                        ave = sum / ybuf.Length;
                    }
                    else
                    {
                        for (int i = ybuf.Length - RE_CURRENT_COUNT; i < ybuf.Length; i++)
                        {
                            sum += ybuf[i];
                        }
                        ave = sum / RE_CURRENT_COUNT;
                    }
                    return ave;
                }
                else return double.NaN;
            }
        }

        public string CurrentValueText
        {
            get
            {
                // With no readings CurrentValue is NaN, which is shown as six dashes.
                if (double.IsNaN(CurrentValue)) return new string('-', 6);
                return TextConverter.Format(CurrentValue, Decimals);
            }
        }

        public void Add(double value)
        {
            lock (locker)
            {
                currentData.Add(value);
                // Only one value is removed per call, so the list stays at EnoughCount as long as
                // EnoughCount is not lowered.
                if (currentData.Count > EnoughCount)
                {
                    currentData.RemoveAt(0);
                }
            }
        }

        public void Clear()
        {
            lock (locker)
            {
                currentData.Clear();
            }
        }

        public DataAcquisitionClass(int decimals,int enoughCount)
        {
            _decimals = decimals;
            this.EnoughCount = enoughCount;
        }

        public int GetValueCount()
        {
            return currentData.Count;
        }

        /// <summary>
        /// Returns false on an empty buffer; with isCheckTarget it also needs the mean of all
        /// buffered readings to be within 0.1 of targetValue.
        /// </summary>
        public bool IsStable(double tolerance, bool isCheckTarget, double targetValue)
        {
            bool isStable = false;
            double[] ydat = new double[] { };
            double[] buf;
            lock (locker)
            {
                buf = currentData.ToArray();
                ydat = new double[buf.Length];
                Array.Copy(buf, ydat, ydat.Length);
            }

            if (ydat.Length > 0)
            {
                isStable = IsSteady(ydat, EnoughCount, tolerance);
            }

            if (isCheckTarget)
            {
                double sum = 0;
                for (int i = 0; i < ydat.Length; i++)
                {
                    sum += ydat[i];
                }
                double value = sum / ydat.Length;
                // On an empty buffer the mean is NaN, so the comparison is false and the result
                // stays false.
                isStable = isStable && Math.Abs(value - targetValue) <= 0.1;
            }

            return isStable;
        }

        /// <summary>
        /// Steady only when the buffer holds at least enoughCount values and the fitted slope per
        /// sample, times enoughCount, stays below dy_lmt; for example, enoughCount 600 and dy_lmt
        /// 0.06 allow 0.0001 per sample.
        /// </summary>
        private static bool IsSteady(double[] ybuf, int enoughCount, double dy_lmt)
        {
            if (ybuf.Length < 2) return false;
            if (ybuf.Length < enoughCount) return false;

            int n = ybuf.Length;
            // Sums for x = -i: sx = -n(n-1)/2, where the integer division is exact because n(n-1)
            // is even; ssx = n(n-1)(2n-1)/6 is the sum of i²; delt is the regression denominator
            // n·ssx - sx².
            double sx = -n * (n - 1) / 2;
            double ssx = sx * (2 * n - 1) / -3.0;
            double delt = ssx * n - sx * sx;
            double sxy = 0.0;
            double sy = 0.0;

            for (int i = 0; i < n; i++)
            {
                sxy += ybuf[i] * -i;
                sy += ybuf[i];
            }
            // Least-squares slope against x = -i; its sign is flipped relative to sample order,
            // but only its magnitude is tested.
            double bb = (n * sxy - sx * sy) / delt;

            return Math.Abs(bb) < dy_lmt / enoughCount;
        }
    }
}
