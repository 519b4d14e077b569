using System;
using System.Collections.Generic;
using System.Linq;
using Microsoft.Cci;
using Microsoft.Cci.Immutable;
using Microsoft.Cci.MutableCodeModel;

/// <summary>
/// Rewrites property accessors for simulation.
/// 
/// For property getters, code is added that returns either a constant value or the
/// last value stored by the setter, depending on the configured simulation mode.
/// 
/// For property setters, code is added that stores the new value so that a later
/// getter call can return it.
/// 
/// The added code only runs if the driver's runtime state check allows it.
/// </summary>
internal sealed class PropertyCodeGenerator : DriverCodeGenerator
{
    #region Private members

    private IPropertyDefinition ModifyGetterStatements { get; set; }
    private IPropertyDefinition ModifySetterStatements { get; set; }
    private IMethodDefinition ModifyPropertyGetterMethod { get; set; }
    private ITypeDefinition ModifyPropertyGetterType { get; set; }
    private ManagedPointerType ModifyPropertyGetterParameter { get; set; }

    #endregion

    /// <summary>
    /// Initialization
    /// </summary>
    /// <param name="codeGeneratorHost"></param>
    internal PropertyCodeGenerator(ICodeGeneratorHost codeGeneratorHost)
        : base(codeGeneratorHost)
    {
        // These member lookups can yield null when the name isn't found. They are later
        // dereferenced without a check when the state-check code is built.
        ModifyGetterStatements = GetMemberByName(CodeGeneratorHost.CciDriverTypes.ModifyValueCallOnGetter,
            CodeGeneratorHost.MetadataHost.NameTable.GetNameFor(StringDecoder.Decode("ᒲᓗᓒᓝᒸᓙᓝᓒᓘᓗᓜ")));
        ModifySetterStatements = GetMemberByName(CodeGeneratorHost.CciDriverTypes.ModifyValueCallOnSetter,
            CodeGeneratorHost.MetadataHost.NameTable.GetNameFor(StringDecoder.Decode("ᒼᓒᓖᓞᓕᓊᓝᓒᓘᓗᒮᓗᓊᓋᓕᓎᓍ")));
        ModifyPropertyGetterMethod = TypeHelper.GetMethod(
            CodeGeneratorHost.MsCorLib.SystemType.ResolvedType,
            codeGeneratorHost.MetadataHost.NameTable.GetNameFor(StringDecoder.Decode("ᒰᓎᓝᒽᓢᓙᓎᒯᓛᓘᓖᒱᓊᓗᓍᓕᓎ")),
            new ITypeReference[] { codeGeneratorHost.MsCorLib.QualifiedName(new string[] { StringDecoder.Decode("ᒼᓢᓜᓝᓎᓖ"), StringDecoder.Decode("ᒻᓞᓗᓝᓒᓖᓎᒽᓢᓙᓎᒱᓊᓗᓍᓕᓎ") }).ResolvedType });
        ModifyPropertyGetterType = CodeGeneratorHost.MsCorLib.SystemObject.ResolvedType;
        // The fetch method takes its out value as a managed pointer to object, which matches the
        // object-typed local passed with ldloca.
        ModifyPropertyGetterParameter = ManagedPointerType.GetManagedPointerType(ModifyPropertyGetterType,
          CodeGeneratorHost.MetadataHost.InternFactory);
    }

    private ITypeDefinition MetadataHost
    {
        get {
            return CodeGeneratorHost.CciDriverTypes.MetadataHost;
        }
    }

    private Type MetadataHostClrType
    {
        get {
            return CodeGeneratorHost.ClrDriverTypes.MetadataHost;
        }
    }

