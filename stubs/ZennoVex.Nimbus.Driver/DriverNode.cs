// Stand-in for the ZennoVex.Nimbus driver runtime: only the members the weaver looks up or its
// injected code calls. The cache members take no key: they serve the property whose accessor
// called them, found from the calling stack frame, for this node.
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Diagnostics;
using System.Globalization;
using System.Linq;
using System.Reflection;
using System.Runtime.CompilerServices;
using Ivi.Driver;

namespace ZennoVex.Nimbus
{
    /// <summary>
    /// Base of the driver class and of its child nodes; every node shares the session of its
    /// driver.
    /// </summary>
    public abstract class DriverNode : IDriverNode
    {
        /// <summary>
        /// Used by the driver class itself, which is its own root.
        /// </summary>
        internal DriverNode()
        {
        }

        protected DriverNode(DriverNode parent)
        {
            if (parent == null)
            {
                throw new ArgumentNullException("parent");
            }
            this.Root = parent.Root;
        }

        internal Driver Root { get; set; }

        public SessionInfo Session
        {
            get { return this.Root.SessionInfo; }
        }

        public void CheckDisposed()
        {
            if (this.Root.IsDisposed)
            {
                throw new ObjectDisposedException(this.Root.GetType().Name);
            }
        }

        /// <summary>
        /// Throws when the session queries instrument status and the instrument reports an error.
        /// </summary>
        public void PollInstrumentErrors()
        {
            InitOptions options = this.Session.InitOptions;
            if (!options.QueryInstrumentStatusEnabled || options.SimulationEnabled)
            {
                return;
            }
            string error = this.Root.ReadInstrumentError();
            if (!string.IsNullOrEmpty(error))
            {
                throw new InvalidOperationException(string.Format(CultureInfo.InvariantCulture, "The instrument reported an error: {0}", error));
            }
        }

        public IDisposable AcquireLock()
        {
            return this.Root.SessionLock.Acquire(System.Threading.Timeout.InfiniteTimeSpan);
        }

        public IDisposable AcquireLock(PrecisionTimeSpan maxTime)
        {
            return this.Root.SessionLock.Acquire(maxTime.ToTimeSpan());
        }

        public bool InstrumentIsModel(string model)
        {
            return string.Equals(this.Session.InstrumentModel, model, StringComparison.OrdinalIgnoreCase);
        }

        public bool InstrumentInFamily(string family)
        {
            string model = this.Session.InstrumentModel;
            return !string.IsNullOrEmpty(family) && model != null && model.StartsWith(family, StringComparison.OrdinalIgnoreCase);
        }

        [MethodImpl(MethodImplOptions.NoInlining)]
        public bool GetCacheValue(ref object value)
        {
            return this.Root.ValueCache.TryGet(this, CallingPropertyName(), out value);
        }

        [MethodImpl(MethodImplOptions.NoInlining)]
        public void UpdateCacheValue(object value)
        {
            this.Root.ValueCache.Set(this, CallingPropertyName(), value);
        }

        [MethodImpl(MethodImplOptions.NoInlining)]
        public bool CacheContainsValue(object value)
        {
            object cached;
            return this.Root.ValueCache.TryGet(this, CallingPropertyName(), out cached) && object.Equals(cached, value);
        }

        /// <summary>
        /// Clears the cached value of the named property on every node of the session.
        /// </summary>
        public void InvalidateCacheEntry(string key)
        {
            this.Root.ValueCache.Invalidate(key);
        }

        /// <summary>
        /// Converts the text of a SimulationAttribute default to the property type; no text gives
        /// the type's default value.
        /// </summary>
        public object GetDefaultValueForSimulation(Type type, string defaultValue)
        {
            if (string.IsNullOrEmpty(defaultValue))
            {
                return type.IsValueType ? Activator.CreateInstance(type) : null;
            }
            if (type.IsEnum)
            {
                return Enum.Parse(type, defaultValue);
            }
            return TypeDescriptor.GetConverter(type).ConvertFromString(null, CultureInfo.InvariantCulture, defaultValue);
        }

        /// <summary>
        /// The name of the property whose accessor called the caller of this method: frame 0 is
        /// this method, frame 1 the cache method, frame 2 the woven get_X or set_X.
        /// </summary>
        [MethodImpl(MethodImplOptions.NoInlining)]
        private static string CallingPropertyName()
        {
            string name = new StackFrame(2, false).GetMethod().Name;
            // Explicit interface implementations are named "Namespace.IFace.get_X".
            name = name.Substring(name.LastIndexOf('.') + 1);
            if (name.StartsWith("get_", StringComparison.Ordinal) || name.StartsWith("set_", StringComparison.Ordinal))
            {
                name = name.Substring(4);
            }
            return name;
        }

