// Stand-in for the ZennoVex.Nimbus driver runtime: only what the weaver looks up or its injected
// code calls, plus the constructor and Dispose a driver needs to open and close a session.
// There is no instrument I/O: the instrument model comes from the options' DriverSetup
// ("Model=...") or from the driver's InstrumentModelsAttribute default.
using System;
using System.Collections.Generic;
using System.Linq;
using System.Threading;

namespace ZennoVex.Nimbus
{
    /// <summary>
    /// Base of a driver class: the root node, which holds the session, its lock and its cache.
    /// </summary>
    public abstract class Driver : DriverNode, IDisposable
    {
        /// <param name="resourceName">Unused: there is no instrument to open.</param>
        /// <param name="idQuery">Unused: there is no instrument to query.</param>
        /// <param name="reset">Unused: there is no instrument to reset.</param>
        /// <param name="options">"Cache=, RangeCheck=, Simulate=, QueryInstrumentStatus=" and a
        /// trailing "DriverSetup=..." (see InitOptions).</param>
        protected Driver(string resourceName, bool idQuery, bool reset, string options)
        {
            this.Root = this;
            this.ValueCache = new Cache();
            this.SessionLock = new ReentrantLock();
            InitOptions initOptions = new InitOptions(options);
            this.SessionInfo = new SessionInfo(initOptions, GetInstrumentModel(initOptions));
        }

        internal SessionInfo SessionInfo { get; private set; }

        internal Cache ValueCache { get; private set; }

        internal ReentrantLock SessionLock { get; private set; }

        internal bool IsDisposed { get; private set; }

        /// <summary>
        /// Returns and clears the instrument's next pending error, or null when there is none;
        /// polled after driver members when the session queries instrument status.
        /// </summary>
        protected internal virtual string ReadInstrumentError()
        {
            return null;
        }

        public void Dispose()
        {
            this.IsDisposed = true;
            this.ValueCache.Clear();
        }

        private string GetInstrumentModel(InitOptions initOptions)
        {
            string model = initOptions.DriverSetupValue("Model");
            if (!string.IsNullOrEmpty(model))
            {
                return model;
            }
            InstrumentModelsAttribute modelsAttribute = this.GetType().Assembly.GetTypes()
                .SelectMany(t => t.GetCustomAttributes(typeof(InstrumentModelsAttribute), false))
                .Cast<InstrumentModelsAttribute>()
                .FirstOrDefault();
            return (modelsAttribute == null) ? string.Empty : modelsAttribute.DefaultModelForSimulation;
        }

        /// <summary>
        /// The session's property value cache, keyed by node and property name.
        /// </summary>
        public sealed class Cache
        {
            private readonly Dictionary<KeyValuePair<DriverNode, string>, object> entries = new Dictionary<KeyValuePair<DriverNode, string>, object>();

            internal bool TryGet(DriverNode node, string property, out object value)
            {
                lock (this.entries)
                {
                    return this.entries.TryGetValue(new KeyValuePair<DriverNode, string>(node, property), out value);
                }
            }

            internal void Set(DriverNode node, string property, object value)
            {
                lock (this.entries)
                {
                    this.entries[new KeyValuePair<DriverNode, string>(node, property)] = value;
                }
            }

            internal void Invalidate(string property)
            {
                lock (this.entries)
                {
                    foreach (KeyValuePair<DriverNode, string> key in this.entries.Keys.Where(k => k.Value == property).ToList())
                    {
                        this.entries.Remove(key);
                    }
                }
            }

            internal void Clear()
            {
                lock (this.entries)
                {
                    this.entries.Clear();
                }
            }
        }

        /// <summary>
        /// The session lock: reentrant for the thread holding it; each acquisition is released by
        /// disposing the object it returns.
        /// </summary>
        internal sealed class ReentrantLock
        {
            private readonly object monitor = new object();

            internal IDisposable Acquire(TimeSpan maxTime)
            {
                if (!Monitor.TryEnter(this.monitor, maxTime))
                {
                    throw new TimeoutException(string.Format("The session lock was not acquired within {0}.", maxTime));
                }
                return new Holder(this.monitor);
            }

            private sealed class Holder : IDisposable
            {
                private object monitor;

                internal Holder(object monitor)
                {
                    this.monitor = monitor;
                }

                public void Dispose()
                {
                    object held = Interlocked.Exchange(ref this.monitor, null);
                    if (held != null)
                    {
                        Monitor.Exit(held);
                    }
                }
            }
        }
    }
}
