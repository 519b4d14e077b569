namespace ZennoVex.IviDriver.ObjectModel
{
    using System.Globalization;
    using System.Linq;
    using ZennoVex.IviDriver.ObjectModel.IviCom;

    /// <summary>
    /// The IVI-COM members of the driver object model.
    /// </summary>
    public abstract partial class DriverBase
    {
        /// <summary>
        /// Gets or sets the view the project is shown in.
        /// </summary>
        public ProjectView MasterView { get; set; }

        /// <summary>
        /// Adds the error and the warning every IVI-COM driver reports to the driver's error and
        /// warning codes enum. Their codes are the first ones of the driver's type library.
        /// </summary>
        /// <param name="driver">The driver.</param>
        /// <param name="codesEnum">The enum that receives the codes.</param>
        /// <param name="prefix">The upper-case prefix of the member names.</param>
        public static void AddStandardIviComErrors(DriverBase driver, IviComEnum codesEnum, string prefix)
        {
            IviComTypeLibrary typeLib = driver.IviCom.TypeLib;
            codesEnum.Members.Add(new IviComEnumMember
            {
                Name = string.Format(CultureInfo.InvariantCulture, "E_{0}_UNEXPECTED_RESPONSE", prefix),
                Value = unchecked((int)typeLib.ErrorCodeBase),
                ErrorMessage = "The instrument returned an unexpected response."
            });
            codesEnum.Members.Add(new IviComEnumMember
            {
                Name = string.Format(CultureInfo.InvariantCulture, "S_{0}_INSTRUMENT_WARNING", prefix),
                Value = typeLib.WarningCodeBase,
                ErrorMessage = "The instrument reported a warning."
            });
        }

        /// <summary>
        /// Returns the value a simulated property holds before anything is set: the default of
        /// its primitive type, or the first member of its enum.
        /// </summary>
        /// <param name="property">A property that can be simulated.</param>
        /// <returns>The factory default value.</returns>
        public static object GetFactoryDefaultValueForSimulatedProperty(IviComProperty property)
        {
            IviComEnum enumType = property.Type as IviComEnum;
            if (enumType != null)
            {
                return enumType.Members.Select(m => m.Value).FirstOrDefault();
            }
            return ((IviComPrimitiveType)property.Type).DefaultValue;
        }
    }
}
