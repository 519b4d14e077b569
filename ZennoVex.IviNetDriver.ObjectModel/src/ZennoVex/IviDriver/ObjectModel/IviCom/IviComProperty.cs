namespace ZennoVex.IviDriver.ObjectModel.IviCom
{
    /// <summary>
    /// This type represents a property of an IVI-COM interface.
    /// </summary>
    public partial class IviComProperty : IviComMethodAndPropertyBase
    {
        private readonly SimulationInfo simulation = new SimulationInfo();

        /// <summary>
        /// Gets or sets how the property may be accessed.
        /// </summary>
        public PropertyAccess Access { get; set; }

        /// <summary>
        /// Gets or sets the type of the property.
        /// </summary>
        public IviComType Type { get; set; }

        /// <summary>
        /// Gets a value indicating whether the property can be set.
        /// </summary>
        public bool IsWritable
        {
            get { return this.Access != PropertyAccess.ReadOnly; }
        }

        /// <summary>
        /// Gets a value indicating whether the driver can simulate the property: only a property
        /// holding a primitive value or an enum value can be simulated.
        /// </summary>
        public bool CanSimulate
        {
            get { return this.Type is IviComPrimitiveType || this.Type is IviComEnum; }
        }

        /// <summary>
        /// Gets how the property is simulated.
        /// </summary>
        public SimulationInfo Simulation
        {
            get { return this.simulation; }
        }
    }
}
