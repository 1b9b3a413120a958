using System;
using System.Collections.Generic;
using SelreFen.Application.Core;
using DRADETO.Documenting.TxFunctions;
using DRADETO.Documenting.Types;

namespace DRADETO.Documenting.Errors
{
    /// <summary>
    /// The tolerance of an instrument made usable: its formulas read, the ranges and transfer
    /// function they apply to. Judges each test point (IError).
    /// </summary>
    public class TErrorInfo : IError
    {
        public TErrorDataInfo ErrorDataInfo { get; private set; }

        public TRange InputInfo { get; private set; }

        public TRange OutputInfo { get; private set; }

        public TXferFuncion XferFunction { get; private set; }

        /// <summary>
        /// One error per segment.
        /// </summary>
        public List<TBaseError> Errors { get; private set; }

        /// <summary>
        /// The largest tolerance anywhere in the range.
        /// </summary>
        public TValue MaxTolerance { get; private set; }

        /// <summary>
        /// True when the formulas are in the output's unit (and that differs from the input's):
        /// errors are then taken on the output side.
        /// </summary>
        public bool IsOutputSide
        {
            get
            {
                if (Errors.Count == 0 || OutputInfo == null || InputInfo == null) return false;
                string unit = Errors[0].UnitText;
                return unit == OutputInfo.UnitText && unit != InputInfo.UnitText;
            }
        }

        private TRange ErrorRange
        {
            get { return IsOutputSide ? OutputInfo : InputInfo; }
        }

        private TErrorInfo(TErrorDataInfo dataInfo, TRange inputInfo, TRange outputInfo, TXferFuncion xferFunction)
        {
            ErrorDataInfo = dataInfo;
            InputInfo = inputInfo;
            OutputInfo = outputInfo;
            XferFunction = xferFunction;
            Errors = TErrorHelper.ConvertErrorStrToBaseError(dataInfo.SegmentErrorStrs);
            MaxTolerance = GetMaxTolerance();
        }

        /// <summary>
        /// The error info of the data; null when there is no data or no formula.
        /// </summary>
        public static TErrorInfo ParseDataInfo(TErrorDataInfo dataInfo, TRange inputInfo, TRange outputInfo, TXferFuncion xferFunction)
        {
            if (dataInfo == null || dataInfo.SegmentErrorStrs == null || dataInfo.SegmentErrorStrs.Length == 0)
                return null;
            return new TErrorInfo(dataInfo, inputInfo, outputInfo, xferFunction);
        }

        /// <summary>
        /// The error of the segment holding t: below the first point the first, above the last
        /// the last.
        /// </summary>
        public TBaseError GetError(double t)
        {
            double[] points = ErrorDataInfo.SegmentPoints;
            int index = 0;
            if (points != null)
            {
                for (int i = 1; i < points.Length - 1; i++)
                {
                    if (t > points[i]) index = i;
                }
            }
            return Errors[Math.Min(index, Errors.Count - 1)];
        }

        /// <summary>
        /// The tolerance at t, in the formulas' unit.
        /// </summary>
        public double GetTolerance(double t)
        {
            TRange range = ErrorRange;
            double fullScale = range == null ? 0 : Math.Abs(range.Span);
            return GetError(t).GetTolerance(t, fullScale);
        }

        private TValue GetMaxTolerance()
        {
            List<double> places = new List<double>();
            if (ErrorDataInfo.SegmentPoints != null)
                places.AddRange(ErrorDataInfo.SegmentPoints);
            TRange range = ErrorRange;
            if (range != null)
            {
                places.Add(range.Lrv.Value);
                places.Add(range.Urv.Value);
            }
            double max = 0;
            foreach (double t in places)
                max = Math.Max(max, GetTolerance(t));
            int decimals = range == null ? Errors[0].Tolerance.Decimals : range.Decimals;
            return new TValue(max, decimals);
        }

        /// <summary>
        /// Judges a point: the reference (input) and the unit under test's (output) values are
        /// compared on the side the formulas are written for, through the transfer function;
        /// the point passes when the error is within the tolerance.
        /// </summary>
        public ErrorResult CalculateError(TValue setValue, TValue input, TValue output)
        {
            if (input == null || output == null || input.IsIllegalValue || output.IsIllegalValue)
                return ErrorResult.Undefined;

            double error;
            double t;
            int decimals;
            if (IsOutputSide)
            {
                double expected = XferFunction == null ? input.Value : XferFunction.GetOutput(input.Value);
                error = output.Value - expected;
                t = expected;
                decimals = output.Decimals;
            }
            else
            {
                double equivalent = XferFunction == null ? output.Value : XferFunction.GetInput(output.Value);
                error = equivalent - input.Value;
                t = input.Value;
                decimals = Math.Max(input.Decimals, output.Decimals);
            }
            // The error is judged as it is shown, at its decimals.
            error = Math.Round(error, Math.Min(Math.Max(decimals, 0), 15));
            double tolerance = GetTolerance(t);
            double deviation = ErrorEvaluation.GetErrorDeviation(-tolerance, tolerance, error);
            bool passed = Math.Abs(error) <= tolerance;
            return new ErrorResult(new TValue(error, decimals), new TValue(tolerance, decimals), deviation, passed);
        }
    }
}