        public bool IsOneOf(MethodBase member, sbyte value, sbyte[] allowedValues) { return Array.IndexOf(allowedValues, value) >= 0; }
        public bool IsOneOf(MethodBase member, byte value, byte[] allowedValues) { return Array.IndexOf(allowedValues, value) >= 0; }
        public bool IsOneOf(MethodBase member, short value, short[] allowedValues) { return Array.IndexOf(allowedValues, value) >= 0; }
        public bool IsOneOf(MethodBase member, ushort value, ushort[] allowedValues) { return Array.IndexOf(allowedValues, value) >= 0; }
        public bool IsOneOf(MethodBase member, int value, int[] allowedValues) { return Array.IndexOf(allowedValues, value) >= 0; }
        public bool IsOneOf(MethodBase member, uint value, uint[] allowedValues) { return Array.IndexOf(allowedValues, value) >= 0; }
        public bool IsOneOf(MethodBase member, long value, long[] allowedValues) { return Array.IndexOf(allowedValues, value) >= 0; }
        public bool IsOneOf(MethodBase member, ulong value, ulong[] allowedValues) { return Array.IndexOf(allowedValues, value) >= 0; }
        public bool IsOneOf(MethodBase member, float value, float[] allowedValues) { return Array.IndexOf(allowedValues, value) >= 0; }
        public bool IsOneOf(MethodBase member, double value, double[] allowedValues) { return Array.IndexOf(allowedValues, value) >= 0; }
        public bool IsOneOf(MethodBase member, string value, string[] allowedValues) { return Array.IndexOf(allowedValues, value) >= 0; }

        public sbyte CoerceUp(MethodBase member, sbyte value, sbyte[] allowedValues) { return Coerce(value, allowedValues, true); }
        public byte CoerceUp(MethodBase member, byte value, byte[] allowedValues) { return Coerce(value, allowedValues, true); }
        public short CoerceUp(MethodBase member, short value, short[] allowedValues) { return Coerce(value, allowedValues, true); }
        public ushort CoerceUp(MethodBase member, ushort value, ushort[] allowedValues) { return Coerce(value, allowedValues, true); }
        public int CoerceUp(MethodBase member, int value, int[] allowedValues) { return Coerce(value, allowedValues, true); }
        public uint CoerceUp(MethodBase member, uint value, uint[] allowedValues) { return Coerce(value, allowedValues, true); }
        public long CoerceUp(MethodBase member, long value, long[] allowedValues) { return Coerce(value, allowedValues, true); }
        public ulong CoerceUp(MethodBase member, ulong value, ulong[] allowedValues) { return Coerce(value, allowedValues, true); }
        public float CoerceUp(MethodBase member, float value, float[] allowedValues) { return Coerce(value, allowedValues, true); }
        public double CoerceUp(MethodBase member, double value, double[] allowedValues) { return Coerce(value, allowedValues, true); }

        public sbyte CoerceDown(MethodBase member, sbyte value, sbyte[] allowedValues) { return Coerce(value, allowedValues, false); }
        public byte CoerceDown(MethodBase member, byte value, byte[] allowedValues) { return Coerce(value, allowedValues, false); }
        public short CoerceDown(MethodBase member, short value, short[] allowedValues) { return Coerce(value, allowedValues, false); }
        public ushort CoerceDown(MethodBase member, ushort value, ushort[] allowedValues) { return Coerce(value, allowedValues, false); }
        public int CoerceDown(MethodBase member, int value, int[] allowedValues) { return Coerce(value, allowedValues, false); }
        public uint CoerceDown(MethodBase member, uint value, uint[] allowedValues) { return Coerce(value, allowedValues, false); }
        public long CoerceDown(MethodBase member, long value, long[] allowedValues) { return Coerce(value, allowedValues, false); }
        public ulong CoerceDown(MethodBase member, ulong value, ulong[] allowedValues) { return Coerce(value, allowedValues, false); }
        public float CoerceDown(MethodBase member, float value, float[] allowedValues) { return Coerce(value, allowedValues, false); }
        public double CoerceDown(MethodBase member, double value, double[] allowedValues) { return Coerce(value, allowedValues, false); }

        /// <summary>
        /// Up gives the smallest allowed value not below the value, Down the largest not above
        /// it; with none such the value is returned unchanged (and then fails IsOneOf).
        /// </summary>
        private static T Coerce<T>(T value, T[] allowedValues, bool up) where T : IComparable<T>
        {
            IEnumerable<T> candidates = up
                ? allowedValues.Where(a => a.CompareTo(value) >= 0).OrderBy(a => a)
                : allowedValues.Where(a => a.CompareTo(value) <= 0).OrderByDescending(a => a);
            foreach (T candidate in candidates)
            {
                return candidate;
            }
            return value;
        }
    }
}
