// Stand-in for the IVI shared component Ivi.Driver: only the members this project calls.
// The weaver emits "new PrecisionTimeSpan(TimeSpan.FromMilliseconds(ms))" for a lock timeout;
// the driver runtime stand-in reads the span back with ToTimeSpan.
using System;

namespace Ivi.Driver
{
    /// <summary>
    /// A time span passed to driver lock calls.
    /// </summary>
    public sealed class PrecisionTimeSpan
    {
        private readonly TimeSpan span;

        public PrecisionTimeSpan(TimeSpan span)
        {
            this.span = span;
        }

        public TimeSpan ToTimeSpan()
        {
            return this.span;
        }
    }
}