    /// <summary>
    /// Main driving function
    /// </summary>
    /// <param name="clrDriverType"></param>
    /// <param name="body"></param>
    /// <param name="bodyOperations"></param>
    /// <param name="method"></param>
    /// <param name="memberDef"></param>
    protected sealed override void GenerateCode(Type clrDriverType, MethodBody body, List<IOperation> bodyOperations, IMethodDefinition method, ITypeDefinitionMember memberDef)
    {
        // Make sure we're dealing with a property
        PropertyDefinition propDef = memberDef as PropertyDefinition;
        if (!IsPropertyAdjustmentApplicable(propDef, method))
            return;

        List<Operation> newOperations = new List<Operation>();
        // This index is shared by ref with the generator helpers, so every insert keeps the
        // generated operations in order.
        int instructionIndex = 0;
        bool isRequired = false;

        // Final jump target
        Operation modifyOperationNop = new Operation { OperationCode = OperationCode.Nop, Location = SourceDummy.PrimarySourceLocation };
        OperationHolder modifyOperationInstruction = new OperationHolder(modifyOperationNop);
        List<SimulationSetting> valuesList = CollectModelAttributes<SimulationSetting>(propDef, clrDriverType, MetadataHostClrType, new AttributeFactory<SimulationSetting>(CreateSimulationSetting));

        // For all simulation settings found
        foreach (SimulationSetting adjustRecord in valuesList)
        {
            // Necessary jump target
            Operation modifyJumpOperationNop = new Operation { OperationCode = OperationCode.Nop, Location = SourceDummy.PrimarySourceLocation };
            OperationHolder modifyJumpOperationInstruction = new OperationHolder(modifyJumpOperationNop);

            string modifyStmt = adjustRecord.Source;
            string modifyType = adjustRecord.Name;
            SimulationMode simMode = adjustRecord.Mode;

            // Manual settings produce no code. This includes attributes whose mode is missing or
            // can't be parsed, since those are read as Manual.
            if (simMode != SimulationMode.Manual)
            {
                bool modifyGetter = method == propDef.Getter;
                // A setter is only rewritten in LastValue mode, because only that mode needs the
                // written value stored. In ConstantValue mode the setter keeps its original
                // behaviour.
                bool modifySetter = method == propDef.Setter && simMode == SimulationMode.LastValue;

                IMethodDefinition enqueueOnGetterMethod = null;
                if (modifyGetter || modifySetter)
                {
                    enqueueOnGetterMethod = GetAccessorMethod(method, modifyType);
                }

                if (enqueueOnGetterMethod != null)
                {
                    newOperations.Insert(instructionIndex++, new Operation() { OperationCode = OperationCode.Ldarg_0, Location = SourceDummy.PrimarySourceLocation });
                    newOperations.Insert(instructionIndex++, new Operation() { OperationCode = OperationCode.Ldstr, Value = modifyType, Location = SourceDummy.PrimarySourceLocation });
                    newOperations.Insert(instructionIndex++, new Operation() { OperationCode = OperationCode.Callvirt, Value = enqueueOnGetterMethod, Location = SourceDummy.PrimarySourceLocation });
                    // The accessor call's result is compared with zero, so a false result jumps
                    // past this setting's generated code to its closing nop, and the next setting,
                    // if there is one, is tried.
                    newOperations.Insert(instructionIndex++, new Operation() { OperationCode = OperationCode.Ldc_I4_0, Location = SourceDummy.PrimarySourceLocation });
                    newOperations.Insert(instructionIndex++, new Operation() { OperationCode = OperationCode.Ceq, Location = SourceDummy.PrimarySourceLocation });
                    newOperations.Insert(instructionIndex++, new Operation() { OperationCode = OperationCode.Brtrue, Value = modifyJumpOperationInstruction, Location = SourceDummy.PrimarySourceLocation });
                }

                if (modifyGetter)
                {
                    // Generate the simulated getter
                    GenerateModifyStatementForGetter(clrDriverType, body, newOperations, ref instructionIndex, method, propDef, simMode, modifyStmt);
                }
                else if (modifySetter)
                {
                    // Generate code for setters
                    GenerateModifyStatementForSetter(clrDriverType, body, newOperations, ref instructionIndex, method, propDef, simMode, modifyStmt);
                }

                // Once true, this stays true for all later settings. Each setting then gets a
                // closing nop as its jump target even when it produced no code itself.
                isRequired = isRequired || (enqueueOnGetterMethod != null) || newOperations.Count > 0;

                // All those inserted instructions belong to the current instruction
                if (isRequired)
                    newOperations.Insert(instructionIndex++, modifyJumpOperationNop);
            }
        }

        // Finally, add those operations to the current code
        if (isRequired)
        {
            // This final nop ends the generated block. It is only added when some code was
            // generated, so a property whose settings are all Manual, or that has no settings, is
            // left unchanged.
            newOperations.Insert(instructionIndex++, modifyOperationNop);
            SimulateNoDeviceSupportForProperties(body, bodyOperations, newOperations);
        }
    }

