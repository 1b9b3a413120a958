/*
 * Holds the runtime position of a step run (points, index, repeat, stroke) and raises an event
 * whenever its progress state changes.
 */
namespace DRADETO.Apps.StepTest
{
    public class StepRuntimeParam
    {
        public event AutoStepStateChangedHandler OnStepStateChanged;
        public double[] StepPoints
        {
            set { _stepPoints = value; }
            get { return _stepPoints; }
        }

        public int CurrentIndex
        {
            set { _currentIndex = value; }
            get { return _currentIndex; }
        }

        public int RepeatIndex 
        {
            set { _repeatIndex = value; }
            get { return _repeatIndex; }
        }
        public int Stroke
        {
            set { _stroke = value; }
            get { return _stroke; }
        }

        public bool IsUp
        {
            get
            {
                bool ret = false;
                // Stroke 1 is always up; stroke 0 treats the second half of StepPoints as up; any
                // other stroke is down.
                if (Stroke == 1)
                    ret = true;
                else if (Stroke == 0)
                {
                    // Needs StepPoints set. With 6 points the half is 3: index 2 gives 3 > 3,
                    // false; index 3 gives 4 > 3, true.
                    if (CurrentIndex + 1 > StepPoints.Length / 2)
                        ret = true;

                    else
                        ret = false;
                }

                return ret;
            }
        }

        public AutoStepProgress State
        {
            set
            {
                // Reassigning the same state raises no event, so handlers see only real
                // transitions.
                if (_state != value)
                {
                    this._state = value;

                    if (OnStepStateChanged != null)
                    {
                        OnStepStateChanged(this._state);
                    }
                }
            }
            get
            {
                return _state;
            }
        }

        private double[] _stepPoints = null;
        private int _currentIndex;
        /// <summary>
        /// Repeat counting starts at 1.
        /// </summary>
        private int _repeatIndex = 1;
        private int _stroke;
        private AutoStepProgress _state = AutoStepProgress.None;

    }
}
