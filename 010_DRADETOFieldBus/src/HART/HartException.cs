/*
 * Carries a HartError value, so a HART failure can be thrown and caught with its error attached.
 */
using System;

namespace DRADETO.FieldBus.HART
{
    public class HartException : Exception
    {
        private HartError _Error;

        public HartError Error
        {
            get { return _Error; }
            set { this._Error = value; }
        }

        public HartException(HartError hartError)
        {
            this._Error = hartError;
        }
    }
}