    /// <summary>
    /// Generates a getter body that returns either a constant value or the last stored value.
    /// </summary>
    /// <param name="clrDriverType"></param>
    /// <param name="body"></param>
    /// <param name="newOperations"></param>
    /// <param name="instructionIndex"></param>
    /// <param name="method"></param>
    /// <param name="propDef"></param>
    /// <param name="simMode"></param>
    /// <param name="parameter"></param>
    private void GenerateModifyStatementForGetter(Type clrDriverType, MethodBody body, List<Operation> newOperations, ref int instructionIndex, IMethodDefinition method, IPropertyDefinition propDef, SimulationMode simMode, String parameter)
    {
        if (body.LocalVariables == null) body.LocalVariables = new List<ILocalDefinition>();
        // The added locals must start zeroed so the getter's result local holds a defined value on
        // every path through the generated code.
        body.LocalsAreZeroed = true;

        // Create local definition
        LocalDefinition localCond = new LocalDefinition { Type = propDef.Type.ResolvedType };
        body.LocalVariables.Add(localCond);
        bool handlingValueType = IsValueType(propDef.Type.ResolvedType);
        // Selected once here because both the stored value and the result share the property's
        // type.
        OperationCode propertyValueTypeResolveFunction = (handlingValueType) ? OperationCode.Unbox_Any : OperationCode.Castclass;

        // Create instructions
        Operation opEmptyNop = new Operation { OperationCode = OperationCode.Nop, Location = SourceDummy.PrimarySourceLocation };
        OperationHolder instructionEmptyNop = new OperationHolder(opEmptyNop);

        ITypeDefinition definingClass = FindDriverBaseType(body.MethodDefinition.ContainingTypeDefinition.ResolvedType);
        BoxingOperationBuilder valueBuilder = BoxingOperationBuilder.Create(CodeGeneratorHost, propDef.Type.ResolvedType);

        // Handle various simulation modes
        if (simMode == SimulationMode.ConstantValue)
        {
            // Load the constant value
            List<Operation> ops = valueBuilder.BuildValueOperations(definingClass, new Operation { OperationCode = OperationCode.Ldstr, Value = parameter });
            for (int i = 0; i < ops.Count; i++)
                newOperations.Insert(instructionIndex++, ops[i]);
            newOperations.Insert(instructionIndex++, new Operation { OperationCode = OperationCode.Stloc, Value = localCond, Location = SourceDummy.PrimarySourceLocation });
        }
        else if (simMode == SimulationMode.LastValue)
        {
            // Use the stored value if present, else the constant value
            Operation returnOperationCond = new Operation() { OperationCode = OperationCode.Nop, Location = SourceDummy.PrimarySourceLocation };
            OperationHolder returnInstruction = new OperationHolder(returnOperationCond);

            LocalDefinition valueContainer = new LocalDefinition() { Type = this.ModifyPropertyGetterType };
            body.LocalVariables.Add(valueContainer);

            LocalDefinition resultContainer = new LocalDefinition() { Type = CodeGeneratorHost.MsCorLib.SystemBoolean.ResolvedType };
            body.LocalVariables.Add(resultContainer);

            // Method retrieving the stored value
            IMethodDefinition method2Function = TypeExtensions.FindMethod(definingClass, CodeGeneratorHost.MetadataHost.NameTable.GetNameFor(StringDecoder.Decode("ᒰᓎᓝᒬᓊᓌᓑᓎᒿᓊᓕᓞᓎ")), new ITypeReference[] { ModifyPropertyGetterParameter });

            newOperations.Insert(instructionIndex++, new Operation { OperationCode = OperationCode.Ldarg_0, Location = SourceDummy.PrimarySourceLocation });
            newOperations.Insert(instructionIndex++, new Operation { OperationCode = OperationCode.Ldloca, Value = valueContainer, Location = SourceDummy.PrimarySourceLocation });
            newOperations.Insert(instructionIndex++, new Operation { OperationCode = OperationCode.Callvirt, Value = method2Function, Location = SourceDummy.PrimarySourceLocation });
            newOperations.Insert(instructionIndex++, new Operation { OperationCode = OperationCode.Ldc_I4_0, Location = SourceDummy.PrimarySourceLocation });
            // The fetch method's result is inverted. When it reports that no value is stored, the
            // branch goes to the constant-value fallback; otherwise the stored object is converted
            // to the property type.
            newOperations.Insert(instructionIndex++, new Operation { OperationCode = OperationCode.Ceq, Location = SourceDummy.PrimarySourceLocation });
            newOperations.Insert(instructionIndex++, new Operation { OperationCode = OperationCode.Stloc, Value = resultContainer, Location = SourceDummy.PrimarySourceLocation });
            newOperations.Insert(instructionIndex++, new Operation { OperationCode = OperationCode.Ldloc, Value = resultContainer, Location = SourceDummy.PrimarySourceLocation });
            newOperations.Insert(instructionIndex++, new Operation { OperationCode = OperationCode.Brtrue, Value = returnInstruction, Location = SourceDummy.PrimarySourceLocation });
            newOperations.Insert(instructionIndex++, new Operation { OperationCode = OperationCode.Ldloc, Value = valueContainer, Location = SourceDummy.PrimarySourceLocation });
            // Value types are unboxed with unbox.any and reference types are cast with castclass.
            // For an int property the stored object must be a boxed int, or the cast fails at run
            // time.
            newOperations.Insert(instructionIndex++, new Operation { OperationCode = propertyValueTypeResolveFunction, Value = propDef.Type.ResolvedType, Location = SourceDummy.PrimarySourceLocation });
            newOperations.Insert(instructionIndex++, new Operation { OperationCode = OperationCode.Stloc, Value = localCond, Location = SourceDummy.PrimarySourceLocation });
            // Skips the constant fallback, so a stored value takes priority over the configured
            // constant.
            newOperations.Insert(instructionIndex++, new Operation { OperationCode = OperationCode.Br, Value = instructionEmptyNop, Location = SourceDummy.PrimarySourceLocation }); // goto emptyNop (bypass constant value)
            newOperations.Insert(instructionIndex++, returnOperationCond); // will be jumped to when no value is stored
            List<Operation> opsPart2 = valueBuilder.BuildValueOperations(definingClass, new Operation { OperationCode = OperationCode.Ldstr, Value = parameter });
            for (int i = 0; i < opsPart2.Count; i++)
                newOperations.Insert(instructionIndex++, opsPart2[i]);
            newOperations.Insert(instructionIndex++, new Operation { OperationCode = OperationCode.Stloc, Value = localCond, Location = SourceDummy.PrimarySourceLocation });
        }

        newOperations.Insert(instructionIndex++, opEmptyNop); // will be target of jump

        newOperations.Insert(instructionIndex++, new Operation { OperationCode = OperationCode.Ldloc, Value = localCond, Location = SourceDummy.PrimarySourceLocation });
        newOperations.Insert(instructionIndex++, new Operation { OperationCode = OperationCode.Ret, Location = SourceDummy.PrimarySourceLocation });

        // One extra slot is reserved for loading the result local before the return.
        body.MaxStack++; // Ldloc ... -> result type
    }

