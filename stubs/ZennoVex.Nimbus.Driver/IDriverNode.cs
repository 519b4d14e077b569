// Stand-in for the ZennoVex.Nimbus driver runtime: only the members the weaver looks up.
// Woven code calls these on "this" through the interface when a class implements IDriverNode
// itself, and through DriverNode when it derives from DriverNode.
using System;
using System.Reflection;
using Ivi.Driver;

namespace ZennoVex.Nimbus
{
    /// <summary>
    /// A node of a driver's object hierarchy: the driver itself or one of its interfaces or
    /// repeated capability instances.
    /// </summary>
    public interface IDriverNode
    {
        SessionInfo Session { get; }

        void CheckDisposed();
        void PollInstrumentErrors();
        IDisposable AcquireLock();
        IDisposable AcquireLock(PrecisionTimeSpan maxTime);

        bool InstrumentIsModel(string model);
        bool InstrumentInFamily(string family);

        bool GetCacheValue(ref object value);
        void UpdateCacheValue(object value);
        bool CacheContainsValue(object value);
        void InvalidateCacheEntry(string key);

        object GetDefaultValueForSimulation(Type type, string defaultValue);

        bool IsOneOf(MethodBase member, sbyte value, sbyte[] allowedValues);
        bool IsOneOf(MethodBase member, byte value, byte[] allowedValues);
        bool IsOneOf(MethodBase member, short value, short[] allowedValues);
        bool IsOneOf(MethodBase member, ushort value, ushort[] allowedValues);
        bool IsOneOf(MethodBase member, int value, int[] allowedValues);
        bool IsOneOf(MethodBase member, uint value, uint[] allowedValues);
        bool IsOneOf(MethodBase member, long value, long[] allowedValues);
        bool IsOneOf(MethodBase member, ulong value, ulong[] allowedValues);
        bool IsOneOf(MethodBase member, float value, float[] allowedValues);
        bool IsOneOf(MethodBase member, double value, double[] allowedValues);
        bool IsOneOf(MethodBase member, string value, string[] allowedValues);

        sbyte CoerceUp(MethodBase member, sbyte value, sbyte[] allowedValues);
        byte CoerceUp(MethodBase member, byte value, byte[] allowedValues);
        short CoerceUp(MethodBase member, short value, short[] allowedValues);
        ushort CoerceUp(MethodBase member, ushort value, ushort[] allowedValues);
        int CoerceUp(MethodBase member, int value, int[] allowedValues);
        uint CoerceUp(MethodBase member, uint value, uint[] allowedValues);
        long CoerceUp(MethodBase member, long value, long[] allowedValues);
        ulong CoerceUp(MethodBase member, ulong value, ulong[] allowedValues);
        float CoerceUp(MethodBase member, float value, float[] allowedValues);
        double CoerceUp(MethodBase member, double value, double[] allowedValues);

        sbyte CoerceDown(MethodBase member, sbyte value, sbyte[] allowedValues);
        byte CoerceDown(MethodBase member, byte value, byte[] allowedValues);
        short CoerceDown(MethodBase member, short value, short[] allowedValues);
        ushort CoerceDown(MethodBase member, ushort value, ushort[] allowedValues);
        int CoerceDown(MethodBase member, int value, int[] allowedValues);
        uint CoerceDown(MethodBase member, uint value, uint[] allowedValues);
        long CoerceDown(MethodBase member, long value, long[] allowedValues);
        ulong CoerceDown(MethodBase member, ulong value, ulong[] allowedValues);
        float CoerceDown(MethodBase member, float value, float[] allowedValues);
        double CoerceDown(MethodBase member, double value, double[] allowedValues);
    }
}
