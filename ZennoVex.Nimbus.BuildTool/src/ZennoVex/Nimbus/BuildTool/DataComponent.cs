/*
 * Holds one named data value together with its session, help reference and description.
 * IsValidType maps a CLR value onto the driver's type categories and reports whether the value's
 * runtime type can be stored.
 */
using System;

namespace ZennoVex.Nimbus.BuildTool
{
    internal class DataComponent
    {
        internal int Id { get; set; }
        internal string Name { get; set; }
        internal DataComponentType Type { get; set; }
        internal string SessionName { get; set; }
        internal object Value { get; set; }
        internal string UsedInSession { get; set; }

        internal string HelpFilePath { get; set; }
        internal int HelpContextId { get; set; }

        internal string Description { get; set; }

        /// <summary>
        /// Matches the exact runtime type, so a boxed enum or any unlisted type stays Unknown and
        /// the method returns false. A null value throws at GetType.
        /// </summary>
        internal static bool IsValidType (object value,
                                          out DataComponentType iviType)
        {
            Type clrType = value.GetType();
            iviType = DataComponentType.Unknown;

            if (ReferenceEquals (clrType, typeof (sbyte)) ||
                ReferenceEquals (clrType, typeof (byte)) ||
                ReferenceEquals (clrType, typeof (short)) ||
                ReferenceEquals (clrType, typeof (ushort)) ||
                ReferenceEquals (clrType, typeof (int)))
            {
                iviType = DataComponentType.Integer;
            }
            else if (ReferenceEquals (clrType, typeof (uint)))
            {
                // A uint counts as Integer only when it fits in an int: 2147483647 passes, while
                // 2147483648 leaves the type Unknown.
                uint uintValue = (uint) value;
                uint uintMaxValue = (uint) int.MaxValue;
                if (uintValue <= uintMaxValue)
                    iviType = DataComponentType.Integer;
            }
            else if (ReferenceEquals (clrType, typeof (float)) ||
                     ReferenceEquals (clrType, typeof (double)))
            {
                iviType = DataComponentType.Real;
            }
            else if (ReferenceEquals (clrType, typeof (string)))
            {
                iviType = DataComponentType.String;
            }
            else if (ReferenceEquals (clrType, typeof (bool)))
            {
                iviType = DataComponentType.Boolean;
            }

            // long, ulong, decimal, char and every other unlisted type fall through here as
            // Unknown.
            return (iviType != DataComponentType.Unknown);
        }
    }
}
