namespace ZennoVex.IviDriver.ObjectModel.IviNet
{
    using System;

    /// <summary>
    /// What a C# name or signature of the IVI.NET object model shows.
    /// </summary>
    [Flags]
    public enum FormatOptions
    {
        /// <summary>
        /// The bare name.
        /// </summary>
        None = 0,

        /// <summary>
        /// Type names as they stand within their namespace, not qualified with it.
        /// </summary>
        Namespace = 1,

        /// <summary>
        /// Generic parameters and arguments are shown in angle brackets.
        /// </summary>
        Generic = 2,

        /// <summary>
        /// The parameter list shows the parameter names.
        /// </summary>
        Params = 4,

        /// <summary>
        /// The parameter list shows the parameter types.
        /// </summary>
        ParamTypes = 8,

        /// <summary>
        /// A member signature starts with the type of the member.
        /// </summary>
        IncludeReturnType = 16,

        /// <summary>
        /// A member name is qualified with the name of its declaring type.
        /// </summary>
        AddType = 32,

        /// <summary>
        /// Type names are qualified with their namespace.
        /// </summary>
        QualifiedTypeNames = 64,

        /// <summary>
        /// The parameter list shows names and types.
        /// </summary>
        AddParameters = Params | ParamTypes,

        /// <summary>
        /// Generic parameters are shown.
        /// </summary>
        AddGenericParameters = Generic,

        /// <summary>
        /// Everything is shown.
        /// </summary>
        All = Namespace | Generic | Params | ParamTypes | IncludeReturnType | AddType | QualifiedTypeNames
    }
}