    /// <summary>
    /// Determines whether the given type is a value type.
    /// </summary>
    /// <param name="type">The type to check</param>
    /// <returns>Whether the type is not a reference type.</returns>
    private bool IsValueType(ITypeDefinition type)
    {
        return !type.IsReferenceType;
    }

    /// <summary>
    /// Stores the new value and returns.
    /// </summary>
    /// <param name="clrDriverType"></param>
    /// <param name="body"></param>
    /// <param name="newOperations"></param>
    /// <param name="instructionIndex"></param>
    /// <param name="method"></param>
    /// <param name="propDef"></param>
    /// <param name="simMode"></param>
    /// <param name="parameter"></param>
    private void GenerateModifyStatementForSetter(Type clrDriverType, MethodBody body, List<Operation> newOperations, ref int instructionIndex, IMethodDefinition method, IPropertyDefinition propDef, SimulationMode simMode, String parameter)
    {
        // Find the storing method
        ITypeDefinition definingClass = FindDriverBaseType(method.ContainingTypeDefinition.ResolvedType);
        IMethodDefinition function = TypeHelper.GetMethod(definingClass, CodeGeneratorHost.MetadataHost.NameTable.GetNameFor(StringDecoder.Decode("ᒾᓙᓍᓊᓝᓎᒬᓊᓌᓑᓎᒿᓊᓕᓞᓎ")), new ITypeReference[] { CodeGeneratorHost.MsCorLib.SystemObject });

        // Store value
        newOperations.Insert(instructionIndex++, new Operation { OperationCode = OperationCode.Ldarg_0, Location = SourceDummy.PrimarySourceLocation });
        newOperations.Insert(instructionIndex++, new Operation { OperationCode = OperationCode.Ldarg_1, Location = SourceDummy.PrimarySourceLocation });
        // The storing method takes an object, so a value-type argument must be boxed first.
        // Reference types are passed as they are.
        if (IsValueType(propDef.Type.ResolvedType))
            newOperations.Insert(instructionIndex++, new Operation { OperationCode = OperationCode.Box, Value = propDef.Type.ResolvedType, Location = SourceDummy.PrimarySourceLocation });
        newOperations.Insert(instructionIndex++, new Operation { OperationCode = OperationCode.Callvirt, Value = function, Location = SourceDummy.PrimarySourceLocation });
        // The setter returns right after storing the value, so the original setter body never runs
        // on this path.
        newOperations.Insert(instructionIndex++, new Operation { OperationCode = OperationCode.Ret, Location = SourceDummy.PrimarySourceLocation });
    }

