using System;
using System.Linq;
using System.Text;
using System.Runtime.InteropServices;

namespace Microsoft.Runtime.Hosting
{
    /// <summary>
    /// Wraps a String Builder instance and provides the ability to increase the buffer capacity
    /// if the String Builder is not large enough for what the called function wants to return.
    /// </summary>
    internal class BufferData
    {
        private StringBuilder Buffer;
        public int Length;

        private void SetLength()
        {
            // Length mirrors Capacity after construction and is the target size that SetCapacity
            // grows to.
            Length = (Buffer == null) ? 0 : Buffer.Capacity;
        }

        public BufferData()
        {
            Buffer = new StringBuilder();
            SetLength();
        }

        public BufferData(int capacity)
        {
            Buffer = new StringBuilder(capacity);
            SetLength();
        }

        public BufferData(string str)
        {
            Buffer = new StringBuilder(str);
            SetLength();
        }

        public BufferData(string str, int capacity)
        {
            Buffer = new StringBuilder(str, capacity);
            SetLength();
        }

        /// <summary>
        /// Sets the capacity of the string builder to the length.
        /// </summary>
        private bool SetCapacity()
        {
            // The null check is only defensive: every constructor assigns Buffer, so it is never
            // null through the code shown.
            if (Buffer == null)
            {
                Buffer = new StringBuilder(Length);
                return true;
            }
            else if (Buffer.Capacity < Length)
            {
                // Growth depends on the called action writing the required size into Length;
                // otherwise this returns false and the retry loop ends.
                Buffer.Capacity = Length;
                return true;
            }
            return false;
        }

        /// <summary>
        /// Converts the wrapped string builder instance to string and returns it.
        /// </summary>
        public override string ToString()
        {
            return (Buffer != null) ? Buffer.ToString() : null;
        }

        /// <summary>
        /// Executes an action repeatedly while increasing any of the passed in buffer sizes
        /// if the action failed because the buffer(s) were too small to contain the result.
        /// </summary>
        /// <param name="action">The action that is executed repeatedly until it passes or
        /// fails due to buffer sizes being too small.</param>
        /// <param name="buffers">The list of buffers destined for any of the action's parameters that
        /// is queried when the action returns an error code. The buffers are queried to see if
        /// any of them needs to increase the buffer space available to them.</param>
        public static void DoBufferAction(Func<int> action, params BufferData[] buffers)
        {
            DoBufferAction(action, () => { }, buffers);
        }

        /// <summary>
        /// Executes an action repeatedly while increasing any of the passed in buffer sizes
        /// if the action failed because the buffer(s) were too small to contain the result.
        /// </summary>
        /// <param name="action">The action that is executed repeatedly until it passes or
        /// fails due to buffer sizes being too small.</param>
        /// <param name="resetAction">An action that resets the outputs that action could modify.</param>
        /// <param name="buffers">The list of buffers destined for any of the action's parameters that
        /// is queried when the action returns an error code. The buffers are queried to see if
        /// any of them needs to increase the buffer space available to them.</param>
        public static void DoBufferAction(Func<int> action, Action resetAction, params BufferData[] buffers)
        {
            int hrCode = HResult.S_OK;
            while (true)
            {
                hrCode = action();

                //if the action returned without failure - leave the loop.
                if (hrCode != HResult.ERROR_INSUFFICIENT_BUFFER)
                {
                    break;
                }

                // Count forces every buffer to be grown, not just the first one that needs it.
                int bufferIncreasedCount = buffers
                    .Where(buffer => buffer.SetCapacity()).Count();

                //if no buffer was increased exit the action logic.
                if (bufferIncreasedCount == 0)
                {
                    // Prevents an endless loop when the action keeps reporting an insufficient
                    // buffer but no size changed; the error is then thrown.
                    break;
                }

                // Clears partial outputs before retrying, so a retry does not see stale values.
                resetAction();
            }

            // Does nothing for success codes and throws for failure HRESULTs.
            Marshal.ThrowExceptionForHR(hrCode);
        }

        /// <summary>
        /// Implicit cast from BufferData->StringBuilder to pass this to pinvoke.
        /// </summary>
        public static implicit operator StringBuilder(BufferData data)
        {
            // The same StringBuilder instance is passed to P/Invoke, so native writes land in this
            // buffer.
            return data.Buffer;
        }
    }
}
