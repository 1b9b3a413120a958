/*
 * Holds one result point whose input and output values are averages of repeated readings, keeping
 * each reading's input and up to three output channels in per-reading lists. The first constructor
 * pre-sizes those lists with ReadingCount Undefined slots and puts the first reading in slot 0.
 * RecordProcessValuesForMultiReadings then fills later slots and recomputes InputValue and
 * OutputValue through Average. The second constructor and the implicit operators convert to and
 * from DIProcessResultPoint, and GetErrorResult hands SetValue, InputValue and OutputValue to an
 * IError.
 */
using System;
using System.Collections.Generic;
using DRADETO.Documenting.Runtime;
using DRADETO.Documenting.Serialization.DIResults;
using DRADETO.Documenting.Errors;
using SelreFen.Application.Core;

namespace DRADETO.Documenting.Results
{
    /// <summary>
    /// 带过程变量的检测结果点
    /// </summary>
    public class TProcessResultPoint :TResultPoint
    {
        #region Properties
        /// <summary>
        /// 读数次数
        /// </summary>
        public int ReadingCount { get; set; }

        /// <summary>
        /// 输入变量值
        /// </summary>
        TValue _InputValue = TValue.Undefined;

        /// <summary>
        /// 输入变量值
        /// </summary>
        public TValue InputValue
        {
            get { return _InputValue; }
            set { _InputValue = value; }
        }

        /// <summary>
        /// 输出变量值
        /// </summary>
        TValue _OutputValue = TValue.Undefined;

        /// <summary>
        /// 输出变量值
        /// </summary>
        public TValue OutputValue
        {
            get { return _OutputValue; }
            set { _OutputValue = value; }
        }

        /// <summary>
        /// The capacity of 6 only sizes the backing array; the lists grow past it as readings are
        /// added.
        /// </summary>
        public List<TValue> _InputProcessValues = new List<TValue>(6);

        /// <summary>
        /// 输入过程变量值
        /// </summary>
        public List<TValue> InputProcessValues
        {
            get { return _InputProcessValues; }
            set { _InputProcessValues = value; }
        }

        public List<TValue> _OutputProcessValues = new List<TValue>(6);

        /// <summary>
        /// 输出过程变量值
        /// </summary>
        public List<TValue> OutputProcessValues
        {
            get { return _OutputProcessValues; }
            set { _OutputProcessValues = value; }
        }

        /// <summary>
        /// 第一输出过程变量值
        /// </summary>
        public TValue FirstOutputProcessValue
        {
            get
            {
                // Gives reading 0 of the first output channel, or Undefined when no readings are
                // stored.
                if (OutputProcessValues.Count > 0)
                    return OutputProcessValues[0];
                else
                    return TValue.Undefined;
            }
        }

        List<TValue> _SecondOutputProcessValues = new List<TValue>(6);

        /// <summary>
        /// 第二输出过程变量值
        /// </summary>
        public List<TValue> SecondOutputProcessValues
        {
            get { return _SecondOutputProcessValues; }
            set { _SecondOutputProcessValues = value; }
        }

        List<TValue> _ThirdOutputProcessValues = new List<TValue>(6);

        /// <summary>
        /// 第三输出过程变量值
        /// </summary>
        public List<TValue> ThirdOutputProcessValues
        {
            get { return _ThirdOutputProcessValues; }
            set { _ThirdOutputProcessValues = value; }
        }

        protected override bool IsEmpty
        {
            get
            {
                // A point counts as empty when its input is Undefined or NaN; output emptiness is
                // checked separately through IsOutputEmpty.
                return InputValue == TValue.Undefined || InputValue.IsNaN;
            }
        }

        /// <summary>
        /// 判定输出值是否为空
        /// </summary>
        public bool IsOutputEmpty
        {
            get
            {
                return OutputValue == TValue.Undefined || OutputValue.IsNaN;
            }
        }

