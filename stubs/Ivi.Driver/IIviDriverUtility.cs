// Stand-in for the IVI shared component Ivi.Driver: only the members this project calls.
// The weaver looks up both Lock overloads so that a driver's implementation of them is not
// wrapped in an acquire of its own lock.
using System;

namespace Ivi.Driver
{
    /// <summary>
    /// Utility operations of a driver session: session locking.
    /// </summary>
    public interface IIviDriverUtility
    {
        /// <summary>
        /// Locks the session until the returned object is disposed.
        /// </summary>
        IDisposable Lock();

        /// <summary>
        /// Locks the session, waiting at most maxTime, until the returned object is disposed.
        /// </summary>
        IDisposable Lock(PrecisionTimeSpan maxTime);
    }
}
