// Sample driver (not part of the product): a driver class whose members carry the attributes the
// weaver handles. The instrument is emulated in fields; the Reads counters show whether an
// accessor's own code ran (a cached or simulated access does not run it).
using System;
using System.Collections.Generic;
using Ivi.Driver;
using ZennoVex.Nimbus;

namespace SampleDmm
{
    /// <summary>
    /// A digital multimeter driver with four input channels and two math traces.
    /// </summary>
    [RepeatedCapability("Trace", "TraceA, TraceB")]
    public sealed class SampleDmm : Driver, IIviDriverUtility
    {
        private readonly Queue<string> errorQueue = new Queue<string>();
        private double range = 10.0;
        private int resolution = 5;
        private string function = "DCVolts";
        private string label = string.Empty;
        private double aperture = 0.1;
        private double triggerDelay;

        public SampleDmm(string resourceName, bool idQuery, bool reset, string options)
            : base(resourceName, idQuery, reset, options)
        {
            this.Channels = new List<SampleDmmChannel>();
            for (int i = 1; i <= 4; i++)
            {
                this.Channels.Add(new SampleDmmChannel(this));
            }
        }

        public List<SampleDmmChannel> Channels { get; private set; }

        public int RangeReads { get; private set; }

        public int TemperatureReads { get; private set; }

        [DriverProperty]
        [Cache]
        [RangeCheckMinMax(0.1, 1000.0)]
        public double Range
        {
            get { this.RangeReads++; return this.range; }
            set { this.range = value; }
        }

        [DriverProperty]
        [RangeCheckDiscrete(4.0, 5.0, 6.0, CoercionStyle = CoercionStyle.Up)]
        [RangeCheckDiscrete(4.0, 5.0, 6.0, 7.0, Models = new[] { "SD3000" })]
        public int Resolution
        {
            get { return this.resolution; }
            set { this.resolution = value; }
        }

        [DriverProperty]
        [RangeCheckString("DCVolts", "ACVolts", "Resistance")]
        public string Function
        {
            get { return this.function; }
            set { this.function = value; }
        }

        [DriverProperty]
        [NullAllowed]
        public string Label
        {
            get { return this.label; }
            set { this.label = value; }
        }

        [DriverProperty]
        [NotSupported("SD2010")]
        public double Aperture
        {
            get { return this.aperture; }
            set { this.aperture = value; }
        }

        [DriverProperty]
        [NotSupported]
        public bool AutoZero
        {
            get { return false; }
            set { }
        }

        [DriverProperty]
        [Simulation(SimulationMode.ConstantValue, "23.5")]
        public double Temperature
        {
            get { this.TemperatureReads++; return 20.0; }
        }

        [DriverProperty]
        [Simulation(SimulationMode.LastValue, "0.001")]
        public double TriggerDelay
        {
            get { return this.triggerDelay; }
            set { this.triggerDelay = value; }
        }

        [DriverEvent]
        public event EventHandler Warning;

        [DriverMethod]
        [InvalidateCacheEntries("Range", "Enabled")]
        public void Reset()
        {
            this.range = 10.0;
            this.errorQueue.Clear();
            foreach (SampleDmmChannel channel in this.Channels)
            {
                channel.ResetState();
            }
        }

        [DriverMethod]
        public void Configure(string function, double range)
        {
            this.Function = function;
            this.Range = range;
        }

        /// <summary>
        /// Sends a command to the emulated instrument; an unknown command queues an instrument
        /// error, which the woven error polling reports.
        /// </summary>
        [DriverMethod]
        public void SendCommand(string command)
        {
            if (command != "*RST" && command != "*CLS")
            {
                this.errorQueue.Enqueue("-113,\"Undefined header\"");
                EventHandler warning = this.Warning;
                if (warning != null)
                {
                    warning(this, EventArgs.Empty);
                }
            }
        }

        [DriverMethod(LockTimeoutMilliseconds = 2000)]
        public double Measure()
        {
            return this.range / 2.0;
        }

        [DriverMethod]
        [NotSupported("SD2")]
        public void SelfCalibrate()
        {
        }

        [DriverMethod]
        [NotSupported("SD2")]
        public void LoadCalibration(double[][] table)
        {
        }

        [DriverMethod]
        public IDisposable Lock()
        {
            return this.AcquireLock();
        }

        [DriverMethod]
        public IDisposable Lock(PrecisionTimeSpan maxTime)
        {
            return this.AcquireLock(maxTime);
        }

        protected internal override string ReadInstrumentError()
        {
            return (this.errorQueue.Count > 0) ? this.errorQueue.Dequeue() : null;
        }
    }

    /// <summary>
    /// One input channel.
    /// </summary>
    [PhysicalNames("CH1-CH4")]
    public sealed class SampleDmmChannel : RepCap
    {
        private bool enabled = true;

        internal SampleDmmChannel(SampleDmm parent)
            : base(parent)
        {
        }

        [DriverProperty]
        [Cache]
        public bool Enabled
        {
            get { return this.enabled; }
            set { this.enabled = value; }
        }

        internal void ResetState()
        {
            this.enabled = true;
        }
    }
}
