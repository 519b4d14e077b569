// Stand-in for the ZennoVex.Nimbus driver runtime: only the switches woven code reads and the
// parsing of the option string a driver is opened with.
using System;
using System.Globalization;

namespace ZennoVex.Nimbus
{
    /// <summary>
    /// The options of a session, parsed from "Cache=true, RangeCheck=false, Simulate=true,
    /// QueryInstrumentStatus=true, DriverSetup=Model=M2". Everything after "DriverSetup=" is the
    /// driver setup text, itself "Name=Value" pairs separated by ';'. Unnamed switches keep their
    /// defaults: caching and range checking on, simulation and status queries off.
    /// </summary>
    public sealed class InitOptions
    {
        internal InitOptions(string options)
        {
            this.CachingEnabled = true;
            this.RangeCheckingEnabled = true;
            this.DriverSetup = string.Empty;

            string text = options ?? string.Empty;
            int setupIndex = text.IndexOf("DriverSetup=", StringComparison.OrdinalIgnoreCase);
            if (setupIndex >= 0)
            {
                this.DriverSetup = text.Substring(setupIndex + "DriverSetup=".Length).Trim();
                text = text.Substring(0, setupIndex);
            }

            foreach (string pair in text.Split(new[] { ',' }, StringSplitOptions.RemoveEmptyEntries))
            {
                string[] parts = pair.Split('=');
                if (parts.Length != 2)
                {
                    if (pair.Trim().Length == 0)
                    {
                        continue;
                    }
                    throw new ArgumentException(string.Format(CultureInfo.InvariantCulture, "Invalid option \"{0}\".", pair.Trim()), "options");
                }
                bool value = ParseBool(parts[1].Trim());
                switch (parts[0].Trim().ToLowerInvariant())
                {
                    case "cache":
                        this.CachingEnabled = value;
                        break;
                    case "rangecheck":
                        this.RangeCheckingEnabled = value;
                        break;
                    case "simulate":
                        this.SimulationEnabled = value;
                        break;
                    case "queryinstrumentstatus":
                        this.QueryInstrumentStatusEnabled = value;
                        break;
                    default:
                        throw new ArgumentException(string.Format(CultureInfo.InvariantCulture, "Unknown option \"{0}\".", parts[0].Trim()), "options");
                }
            }
        }

        public bool CachingEnabled { get; private set; }

        public bool RangeCheckingEnabled { get; private set; }

        public bool SimulationEnabled { get; private set; }

        public bool QueryInstrumentStatusEnabled { get; private set; }

        public string DriverSetup { get; private set; }

        /// <summary>
        /// The value of one "Name=Value" entry of the driver setup, or null.
        /// </summary>
        internal string DriverSetupValue(string name)
        {
            foreach (string entry in this.DriverSetup.Split(';'))
            {
                int equals = entry.IndexOf('=');
                if (equals > 0 && string.Equals(entry.Substring(0, equals).Trim(), name, StringComparison.OrdinalIgnoreCase))
                {
                    return entry.Substring(equals + 1).Trim();
                }
            }
            return null;
        }

        private static bool ParseBool(string text)
        {
            switch (text.ToLowerInvariant())
            {
                case "true":
                case "1":
                    return true;
                case "false":
                case "0":
                    return false;
                default:
                    throw new ArgumentException(string.Format(CultureInfo.InvariantCulture, "Invalid option value \"{0}\".", text), "options");
            }
        }
    }
}
