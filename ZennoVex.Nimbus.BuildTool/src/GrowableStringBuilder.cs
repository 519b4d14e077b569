/*
 * Wraps a StringBuilder for calls that report ERROR_INSUFFICIENT_BUFFER when the buffer is too
 * small. The call writes into the inner builder through the implicit conversion, and the retry
 * loop grows every builder whose Capacity is below its RequiredCapacity before running the call
 * again. Constructors copy the initial capacity into RequiredCapacity, so a builder grows only
 * after that field is raised.
 */
using System;
using System.Linq;
using System.Text;
using Microsoft.Runtime.Hosting;
using Microsoft.Win32;
using System.Runtime.InteropServices;

class GrowableStringBuilder
{
    private StringBuilder _value = null;
    /// <summary>
    /// Public and writable, and it is the target size for TryResizeSystemStringBuilder.
    /// </summary>
    public int RequiredCapacity;

    private void Synchronize()
    {
        RequiredCapacity = _value == null ? 0 : _value.Capacity;
    }

    public GrowableStringBuilder()
    {
        _value = new StringBuilder();

        Synchronize();
    }

    public GrowableStringBuilder(int capacity)
    {
        _value = new StringBuilder(capacity);

        Synchronize();
    }

    public GrowableStringBuilder(string str)
    {
        _value = new StringBuilder(str);

        Synchronize();
    }

    public GrowableStringBuilder(string str, int capacity)
    {
        _value = new StringBuilder(str, capacity);

        Synchronize();
    }

    /// <summary>
    /// Returns true only when the inner builder was created or enlarged. For example, with Capacity
    /// 16 and RequiredCapacity 260, Capacity becomes 260. Any RequiredCapacity at or below the
    /// current Capacity leaves the builder untouched and returns false.
    /// </summary>
    bool TryResizeSystemStringBuilder()
    {
        if (_value == null)
        {
            _value = new StringBuilder(RequiredCapacity);
            return true;
        }

        if (_value.Capacity < RequiredCapacity)
        {
            _value.Capacity = RequiredCapacity;
            return true;
        }

        return false;
    }

    public override string ToString()
    {
        return _value == null ? null : _value.ToString();
    }

    public static void InvokeWithBufferRetry(Func<int> action, params GrowableStringBuilder[] stringBuilders)
    {
        InvokeWithBufferRetryAndAction(action, () => { }, stringBuilders);
    }

    public static void InvokeWithBufferRetryAndAction(Func<int> action, Action resetAction, params GrowableStringBuilder[] stringBuilders)
    {
        int returnCode = HResult.S_OK;
        while (true)
        {
            returnCode = action();

            // Any other code, success included, ends the loop.
            if (returnCode != HResult.ERROR_INSUFFICIENT_BUFFER)
                break;

            // Where plus Count visits every builder, so all undersized builders grow in the same
            // pass.
            int builderAdjustedSizeCount = stringBuilders.Where((s) => s.TryResizeSystemStringBuilder()).Count();
            // If nothing grew, retrying would fail the same way, so the loop stops with the
            // insufficient-buffer code.
            if (builderAdjustedSizeCount == 0)
                break;

            resetAction();
        }

        // A failure HRESULT left over from the last attempt becomes an exception here.
        Marshal.ThrowExceptionForHR(returnCode);
    }

    /// <summary>
    /// Returns the inner instance itself, so the action writes into the buffer that the wrapper
    /// later resizes and reads.
    /// </summary>
    public static implicit operator StringBuilder(GrowableStringBuilder builder)
    {
        return builder._value;
    }
}
