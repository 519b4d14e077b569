namespace ZennoVex.IviDriver.CodeGenerators.VppFunctionPanelSerializer
{
    /// <summary>
    /// Byte order of the numbers in a function panel file.
    /// </summary>
    public enum EndianFormat
    {
        BigEndian
    }

    /// <summary>
    /// Kind of a function tree node; stored as one byte in the node record.
    /// </summary>
    public enum FuntreeNodeType
    {
        Root,
        Class,
        Window,
        View
    }

    /// <summary>
    /// Help style written in the function tree header.
    /// </summary>
    public enum HelpStyle
    {
        New = 1
    }

    /// <summary>
    /// Kind of a panel control; stored as one byte in the control record.
    /// </summary>
    public enum FPCtrlType
    {
        Input,
        Output,
        Binary,
        Ring,
        Slide,
        Global,
        Message,
        ReturnValue
    }

    /// <summary>
    /// Kind of the values a ring control offers; stored as one byte in the control record.
    /// </summary>
    public enum RingType
    {
        Assoc,
        IntVal,
        RealVal
    }

    /// <summary>
    /// Display format of a numeric control; stored as one byte.
    /// </summary>
    public enum NumericDisplayFormat
    {
        Ascii,
        Scientific
    }

    /// <summary>
    /// Access of an attribute in a sub file (R, W, R&amp;W, H).
    /// </summary>
    public enum FPSubAttributeAccess
    {
        Gettable,
        Settable,
        SettableAndGettable,
        Hidden
    }

    /// <summary>
    /// VISA type of an attribute or accessor function in a sub file; the names are written as they stand.
    /// </summary>
    public enum FPSubAttributeVisaType
    {
        ViAddr,
        ViBoolean,
        ViChar,
        ViInt16,
        ViInt32,
        ViInt64,
        ViReal32,
        ViReal64,
        ViSession,
        ViString
    }

    /// <summary>
    /// Type named by the Sub_File_Type entry of a sub file header.
    /// </summary>
    public enum FPSubFileType
    {
        Unknown
    }

    /// <summary>
    /// Direction of an attribute accessor function in a sub file (R or W).
    /// </summary>
    public enum FPSubFunctionAccess
    {
        Get,
        Set
    }

    /// <summary>
    /// Data type of a sub file value set (INT, DBL, STR).
    /// </summary>
    public enum FPSubValueSetDataType
    {
        Integer,
        Double,
        String
    }
}
