// Stand-in for the ZennoVex.Nimbus driver runtime: only the methods woven code calls. Each
// returns the exception that the woven code then throws.
using System;
using System.Globalization;
using System.Linq;

namespace ZennoVex.Nimbus
{
    /// <summary>
    /// Builds the exceptions of failed range checks and unsupported members.
    /// </summary>
    public static class ErrorService
    {
        public static Exception OutOfRange(string parameterName, string value, double min, double max, bool minInclusive, bool maxInclusive)
        {
            string message = string.Format(CultureInfo.InvariantCulture, "The value {0} is out of range: it must be {1} {2} and {3} {4}.",
                value, minInclusive ? ">=" : ">", min, maxInclusive ? "<=" : "<", max);
            return new ArgumentOutOfRangeException(parameterName, value, message);
        }

        public static Exception OutOfRange(string parameterName, string value, Array allowedValues)
        {
            string message = string.Format(CultureInfo.InvariantCulture, "The value {0} is not one of the allowed values: {1}.",
                value, string.Join(", ", allowedValues.Cast<object>().Select(v => Convert.ToString(v, CultureInfo.InvariantCulture))));
            return new ArgumentOutOfRangeException(parameterName, value, message);
        }

        public static Exception OperationNotSupported(string typeName, string memberName)
        {
            return new NotSupportedException(string.Format(CultureInfo.InvariantCulture, "{0}.{1} is not supported.", typeName, memberName));
        }

        public static Exception OperationNotSupportedForModel(string typeName, string memberName, string model)
        {
            return new NotSupportedException(string.Format(CultureInfo.InvariantCulture,
                "{0}.{1} is not supported by the instrument model {2}.", typeName, memberName, model));
        }
    }
}