    /// <summary>
    /// Adds the generated code to the method, guarded by the driver's state check.
    /// </summary>
    /// <param name="body"></param>
    /// <param name="bodyOperations"></param>
    /// <param name="newOperations"></param>
    private void SimulateNoDeviceSupportForProperties(MethodBody body, List<IOperation> bodyOperations, List<Operation> newOperations)
    {
        // Required values
        int instructionIndex = 0;
        ITypeDefinition definingClass = FindDriverBaseType(body.MethodDefinition.ContainingTypeDefinition.ResolvedType);
        IPropertyDefinition vipDef = GetMemberByName(definingClass, CodeGeneratorHost.MetadataHost.NameTable.GetNameFor(StringDecoder.Decode("ᒼᓎᓜᓜᓒᓘᓗ")));
        // The branch target wraps the original first instruction, taken before anything is
        // inserted, so the check can jump past all of the simulated code into the unmodified body.
        // This assumes the body has at least one operation.
        OperationHolder instruction0 = new OperationHolder(bodyOperations[0]);

        // Values and helpers
        if (body.LocalVariables == null) body.LocalVariables = new List<ILocalDefinition>();

        body.LocalsAreZeroed = true;
        LocalDefinition checkFailedLocal = new LocalDefinition { Type = CodeGeneratorHost.MsCorLib.SystemBoolean };
        body.LocalVariables.Add(checkFailedLocal);

        // If the check fails, run the original code
        bodyOperations.Insert(instructionIndex++, new Operation { OperationCode = OperationCode.Ldarg_0, Location = SourceDummy.PrimarySourceLocation });
        bodyOperations.Insert(instructionIndex++, new Operation { OperationCode = OperationCode.Callvirt, Value = vipDef.Getter.ResolvedMethod, Location = SourceDummy.PrimarySourceLocation });
        bodyOperations.Insert(instructionIndex++, new Operation { OperationCode = OperationCode.Call, Value = ModifyGetterStatements.Getter.ResolvedMethod, Location = SourceDummy.PrimarySourceLocation });
        bodyOperations.Insert(instructionIndex++, new Operation { OperationCode = OperationCode.Call, Value = ModifySetterStatements.Getter.ResolvedMethod, Location = SourceDummy.PrimarySourceLocation });
        bodyOperations.Insert(instructionIndex++, new Operation { OperationCode = OperationCode.Ldc_I4_0, Location = SourceDummy.PrimarySourceLocation });
        // The state check's result is compared with zero, so the branch to the original first
        // instruction is taken when the check yields false; only a true result falls through into
        // the simulated code.
        bodyOperations.Insert(instructionIndex++, new Operation { OperationCode = OperationCode.Ceq, Location = SourceDummy.PrimarySourceLocation });
        bodyOperations.Insert(instructionIndex++, new Operation { OperationCode = OperationCode.Stloc, Value = checkFailedLocal, Location = SourceDummy.PrimarySourceLocation });
        bodyOperations.Insert(instructionIndex++, new Operation { OperationCode = OperationCode.Ldloc, Value = checkFailedLocal, Location = SourceDummy.PrimarySourceLocation });
        bodyOperations.Insert(instructionIndex++, new Operation { OperationCode = OperationCode.Brtrue, Value = instruction0, Location = SourceDummy.PrimarySourceLocation });
        // The simulated code is placed right after the state check and ahead of the original body.
        // Every simulated path ends in a ret, so the original body only runs when the check
        // branches to its first instruction.
        bodyOperations.InsertRange(instructionIndex, newOperations);

        // Two slots are added for the check: the instance and the value returned by the property
        // getter are on the stack together.
        body.MaxStack += 2;
    }

