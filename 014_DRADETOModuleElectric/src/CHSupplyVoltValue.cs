/*
 * Plain container for supply voltage readings from two channel groups and several positive and
 * negative rails. Each reading starts at NaN and is stored exactly as assigned, with no range
 * checks.
 */
namespace DRADETO.Module.Electric {
    public class CHSupplyVoltValue {
        /// <summary>
        /// The NaN default tells a rail that was never assigned apart from one measured at 0 V.
        /// </summary>
        private float chaV24Value = float.NaN;
        public float ChaV24Value {
            get { return this.chaV24Value; }
            set { this.chaV24Value = value; }
        }

        private float chbV24Value = float.NaN;
        public float ChbV24Value {
            get { return this.chbV24Value; }
            set { this.chbV24Value = value; }
        }

        private float positiveV2_5 = float.NaN;
        public float PositiveV2_5 {
            get { return this.positiveV2_5; }
            set { this.positiveV2_5 = value; }
        }

        private float negativeV2_5 = float.NaN;
        public float NegativeV2_5 {
            get { return this.negativeV2_5; }
            set { this.negativeV2_5 = value; }
        }

        private float positiveV5 = float.NaN;
        public float PositiveV5 {
            get { return this.positiveV5; }
            set { this.positiveV5 = value; }
        }

        private float negativeV5 = float.NaN;
        public float NegativeV5 {
            get { return this.negativeV5; }
            set { this.negativeV5 = value; }
        }

        private float _V5_8 = float.NaN;
        /// <summary>
        /// 格栅电源的电压
        /// </summary>
        public float V5_8 {
            get { return this._V5_8; }
            set { this._V5_8 = value; }
        }

    }
}
