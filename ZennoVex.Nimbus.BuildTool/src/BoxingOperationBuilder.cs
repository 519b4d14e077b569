/*
 * Builds, for one property type, a template list of IL operations that turns the string pushed by
 * a caller-supplied instruction into a value of that type, and hands out fresh copies of it.
 * GetOperations caches one builder per type under a lock. The constructor resolves the needed
 * library methods and picks one of four shapes: strings pass through, enums go through a parse
 * call taking a Type and the string, listed primitives plus DateTime and Decimal use a one-string
 * conversion call, and other types call a method on the declaring class, then cast or unbox.
 * CreateOperations fills two marker operations for each use.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Xml;
using System.Xml.Serialization;
using System.Reflection;



/// <summary>
/// An instance is fully built by its constructor and is not changed afterwards. Each
/// CreateOperations call returns a new list, so one cached instance can serve many generated
/// methods.
/// </summary>
internal class BoxingOperationBuilder
    {
    /// <summary>
    /// Gets the BoxingOperationBuilder instance for a property type (one instance per type)
    /// </summary>
    /// <param name="codeGeneratorHost">CodeGenerator host</param>
    /// <param name="propertyType">Property type of attribute</param>
    static internal BoxingOperationBuilder GetOperations(ICodeGeneratorHost codeGeneratorHost, Microsoft.Cci.ITypeDefinition propertyType)
        {
        // The lock keeps the check-then-add on the shared table atomic, so two threads asking for
        // the same type get one builder and Dictionary.Add never throws on a duplicate key.
        lock (syncObj) {
            BoxingOperationBuilder operations = null;
            // The table is a Dictionary with no custom comparer, so lookup uses the
            // ITypeDefinition object's own Equals and GetHashCode, not
            // TypeHelper.TypesAreEquivalent.
            if (!table.TryGetValue(propertyType , out operations)) {
                // The host is used only when the type is first seen. A later call for the same
                // type with a different host gets the builder built with the first host.
                operations = new BoxingOperationBuilder(codeGeneratorHost, propertyType);
                table.Add(propertyType , operations);
            }
            return operations;
        }
    }

    /// <summary>
    /// Constructor for instantiaing BoxingOperationBuilder class (private)
    /// </summary>
    /// <param name="codeGeneratorHost"></param>
    /// <param name="propertyType"></param>
    private BoxingOperationBuilder(ICodeGeneratorHost codeGeneratorHost, Microsoft.Cci.ITypeDefinition propertyType)
        {
        // The host must be set before anything else, because the method lookups below read
        // MsCorLib and the name table through it.
        this.CodeGeneratorHost = codeGeneratorHost;
        this.PropertyType = propertyType;
        // Reference types need castclass on the object returned by the fallback lookup call, while
        // value types need unbox.any to get the value out of the box.
        this.ConvertOpCode = propertyType.IsReferenceType ? Microsoft.Cci.OperationCode.Castclass : Microsoft.Cci.OperationCode.Unbox_Any;
        // These two operations stay empty and act only as identity markers in the template.
        // CreateOperations finds them by reference, so they must be the exact instances added to
        // Operations.
        this.ldstr_this = new Microsoft.Cci.MutableCodeModel.Operation();
        this.ValueLookupCall = new Microsoft.Cci.MutableCodeModel.Operation();
        this.Operations = new List<Microsoft.Cci.MutableCodeModel.Operation>();

        // Create the standard operations
        this.TypeFromHandleMethod = Microsoft.Cci.TypeHelper.GetMethod(codeGeneratorHost.MsCorLib.SystemType.ResolvedType, codeGeneratorHost.MetadataHost.NameTable.GetNameFor(StringDecoder.Decode("ᒰᓎᓝᒽᓢᓙᓎᒯᓛᓘᓖᒱᓊᓗᓍᓕᓎ")), codeGeneratorHost.MsCorLib.GetTypeReference(new string[] { StringDecoder.Decode("ᒼᓢᓜᓝᓎᓖ"), StringDecoder.Decode("ᒻᓞᓗᓝᓒᓖᓎᒽᓢᓙᓎᒱᓊᓗᓍᓕᓎ") }).ResolvedType);

        // Set the new operations
        SetNewMethodDefinitions();

        // Return IF propertyType is String type
        Microsoft.Cci.IMethodDefinition method = null;
        // The string test must come before the enum and fallback branches. A string is a reference
        // type and would otherwise get the lookup call and castclass.
        if (Microsoft.Cci.TypeHelper.TypesAreEquivalent(propertyType, this.CodeGeneratorHost.MsCorLib.SystemString))
            {
            // The string pushed by the caller's instruction is already the result, so the template
            // is one marker and no conversion.
            Operations.Add(ldstr_this);
            return;
            }
        // Return IF propterType is Enum type
        if (propertyType.IsEnum)
            {
            // The enum shape is 5 operations. Ldtoken pushes the handle, and the call turns it
            // into a Type. The marker then pushes the string, the parse call consumes (Type,
            // String) and returns an object, and unbox.any yields the enum value.
            Operations.Add(new Microsoft.Cci.MutableCodeModel.Operation { OperationCode = Microsoft.Cci.OperationCode.Ldtoken, Value = this.PropertyType, Location = Microsoft.Cci.SourceDummy.PrimarySourceLocation });
            Operations.Add(new Microsoft.Cci.MutableCodeModel.Operation { OperationCode = Microsoft.Cci.OperationCode.Call, Value = TypeFromHandleMethod, Location = Microsoft.Cci.SourceDummy.PrimarySourceLocation });

            // Argument order matters: the Type must be on the stack below the string to match the
            // (Type, String) signature resolved in SetNewMethodDefinitions.
            Operations.Add(ldstr_this);
            Operations.Add(new Microsoft.Cci.MutableCodeModel.Operation { OperationCode = Microsoft.Cci.OperationCode.Call, Value = this.Parse_SystemType_and_SystemString, Location = Microsoft.Cci.SourceDummy.PrimarySourceLocation });
            Operations.Add(new Microsoft.Cci.MutableCodeModel.Operation { OperationCode = Microsoft.Cci.OperationCode.Unbox_Any, Value = this.PropertyType, Location = Microsoft.Cci.SourceDummy.PrimarySourceLocation });
            return;
            }
        else if (this.CreateMethodDefinition(propertyType, out method))
            {
            // For example, for Int32 the template is 2 operations: the caller's instruction pushes
            // a string, and the call to the Int32 conversion method replaces it with the int32
            // result.
            Operations.Add(ldstr_this);
            Operations.Add(new Microsoft.Cci.MutableCodeModel.Operation { OperationCode = Microsoft.Cci.OperationCode.Call, Value = method, Location = Microsoft.Cci.SourceDummy.PrimarySourceLocation });
            return;
            }

        // Other types are obtained through a call on the declaring class, and then converted to the property type.
        Operations.Add(new Microsoft.Cci.MutableCodeModel.Operation { OperationCode = Microsoft.Cci.OperationCode.Ldarg_0, Location = Microsoft.Cci.SourceDummy.PrimarySourceLocation });
        // The fallback needs 6 operations. Ldarg.0 first pushes the current instance as the
        // receiver for the later callvirt. Next come the Type built from the token and the string,
        // and last the conversion.
        Operations.Add(new Microsoft.Cci.MutableCodeModel.Operation { OperationCode = Microsoft.Cci.OperationCode.Ldtoken, Value = this.PropertyType, Location = Microsoft.Cci.SourceDummy.PrimarySourceLocation });
        Operations.Add(new Microsoft.Cci.MutableCodeModel.Operation { OperationCode = Microsoft.Cci.OperationCode.Call, Value = TypeFromHandleMethod, Location = Microsoft.Cci.SourceDummy.PrimarySourceLocation });

        Operations.Add(ldstr_this);
        // This marker's call target depends on the declaring type, which is not known here, so it
        // is resolved only in CreateOperations.
        Operations.Add(ValueLookupCall);
        // The lookup call returns an object, so this step uses castclass or unbox.any as chosen by
        // ConvertOpCode.
        Operations.Add(new Microsoft.Cci.MutableCodeModel.Operation { OperationCode = this.ConvertOpCode, Value = this.PropertyType, Location = Microsoft.Cci.SourceDummy.PrimarySourceLocation });
        }

    /// <summary>
    /// Creating new operations
    /// <para>
    /// Returns copies of the operations. The "this.ldstr_this" placeholder is replaced by a copy of targetOperation.
    /// </para>
    /// <para>
    /// The "this.ValueLookupCall" placeholder is replaced by a callvirt to the lookup method (Type, String) of declaringType.
    /// </para>
    /// </summary>
    /// <param name="declaringType"></param>
    /// <param name="targetOperation"></param>
    /// <returns></returns>
    internal List<Microsoft.Cci.MutableCodeModel.Operation> CreateOperations(Microsoft.Cci.ITypeDefinition declaringType, Microsoft.Cci.MutableCodeModel.Operation targetOperation)
        {
            // A new list and new Operation objects are built on every call, so callers can insert
            // or change them without touching the cached template.
            List<Microsoft.Cci.MutableCodeModel.Operation> newOperations = new List<Microsoft.Cci.MutableCodeModel.Operation>();

            // The template order is kept exactly. Each operation yields one new operation, so the
            // output count always equals Operations.Count.
            foreach (Microsoft.Cci.MutableCodeModel.Operation op in Operations)
                {
                // A reference comparison is required. Operation objects may compare equal by
                // value, and only the stored marker instance must be replaced.
                if ((object)op == (object)ldstr_this)
                    {
                    // The caller's operation code, value and offset are copied, but Location is
                    // reset to the dummy source location like every other emitted operation.
                    newOperations.Add(new Microsoft.Cci.MutableCodeModel.Operation
                    {
                        OperationCode = targetOperation.OperationCode,
                        Value = targetOperation.Value,
                        Offset = targetOperation.Offset,
                        Location = Microsoft.Cci.SourceDummy.PrimarySourceLocation
                    });

                    }
                else if ((object)op == (object)this.ValueLookupCall)
                    {
                    // The method is looked up on declaringType by name with (Type, String)
                    // parameters on every call, because each declaring type can supply its own
                    // version.
                    Microsoft.Cci.IMethodDefinition method = Microsoft.Cci.TypeHelper.GetMethod(declaringType, this.CodeGeneratorHost.MetadataHost.NameTable.GetNameFor(StringDecoder.Decode("ᒰᓎᓝᒭᓎᓏᓊᓞᓕᓝᒿᓊᓕᓞᓎᒯᓘᓛᒼᓒᓖᓞᓕᓊᓝᓒᓘᓗ")), this.CodeGeneratorHost.MsCorLib.SystemType, this.CodeGeneratorHost.MsCorLib.SystemString);
                    // Callvirt is used because the receiver is the instance loaded by ldarg.0 at
                    // the start of the fallback template.
                    newOperations.Add(new Microsoft.Cci.MutableCodeModel.Operation
                    {
                        OperationCode = Microsoft.Cci.OperationCode.Callvirt,
                        Value = method,
                        Location = Microsoft.Cci.SourceDummy.PrimarySourceLocation
                    });
                    }
                else
                    {
                    // Other operations are copied as they are.
                    newOperations.Add(new Microsoft.Cci.MutableCodeModel.Operation
                    {
                        OperationCode = op.OperationCode,
                        Value = op.Value,
                        Offset = op.Offset,
                        Location = Microsoft.Cci.SourceDummy.PrimarySourceLocation
                    });
                    }
                }
            // For string, enum and conversion types the template has no lookup marker, so
            // declaringType is not used for them.
            return newOperations;
        }

    #region Private methods
    /// <summary>
    /// Create Property method definition
    /// <para>
    /// This method supports only data types that are returned by below .NET classes
    /// </para>
    /// <para>
    /// -> </para><para>System.Convert.ToBoolean</para> 
    /// <para>-> </para><para>System.Convert.ToChar</para> 
    /// <para>-> </para><para>System.Convert.ToSByte</para> 
    /// <para>-> </para><para>System.Convert.ToByte</para> 
    /// <para>-> </para><para>System.Convert.ToInt16</para> 
    /// <para>-> </para><para>System.Convert.ToUInt16</para> 
    /// <para>-> </para><para>System.Convert.ToInt32</para> 
    /// <para>-> </para><para>System.Convert.ToUInt32</para> 
    /// <para>-> </para><para>System.Convert.ToInt64</para> 
    /// <para>-> </para><para>System.Convert.ToUInt64</para> 
    /// <para>-> </para><para>System.Convert.ToSingle</para> 
    /// <para>-> </para><para>System.Convert.ToDouble</para> 
    /// <para>-> </para><para>System.Convert.ToDateTime</para> 
    /// <para>-> </para><para>System.Convert.ToDecimal</para> 
    /// </summary>
    /// <param name="propertyType">data type</param>
    /// <param name="method">method definition</param>
    /// <returns>true:Create Method / false:Does not be to create Method</returns>
    private bool CreateMethodDefinition(Microsoft.Cci.ITypeDefinition propertyType, out Microsoft.Cci.IMethodDefinition method)
        {
        // The out parameter is set to null first, so a caller that gets false always sees null.
        method = null;
        bool bRet = true;

        // CoreTypes gives Boolean, Char, the integer types, DateTime and Decimal directly. The
        // four types below are resolved from namespace and name parts each time this runs.
        CoreTypes types = this.CodeGeneratorHost.MsCorLib;
        Microsoft.Cci.INamespaceTypeDefinition nstdSByte = types.GetTypeReference(new string[] { StringDecoder.Decode("ᒼᓢᓜᓝᓎᓖ"), StringDecoder.Decode("ᒼᒫᓢᓝᓎ") }).ResolvedType;
        Microsoft.Cci.INamespaceTypeDefinition nstdByte = types.GetTypeReference(new string[] { StringDecoder.Decode("ᒼᓢᓜᓝᓎᓖ"), StringDecoder.Decode("ᒫᓢᓝᓎ") }).ResolvedType;
        Microsoft.Cci.INamespaceTypeDefinition nstdSingle = types.GetTypeReference(new string[] { StringDecoder.Decode("ᒼᓢᓜᓝᓎᓖ"), StringDecoder.Decode("ᒼᓒᓗᓐᓕᓎ") }).ResolvedType;
        Microsoft.Cci.INamespaceTypeDefinition nstdDouble = types.GetTypeReference(new string[] { StringDecoder.Decode("ᒼᓢᓜᓝᓎᓖ"), StringDecoder.Decode("ᒭᓘᓞᓋᓕᓎ") }).ResolvedType;

        // The checks run in order and the first equivalent type wins. Each branch picks a method
        // already resolved by SetNewMethodDefinitions, so that method must have run before this
        // one.
        if (Microsoft.Cci.TypeHelper.TypesAreEquivalent(propertyType, types.SystemBoolean))
            {
            method = this.To_Bolean;
            }
        else if (Microsoft.Cci.TypeHelper.TypesAreEquivalent(propertyType, types.SystemChar))
            {
            method = this.To_Char;
            }
        else if (Microsoft.Cci.TypeHelper.TypesAreEquivalent(propertyType, nstdSByte))
            {
            method = this.To_SByte;
            }
        else if (Microsoft.Cci.TypeHelper.TypesAreEquivalent(propertyType, nstdByte))
            {
            method = this.To_Byte;
            }
        else if (Microsoft.Cci.TypeHelper.TypesAreEquivalent(propertyType, types.SystemInt16))
            {
            method = this.To_Int16;
            }
        else if (Microsoft.Cci.TypeHelper.TypesAreEquivalent(propertyType, types.SystemUInt16))
            {
            method = this.To_UInt16;
            }
        else if (Microsoft.Cci.TypeHelper.TypesAreEquivalent(propertyType, types.SystemInt32))
            {
            method = this.To_Int32;
            }
        else if (Microsoft.Cci.TypeHelper.TypesAreEquivalent(propertyType, types.SystemUInt32))
            {
            method = this.To_UInt32;
            }
        else if (Microsoft.Cci.TypeHelper.TypesAreEquivalent(propertyType, types.SystemInt64))
            {
            method = this.To_Int64;
            }
        else if (Microsoft.Cci.TypeHelper.TypesAreEquivalent(propertyType, types.SystemUInt64))
            {
            method = this.To_UInt64;
            }
        else if (Microsoft.Cci.TypeHelper.TypesAreEquivalent(propertyType, nstdSingle))
            {
            method = this.To_Single;
            }
        else if (Microsoft.Cci.TypeHelper.TypesAreEquivalent(propertyType, nstdDouble))
            {
            method = this.To_Double;
            }
        else if (Microsoft.Cci.TypeHelper.TypesAreEquivalent(propertyType, types.SystemDateTime))
            {
            method = this.To_DateTime;
            }
        else if (Microsoft.Cci.TypeHelper.TypesAreEquivalent(propertyType, types.SystemDecimal))
            {
            method = this.To_Decimal;
            }
        else
            {
            // Any type not matched above, such as a user class or struct, returns false and falls
            // to the lookup-call path in the constructor.
            bRet = false;
            }

        // Enums never reach this method, because the constructor handles them first even if their
        // underlying type is listed here.
        return bRet;
        }

    /// <summary>
    /// Create new method definitions
    /// <para>
    /// Resolves Enum.Parse(Type, String) and the System.Convert methods that take a String.
    /// </para>
    /// </summary>
    private void SetNewMethodDefinitions()
        {
        // Every lookup here is done once per builder, and so once per cached property type.
        Microsoft.Cci.INameTable nameTable = this.CodeGeneratorHost.MetadataHost.NameTable;
        Microsoft.Cci.INamespaceTypeReference nstdString = this.CodeGeneratorHost.MsCorLib.SystemString;
        // This is resolved on the core library's Enum type with the signature (Type, String),
        // which the enum shape relies on for its stack order.
        this.Parse_SystemType_and_SystemString = Microsoft.Cci.TypeHelper.GetMethod(this.CodeGeneratorHost.MsCorLib.SystemEnum.ResolvedType, nameTable.GetNameFor(StringDecoder.Decode("ᒹᓊᓛᓜᓎ")), this.CodeGeneratorHost.MsCorLib.SystemType, nstdString);

        // System.Convert class
        Microsoft.Cci.INamespaceTypeDefinition nstdConvert = this.CodeGeneratorHost.MsCorLib.GetTypeReference(new string[] { StringDecoder.Decode("ᒼᓢᓜᓝᓎᓖ"), StringDecoder.Decode("ᒬᓘᓗᓟᓎᓛᓝ") }).ResolvedType;

        // Each conversion method is picked by name and a single String parameter, so it matches
        // the one-string stack built in the constructor's conversion branch.
        this.To_Bolean = Microsoft.Cci.TypeHelper.GetMethod(nstdConvert, nameTable.GetNameFor(StringDecoder.Decode("ᒽᓘᒫᓘᓘᓕᓎᓊᓗ")), nstdString);
        this.To_Char = Microsoft.Cci.TypeHelper.GetMethod(nstdConvert, nameTable.GetNameFor(StringDecoder.Decode("ᒽᓘᒬᓑᓊᓛ")), nstdString);
        this.To_SByte = Microsoft.Cci.TypeHelper.GetMethod(nstdConvert, nameTable.GetNameFor(StringDecoder.Decode("ᒽᓘᒼᒫᓢᓝᓎ")), nstdString);
        this.To_Byte = Microsoft.Cci.TypeHelper.GetMethod(nstdConvert, nameTable.GetNameFor(StringDecoder.Decode("ᒽᓘᒫᓢᓝᓎ")), nstdString);
        this.To_Int16 = Microsoft.Cci.TypeHelper.GetMethod(nstdConvert, nameTable.GetNameFor(StringDecoder.Decode("ᒽᓘᒲᓗᓝᒚᒟ")), nstdString);
        this.To_UInt16 = Microsoft.Cci.TypeHelper.GetMethod(nstdConvert, nameTable.GetNameFor(StringDecoder.Decode("ᒽᓘᒾᒲᓗᓝᒚᒟ")), nstdString);
        this.To_Int32 = Microsoft.Cci.TypeHelper.GetMethod(nstdConvert, nameTable.GetNameFor(StringDecoder.Decode("ᒽᓘᒲᓗᓝᒜᒛ")), nstdString);
        this.To_UInt32 = Microsoft.Cci.TypeHelper.GetMethod(nstdConvert, nameTable.GetNameFor(StringDecoder.Decode("ᒽᓘᒾᒲᓗᓝᒜᒛ")), nstdString);
        this.To_Int64 = Microsoft.Cci.TypeHelper.GetMethod(nstdConvert, nameTable.GetNameFor(StringDecoder.Decode("ᒽᓘᒲᓗᓝᒟᒝ")), nstdString);
        this.To_UInt64 = Microsoft.Cci.TypeHelper.GetMethod(nstdConvert, nameTable.GetNameFor(StringDecoder.Decode("ᒽᓘᒾᒲᓗᓝᒟᒝ")), nstdString);
        this.To_Single = Microsoft.Cci.TypeHelper.GetMethod(nstdConvert, nameTable.GetNameFor(StringDecoder.Decode("ᒽᓘᒼᓒᓗᓐᓕᓎ")), nstdString);
        this.To_Double = Microsoft.Cci.TypeHelper.GetMethod(nstdConvert, nameTable.GetNameFor(StringDecoder.Decode("ᒽᓘᒭᓘᓞᓋᓕᓎ")), nstdString);
        this.To_DateTime = Microsoft.Cci.TypeHelper.GetMethod(nstdConvert, nameTable.GetNameFor(StringDecoder.Decode("ᒽᓘᒭᓊᓝᓎᒽᓒᓖᓎ")), nstdString);
        // These fields are set only here. The constructor must call this method before
        // CreateMethodDefinition or the enum branch reads them.
        this.To_Decimal = Microsoft.Cci.TypeHelper.GetMethod(nstdConvert, nameTable.GetNameFor(StringDecoder.Decode("ᒽᓘᒭᓎᓌᓒᓖᓊᓕ")), nstdString);
        }
    #endregion

    #region Field
    /// <summary>Host of code generator</summary>
    private ICodeGeneratorHost CodeGeneratorHost { get; set; }

    /// <summary>Operation code that converts data type</summary>
    private Microsoft.Cci.OperationCode ConvertOpCode { get; set; }

    /// <summary>Property type</summary>
    private Microsoft.Cci.ITypeDefinition PropertyType { get; set; }

    /// <summary>Operations</summary>
    private List<Microsoft.Cci.MutableCodeModel.Operation> Operations { get; set; }

    /// <summary>Placeholder for the operation that loads the value</summary>
    private Microsoft.Cci.MutableCodeModel.Operation ldstr_this { get; set; }

    /// <summary>Placeholder for the call to the lookup method of the declaring class</summary>
    private Microsoft.Cci.MutableCodeModel.Operation ValueLookupCall { get; set; }

    /// <summary>Method that gets a Type from a RuntimeTypeHandle</summary>
    private Microsoft.Cci.IMethodDefinition TypeFromHandleMethod { get; set; }

    /// <summary>L.O. Parse implementation : Parse(Type, String) </summary>
    private Microsoft.Cci.IMethodDefinition Parse_SystemType_and_SystemString { get; set; }

    /// <summary>L.O. ToBoolean implementation : ToBoolean(String) </summary>
    private Microsoft.Cci.IMethodDefinition To_Bolean { get; set; }

    /// <summary>L.O. ToChar implementation : To_Char(String) </summary>
    private Microsoft.Cci.IMethodDefinition To_Char { get; set; }

    /// <summary>L.O. ToDateTime implementation : ToDateTime(String) </summary>
    private Microsoft.Cci.IMethodDefinition To_DateTime { get; set; }

    /// <summary>L.O. To_Decimal implementation : To_Decimal(String) </summary>
    private Microsoft.Cci.IMethodDefinition To_Decimal { get; set; }

    /// <summary>L.O. To_Int16 implementation : To_Int16(String) </summary>
    private Microsoft.Cci.IMethodDefinition To_Int16 { get; set; }

    /// <summary>L.O. To_UInt16 implementation : To_UInt16(String) </summary>
    private Microsoft.Cci.IMethodDefinition To_UInt16 { get; set; }

    /// <summary>L.O. To_Int32 implementation : To_Int32(String) </summary>
    private Microsoft.Cci.IMethodDefinition To_Int32 { get; set; }

    /// <summary>L.O. To_UInt32 implementation : To_UInt32(String) </summary>
    private Microsoft.Cci.IMethodDefinition To_UInt32 { get; set; }

    /// <summary>L.O. To_Int64 implementation : To_Int64(String) </summary>
    private Microsoft.Cci.IMethodDefinition To_Int64 { get; set; }

    /// <summary>L.O. To_UInt64 implementation : To_UInt64(String) </summary>
    private Microsoft.Cci.IMethodDefinition To_UInt64 { get; set; }

    /// <summary>L.O. To_SByte implementation : To_SByte(String) </summary>
    private Microsoft.Cci.IMethodDefinition To_SByte { get; set; }

    /// <summary>L.O. To_Byte implementation : To_Byte(String) </summary>
    private Microsoft.Cci.IMethodDefinition To_Byte { get; set; }

    /// <summary>L.O. To_Double implementation : To_Double(String) </summary>
    private Microsoft.Cci.IMethodDefinition To_Double { get; set; }

    /// <summary>L.O. To_Single implementation : To_Single(String) </summary>
    private Microsoft.Cci.IMethodDefinition To_Single { get; set; }

    /// <summary>
    ///	BoxingOperationBuilder instance storing Table (by property type)
    ///	</summary>
    static private Dictionary<Microsoft.Cci.ITypeDefinition, BoxingOperationBuilder> table = new Dictionary<Microsoft.Cci.ITypeDefinition, BoxingOperationBuilder>();

    /// <summary>
    /// sync object
    /// </summary>
    static private object syncObj = new object();
    #endregion
    }