    #region Simulation mode helper member

    /// <summary>
    /// Determines the simulation mode of a setting.
    /// </summary>
    /// <param name="attribute">The attribute describing this setting</param>
    /// <returns>The simulation mode found.</returns>
    private SimulationMode GetSimulationModeOfAdjustment(AttributeReader attribute)
    {
        // A missing value means the setting is Manual. The mode is converted by member name rather
        // than by number, so an enum from another assembly maps correctly when its names match.
        Enum simulationModeObj = attribute.GetValue<Enum>(StringDecoder.Decode("ᒶᓘᓍᓎ"));
        if (simulationModeObj == null)
            return SimulationMode.Manual;

        try
        {
            string simulationModeName = Enum.GetName(simulationModeObj.GetType(), simulationModeObj);
            return (SimulationMode)Enum.Parse(typeof(SimulationMode), simulationModeName);
        }
        catch
        {
            return SimulationMode.Manual;
        }
    }

    /// <summary>
    /// Determines whether the given method/property are valid and can be adjusted.
    /// </summary>
    /// <param name="propDef">The property to check</param>
    /// <param name="method">The method which is associated with the property (getter/setter)</param>
    /// <returns>Whether the property can be adjusted via getter/setter modifications.</returns>
    private bool IsPropertyAdjustmentApplicable(IPropertyDefinition propDef, IMethodDefinition method)
    {
        // Given property must exist
        if (propDef == null)
            return false;

        // Static properties are not adjusted
        if (PropertyExtensions.IsStaticProperty(propDef))
            return false;

        // Instance properties of any accessor kind pass here. Whether a getter or a setter is
        // actually rewritten depends on the simulation mode.
        return true;
    }

    /// <summary>
    /// Retrieves a property definition by its name
    /// </summary>
    /// <param name="def">The type to search</param>
    /// <param name="propName">The name of the property to find</param>
    /// <returns>The found property or null.</returns>
    private static IPropertyDefinition GetMemberByName(ITypeDefinition def, IName propName)
    {
        // Inherited members are searched as well, and the first property with a matching name
        // wins.
        return def.GetMembersNamed(propName, true).OfType<IPropertyDefinition>().FirstOrDefault();
    }

    /// <summary>
    /// Creates the simulation setting described by the given attribute.
    /// </summary>
    /// <param name="name">The setting name</param>
    /// <param name="attribute">The attribute describing the setting</param>
    /// <returns>The setting.</returns>
    private SimulationSetting CreateSimulationSetting(string name, AttributeReader attribute)
    {
        SimulationSetting setting = new SimulationSetting();
        setting.Name = name;
        setting.Mode = GetSimulationModeOfAdjustment(attribute);
        // The value source text is passed to the value builder as a string literal. In
        // ConstantValue and LastValue modes it supplies the constant.
        setting.Source = attribute.GetValue<string>(StringDecoder.Decode("ᒭᓎᓏᓊᓞᓕᓝ"));
        return setting;
    }

    #endregion

    #region Property Adjustment Helper Member

    /// <summary>
    /// Stores information about a property's simulation setting.
    /// </summary>
    private class SimulationSetting
    {
        /// <summary>
        /// The setting name.
        /// </summary>
        internal string Name;
        /// <summary>
        /// The simulation mode.
        /// </summary>
        internal SimulationMode Mode;
        /// <summary>
        /// The value source text.
        /// </summary>
        internal string Source;
    }

    /// <summary>
    /// Simulation modes of a property.
    /// </summary>
    private enum SimulationMode
    {
        /// <summary>
        /// The numeric values matter only for the default: a zeroed field reads as Manual.
        /// </summary>
        Manual = 0,
        ConstantValue = 1,
        LastValue = 2,
    }

    #endregion
}
