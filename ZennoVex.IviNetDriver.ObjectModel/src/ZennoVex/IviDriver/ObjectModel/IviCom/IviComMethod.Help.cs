namespace ZennoVex.IviDriver.ObjectModel.IviCom
{
    /// <summary>
    /// The parts of an IVI-COM method the help pages read.
    /// </summary>
    public partial class IviComMethod
    {
        private readonly ModelSpecificCollection<MethodInstrumentCommandInfo> instrumentCommandMap = new ModelSpecificCollection<MethodInstrumentCommandInfo>();

        /// <summary>
        /// Gets the instrument commands the method sends, by model or family.
        /// </summary>
        public ModelSpecificCollection<MethodInstrumentCommandInfo> InstrumentCommandMap
        {
            get { return this.instrumentCommandMap; }
        }
    }
}
