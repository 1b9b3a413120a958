/*
 * Holds one channel's reading as a main value and a cold value. Each has a raw twin, and a flag
 * (IsWithRaw) marks whether the raw values are filled. The two main values are normalised when
 * written. The raw values keep exactly what is assigned.
 */
using DRADETO.Module.Electric;
namespace DRADETO.Module.Electric {
    public class CHMeasureValue {
        /// <summary>
        /// Starts as NaN. The setter never stores NaN, so NaN here means Value was never assigned.
        /// </summary>
        private float _value = float.NaN;
        public float Value {
            get {
                return this._value;
            }
            set {
                // Any input that is 10000 or more, NaN, or infinite of either sign is stored as
                // positive infinity. For example, 12000 and negative infinity both become +∞,
                // while 9999.9 is kept.
                if (value >= 10000.0 || float.IsNaN(value) || float.IsInfinity(value))
                {
                    this._value = float.PositiveInfinity;
                }
                else
                    this._value = value;
            }
        }

        private float _coldValue = float.NaN;
        public float ColdValue {
            get {
                return this._coldValue;
            }
            set {
                // This uses the same rule as Value, so ColdValue can hold only finite values below
                // 10000, or +∞, once it has been set.
                if (value >= 10000.0 || float.IsNaN(value) || float.IsInfinity(value)) {
                    this._coldValue = float.PositiveInfinity;
                }
                else
                    this._coldValue = value;
            }
        }

        private float _valueRaw = float.NaN;
        public float ValueRaw {
            get {
                return this._valueRaw;
            }
            set {
                // This setter does no normalisation, so NaN, infinities and large readings pass
                // through unchanged.
                this._valueRaw = value;
            }
        }

        private float _coldValueRaw = float.NaN;
        public float ColdValueRaw {
            get {
                return this._coldValueRaw;
            }
            set {
                this._coldValueRaw = value;
            }
        }

        private bool _isRaw = false;
        public bool IsWithRaw {
            get {
                return this._isRaw;
            }
            set {
                this._isRaw = value;
            }
        }
    }
}