        #endregion
        /// <summary>
        /// outputValues must hold at least one value, since index 0 is read without a check;
        /// OutputValue is always the first channel.
        /// </summary>
        public TProcessResultPoint(TProcessRunningPoint runningPoint, TValue inputValue, params TValue[] outputValues)
              : base(runningPoint)
        {
            ReadingCount = runningPoint.ReadingCount;
            InputValue = inputValue;
            OutputValue = outputValues[0];
            int length = outputValues.Length;
            // The number of output values decides which channel lists get slots: one fills only
            // the first, two adds the second, three or more add the third, and values past three
            // are ignored. Example: ReadingCount 3 with two outputs gives input [in, U, U], output
            // [out0, U, U], second [out1, U, U] and an empty third list. With ReadingCount 0 all
            // lists stay empty.
            if (ReadingCount >= 1)
            {
                for (int loop = 0; loop < ReadingCount; loop++)
                {
                    InputProcessValues.Add(TValue.Undefined);
                    OutputProcessValues.Add(TValue.Undefined);
                    if (length == 2)
                        SecondOutputProcessValues.Add(TValue.Undefined);
                    else if (length >= 3)
                    {
                        SecondOutputProcessValues.Add(TValue.Undefined);
                        ThirdOutputProcessValues.Add(TValue.Undefined);
                    }
                }
                InputProcessValues[0] = InputValue;
                OutputProcessValues[0] = OutputValue;
                if (length == 2)
                    SecondOutputProcessValues[0] = outputValues[1];
                else if (length >= 3)
                {
                    SecondOutputProcessValues[0] = outputValues[1];
                    ThirdOutputProcessValues[0] = outputValues[2];
                }
            }
        }

        /// <summary>
        /// 由序列化的结果点构造
        /// </summary>
        /// <param name="resultPoint"></param>
        public TProcessResultPoint(DIProcessResultPoint resultPoint)
            : base(resultPoint)
        {
            ReadingCount = resultPoint.ReadingCount;
            InputValue = new TValue(resultPoint.InputValue, resultPoint.InputDecimals);
            OutputValue = new TValue(resultPoint.OutputValue, resultPoint.OutputDecimals);
            ProcessDirection = resultPoint.ProcessDirection;
            // Unlike the runtime constructor, nothing is pre-sized here; each list is rebuilt only
            // when its values and decimals arrays are both present and of equal length, otherwise
            // it stays empty.
            if (resultPoint.InputProcessValues != null
                   && resultPoint.InputProccessDecimals != null
                    && resultPoint.InputProcessValues.Length == resultPoint.InputProccessDecimals.Length)
            {
                for (int i = 0; i < resultPoint.InputProcessValues.Length; i++)
                {
                    InputProcessValues.Add(new TValue(resultPoint.InputProcessValues[i], resultPoint.InputProccessDecimals[i]));
                }
            }
            if (resultPoint.OutputProcessValues != null
                  && resultPoint.OutputProccessDecimals != null
                   && resultPoint.OutputProcessValues.Length == resultPoint.OutputProccessDecimals.Length)
            {
                for (int i = 0; i < resultPoint.OutputProcessValues.Length; i++)
                {
                    OutputProcessValues.Add(new TValue(resultPoint.OutputProcessValues[i], resultPoint.OutputProccessDecimals[i]));
                }
            }
            if (resultPoint.SecondOutputProcessValues != null
                  && resultPoint.SecondOutputProccessDecimals != null
                   && resultPoint.SecondOutputProcessValues.Length == resultPoint.SecondOutputProccessDecimals.Length)
            {
                for (int i = 0; i < resultPoint.SecondOutputProcessValues.Length; i++)
                {
                    SecondOutputProcessValues.Add(new TValue(resultPoint.SecondOutputProcessValues[i], resultPoint.SecondOutputProccessDecimals[i]));
                }
            }
            if (resultPoint.ThirdOutputProcessValues != null
                  && resultPoint.ThirdOutputProccessDecimals != null
                   && resultPoint.ThirdOutputProcessValues.Length == resultPoint.ThirdOutputProccessDecimals.Length)
            {
                for (int i = 0; i < resultPoint.ThirdOutputProcessValues.Length; i++)
                {
                    ThirdOutputProcessValues.Add(new TValue(resultPoint.ThirdOutputProcessValues[i], resultPoint.ThirdOutputProccessDecimals[i]));
                }
            }
        }

