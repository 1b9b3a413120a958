/*
 * Carries one HartError to event handlers; the error is set once in the constructor, is read-only
 * afterwards, and may be null.
 */
using System;

namespace DRADETO.FieldBus.HART
{
    public class HartErrorReceivedEventArgs : EventArgs
    {
        
        public HartError Error
        {
            get { return _Error; }
        }
        private readonly HartError _Error = null;

        public HartErrorReceivedEventArgs(HartError err)
        {
            _Error = err;
        }
    }

}