        /// <summary>
        /// Ignores any readingIndex outside 0 to ReadingCount - 1. With several readings it writes
        /// the values at readingIndex and re-averages InputValue and OutputValue; with a single
        /// reading it sets them directly.
        /// </summary>
        public void RecordProcessValuesForMultiReadings(int readingIndex, TValue input,params TValue[] outputs)
        {
            if (readingIndex >= 0 && readingIndex < ReadingCount)
            {
                if (ReadingCount > 1)
                {
                    if (readingIndex < InputProcessValues.Count)
                        InputProcessValues[readingIndex] = input;
                    else
                    {
                        // Pads gaps so the new value lands exactly at readingIndex: with Count 1
                        // and index 3, Undefined goes to slots 1 and 2, then the input to slot 3.
                        for (int i = InputProcessValues.Count; i < readingIndex; i++)
                            InputProcessValues.Add(TValue.Undefined);
                        InputProcessValues.Add(input);
                    }
                    // The second and third lists are written by index here, so they need a slot at
                    // readingIndex, as the first constructor gives them when it saw the same
                    // number of outputs.
                    if (readingIndex < OutputProcessValues.Count)
                    {
                        OutputProcessValues[readingIndex] = outputs[0];
                        if (outputs.Length == 2)
                            SecondOutputProcessValues[readingIndex] = outputs[1];
                        else if (outputs.Length >= 3)
                        {
                            SecondOutputProcessValues[readingIndex] = outputs[1];
                            ThirdOutputProcessValues[readingIndex] = outputs[2];
                        }   
                    }
                    else
                    {
                        // The second and third lists are appended without padding, so they reach
                        // readingIndex only if they were as long as the first output list.
                        for (int i = OutputProcessValues.Count; i < readingIndex; i++)
                            OutputProcessValues.Add(TValue.Undefined);
                        OutputProcessValues.Add(outputs[0]);
                        if (outputs.Length == 2)
                            SecondOutputProcessValues.Add(outputs[1]);
                        else if (outputs.Length >= 3)
                        {
                            SecondOutputProcessValues.Add(outputs[1]);
                            ThirdOutputProcessValues.Add(outputs[2]);
                        }   
                    }                  
                    // Only legal entries are averaged, so unfilled Undefined slots do not pull the
                    // mean down: inputs [1.0, U, 3.0] give 2.0.
                    InputValue = Average(InputProcessValues);
                    OutputValue = Average(OutputProcessValues);
                }
                else
                {
                    // Here ReadingCount is exactly 1, because the outer check rules out 0, so the
                    // test below always passes; it appends one more Undefined slot to each list
                    // and then overwrites slot 0 with this reading.
                    InputValue = input;
                    OutputValue = outputs[0];
                    int length = outputs.Length;
                    if (ReadingCount >= 1)
                    {
                        for (int loop = 0; loop < ReadingCount; loop++)
                        {
                            InputProcessValues.Add(TValue.Undefined);
                            OutputProcessValues.Add(TValue.Undefined);
                            if (length == 2)
                                SecondOutputProcessValues.Add(TValue.Undefined);
                            else if (length >= 3)
                            {
                                SecondOutputProcessValues.Add(TValue.Undefined);
                                ThirdOutputProcessValues.Add(TValue.Undefined);
                            }
                        }
                        InputProcessValues[0] = InputValue;
                        OutputProcessValues[0] = OutputValue;
                        if (length == 2)
                            SecondOutputProcessValues[0] = outputs[1];
                        else if (length >= 3)
                        {
                            SecondOutputProcessValues[0] = outputs[1];
                            ThirdOutputProcessValues[0] = outputs[2];
                        }
                    }
                }
            }    
        }

        public string[] ToValueTexts(int readingIndex)
        {
            // Returns the set value, this reading's input and its first output as text, or null
            // when readingIndex is not below both ReadingCount and the number of stored inputs.
            if(readingIndex<ReadingCount && readingIndex < InputProcessValues.Count)
           {
            return new string[] { 
                                SetValue.ToString(), 
                                InputProcessValues[readingIndex].ToString(), 
                                OutputProcessValues[readingIndex].ToString() }; 
           }
            else
                return null;
           }

        /// <summary>
        /// Sums every entry not flagged illegal and divides by their count. The decimals come from
        /// the last legal entry, so the starting 15 never reaches a result. An empty or all-illegal
        /// list gives Undefined.
        /// </summary>
        TValue Average(List<TValue> list)
        {
            int count = 0;
            double sum = 0;
            int decimals = 15;
            foreach (TValue d in list)
            {
                if (!d.IsIllegalValue)
                {
                    sum += d;
                    decimals = d.Decimals;
                    count++;
                }
            }
            return count > 0 ? new TValue(sum / count, decimals) : TValue.Undefined;
        }

        public override ErrorResult GetErrorResult(IError iError)
        {
            // Uses the averaged input and output, not the individual readings.
            return iError.CalculateError(SetValue, InputValue, OutputValue);
        }

        protected override DIResultPoint ConverToDIResultPoint()
        {
            // The cast runs the implicit operator below, which builds a new DIProcessResultPoint
            // from this point.
            return (DIProcessResultPoint)this;
        }

        public static implicit operator TProcessResultPoint(DIProcessResultPoint diProcessResultPoint)
        {
            // Both conversion operators assert a non-null argument through TaskException.Assert
            // before they build a new object.
            TaskException.Assert(diProcessResultPoint != null, "DIProcessResultPoint should not be null.");
            return new TProcessResultPoint(diProcessResultPoint);
        }

        public static implicit operator DIProcessResultPoint(TProcessResultPoint resultPoint)
        {
            TaskException.Assert(resultPoint != null, "TProcessResultPoint should not be null.");
            return new DIProcessResultPoint(resultPoint);
        }
    }
}
