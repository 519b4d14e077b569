// Stand-in for CCI (Microsoft.Cci): only the members this project calls. ILGenerator builds a Cecil instruction
// list: labels are bound to the next emitted instruction, locals are resolved when the body is made, handlers and
// sequence points, scopes and namespace imports are carried into the method's Cecil body and debug information.
using System;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;
using Mono.Cecil;
using Mono.Cecil.Cil;
using Microsoft.Cci.MutableCodeModel;

namespace Microsoft.Cci
{
    /// <summary>OperationCode values are the IL encodings, so the mapping to Cecil opcodes goes through the encoding.</summary>
    internal static class OperationCodes
    {
        private static readonly Dictionary<int, OpCode> opCodes = typeof(OpCodes)
            .GetFields(BindingFlags.Public | BindingFlags.Static)
            .Select(f => (OpCode)f.GetValue(null))
            .ToDictionary(o => EncodingOf(o));

        private static int EncodingOf(OpCode opCode)
        {
            return opCode.Size == 1 ? opCode.Op2 : (opCode.Op1 << 8) | opCode.Op2;
        }

        internal static OperationCode Of(OpCode opCode)
        {
            return (OperationCode)EncodingOf(opCode);
        }

        internal static OpCode ToCecil(OperationCode operationCode)
        {
            OpCode opCode;
            if (!opCodes.TryGetValue((int)operationCode, out opCode))
            {
                throw new NotSupportedException("No IL encoding for " + operationCode);
            }
            return opCode;
        }
    }

    public sealed class ILGeneratorLabel
    {
        public ILGeneratorLabel() { }

        /// <summary>The instruction the label was marked at; null when it was marked after the last one.</summary>
        internal Instruction Target { get; set; }
        internal bool IsMarked { get; set; }
    }

    public sealed class ILGenerator
    {
        private readonly MetadataReaderHost host;
        private readonly List<ILGeneratorLabel> pendingLabels = new List<ILGeneratorLabel>();
        private readonly List<Handler> handlers = new List<Handler>();
        private readonly Stack<ScopeDebugInformation> openScopes = new Stack<ScopeDebugInformation>();
        private readonly List<ScopeDebugInformation> pendingScopeEnds = new List<ScopeDebugInformation>();
        private readonly List<ScopeDebugInformation> pendingScopeStarts = new List<ScopeDebugInformation>();
        private readonly List<Tuple<ScopeDebugInformation, LocalDefinition>> scopeVariables = new List<Tuple<ScopeDebugInformation, LocalDefinition>>();
        private ILocation pendingLocation;
        private uint offset;

        public ILGenerator(IMetadataHost host, IMethodDefinition methodDefinition)
        {
            this.host = (MetadataReaderHost)host;
            this.Method = ((MutableCodeModel.MethodDefinition)methodDefinition).Definition;
            this.Instructions = new List<Instruction>();
            this.SequencePoints = new List<Tuple<Instruction, IPrimarySourceLocation>>();
            this.TopScopes = new List<ScopeDebugInformation>();
            this.Namespaces = new List<string>();
            this.StartedScopes = new HashSet<ScopeDebugInformation>();
            this.Emitted = new List<IOperation>();
        }

        public class LocalScopeProvider
        {
            public LocalScopeProvider(PdbReader reader) { this.Reader = reader; }
            internal PdbReader Reader { get; private set; }
        }

        internal Mono.Cecil.MethodDefinition Method { get; private set; }
        internal List<Instruction> Instructions { get; private set; }
        internal List<Tuple<Instruction, IPrimarySourceLocation>> SequencePoints { get; private set; }
        internal List<ScopeDebugInformation> TopScopes { get; private set; }
        internal List<string> Namespaces { get; private set; }
        internal HashSet<ScopeDebugInformation> StartedScopes { get; private set; }
        internal List<IOperation> Emitted { get; private set; }
        internal IEnumerable<Tuple<ScopeDebugInformation, LocalDefinition>> ScopeVariables { get { return this.scopeVariables; } }

        private sealed class Handler
        {
            internal HandlerKind Kind;
            internal ITypeReference ExceptionType;
            internal ILGeneratorLabel TryStart, TryEnd, HandlerStart, HandlerEnd, FilterStart;
        }

        public static OperationCode LongVersionOf(OperationCode operationCode)
        {
            switch (operationCode)
            {
                case OperationCode.Beq_S: return OperationCode.Beq;
                case OperationCode.Bge_S: return OperationCode.Bge;
                case OperationCode.Bge_Un_S: return OperationCode.Bge_Un;
                case OperationCode.Bgt_S: return OperationCode.Bgt;
                case OperationCode.Bgt_Un_S: return OperationCode.Bgt_Un;
                case OperationCode.Ble_S: return OperationCode.Ble;
                case OperationCode.Ble_Un_S: return OperationCode.Ble_Un;
                case OperationCode.Blt_S: return OperationCode.Blt;
                case OperationCode.Blt_Un_S: return OperationCode.Blt_Un;
                case OperationCode.Bne_Un_S: return OperationCode.Bne_Un;
                case OperationCode.Br_S: return OperationCode.Br;
                case OperationCode.Brfalse_S: return OperationCode.Brfalse;
                case OperationCode.Brtrue_S: return OperationCode.Brtrue;
                case OperationCode.Leave_S: return OperationCode.Leave;
                default: return operationCode;
            }
        }

        public void AddExceptionHandlerInformation(HandlerKind kind, ITypeReference exceptionType, ILGeneratorLabel tryStart, ILGeneratorLabel tryEnd,
            ILGeneratorLabel handlerStart, ILGeneratorLabel handlerEnd, ILGeneratorLabel filterDecisionStart)
        {
            this.handlers.Add(new Handler { Kind = kind, ExceptionType = exceptionType, TryStart = tryStart, TryEnd = tryEnd, HandlerStart = handlerStart,
                HandlerEnd = handlerEnd, FilterStart = filterDecisionStart });
        }

        /// <summary>The label lands on the next emitted instruction; marking it again moves it.</summary>
        public void MarkLabel(ILGeneratorLabel label)
        {
            label.IsMarked = true;
            label.Target = null;
            if (!this.pendingLabels.Contains(label))
            {
                this.pendingLabels.Add(label);
            }
        }

        /// <summary>The next emitted instruction starts a sequence point when the location is a source location.</summary>
        public void MarkSequencePoint(ILocation location)
        {
            this.pendingLocation = location;
        }

        public void BeginScope()
        {
            // The start is a placeholder until the next instruction is emitted.
            ScopeDebugInformation scope = new ScopeDebugInformation(Instruction.Create(OpCodes.Nop), null);
            if (this.openScopes.Count > 0)
            {
                this.openScopes.Peek().Scopes.Add(scope);
            }
            else
            {
                this.TopScopes.Add(scope);
            }
            this.openScopes.Push(scope);
            this.pendingScopeStarts.Add(scope);
        }

        public void EndScope()
        {
            if (this.openScopes.Count > 0)
            {
                this.pendingScopeEnds.Add(this.openScopes.Pop());
            }
        }

        public void UseNamespace(string namespaceFullName)
        {
            this.Namespaces.Add(namespaceFullName);
        }

        public void AddVariableToCurrentScope(ILocalDefinition local)
        {
            if (this.openScopes.Count > 0 && local is LocalDefinition)
            {
                this.scopeVariables.Add(Tuple.Create(this.openScopes.Peek(), (LocalDefinition)local));
            }
        }

        public void AddConstantToCurrentScope(ILocalDefinition local)
        {
            LocalDefinition constant = local as LocalDefinition;
            if (this.openScopes.Count > 0 && constant != null && constant.Constant != null)
            {
                this.openScopes.Peek().Constants.Add(constant.Constant);
            }
        }

        private void Append(OperationCode operationCode, object operand, object value)
        {
            Instruction instruction = Instruction.Create(OpCodes.Nop);
            instruction.OpCode = OperationCodes.ToCecil(operationCode);
            instruction.Operand = operand;
            foreach (ILGeneratorLabel label in this.pendingLabels)
            {
                label.Target = instruction;
            }
            this.pendingLabels.Clear();
            foreach (ScopeDebugInformation scope in this.pendingScopeStarts)
            {
                scope.Start = new InstructionOffset(instruction);
                this.StartedScopes.Add(scope);
            }
            this.pendingScopeStarts.Clear();
            foreach (ScopeDebugInformation scope in this.pendingScopeEnds)
            {
                scope.End = new InstructionOffset(instruction);
            }
            this.pendingScopeEnds.Clear();
            IPrimarySourceLocation location = this.pendingLocation as IPrimarySourceLocation;
            if (location != null && location != SourceDummy.PrimarySourceLocation)
            {
                this.SequencePoints.Add(Tuple.Create(instruction, location));
            }
            this.Instructions.Add(instruction);
            this.Emitted.Add(new Operation { OperationCode = operationCode, Value = value, Offset = this.offset,
                Location = this.pendingLocation ?? SourceDummy.PrimarySourceLocation });
            this.pendingLocation = null;
            this.offset += SizeOf(instruction.OpCode, operand);
        }

        /// <summary>The encoded size of an instruction: its opcode and operand (a switch holds its count and targets).</summary>
        private static uint SizeOf(OpCode opCode, object operand)
        {
            switch (opCode.OperandType)
            {
                case OperandType.InlineNone: return (uint)opCode.Size;
                case OperandType.ShortInlineBrTarget:
                case OperandType.ShortInlineI:
                case OperandType.ShortInlineVar:
                case OperandType.ShortInlineArg: return (uint)opCode.Size + 1;
                case OperandType.InlineVar:
                case OperandType.InlineArg: return (uint)opCode.Size + 2;
                case OperandType.InlineI8:
                case OperandType.InlineR: return (uint)opCode.Size + 8;
                case OperandType.InlineSwitch: return (uint)opCode.Size + 4 + 4 * (uint)((Array)operand).Length;
                default: return (uint)opCode.Size + 4;
            }
        }

        private object Number(OperationCode operationCode, long value)
        {
            switch (OperationCodes.ToCecil(operationCode).OperandType)
            {
                case OperandType.ShortInlineI: return operationCode == OperationCode.Unaligned_ ? (object)(byte)value : (sbyte)value;
                case OperandType.InlineI: return (int)value;
                case OperandType.InlineI8: return value;
                case OperandType.ShortInlineR: return (float)value;
                case OperandType.InlineR: return (double)value;
                case OperandType.ShortInlineArg:
                case OperandType.InlineArg: return this.ParameterAt((int)value);
                case OperandType.ShortInlineVar:
                case OperandType.InlineVar: return new LocalIndex((int)value);
                case OperandType.InlineNone: return null;
                default: throw new ArgumentException(operationCode + " takes no number");
            }
        }

        private Mono.Cecil.ParameterDefinition ParameterAt(int index)
        {
            if (this.Method.HasThis)
            {
                return index == 0 ? this.Method.Body.ThisParameter : this.Method.Parameters[index - 1];
            }
            return this.Method.Parameters[index];
        }

        private ModuleDefinition Module { get { return this.Method.Module; } }

        public void Emit(OperationCode opcode) { this.Append(opcode, null, null); }
        public void Emit(OperationCode opcode, sbyte value) { this.Append(opcode, this.Number(opcode, value), value); }
        public void Emit(OperationCode opcode, byte value) { this.Append(opcode, this.Number(opcode, value), value); }
        public void Emit(OperationCode opcode, short value) { this.Append(opcode, this.Number(opcode, value), value); }
        public void Emit(OperationCode opcode, int value) { this.Append(opcode, this.Number(opcode, value), value); }
        public void Emit(OperationCode opcode, long value) { this.Append(opcode, this.Number(opcode, value), value); }
        public void Emit(OperationCode opcode, float value) { this.Append(opcode, opcode == OperationCode.Ldc_R8 ? (object)(double)value : value, value); }
        public void Emit(OperationCode opcode, double value) { this.Append(opcode, opcode == OperationCode.Ldc_R4 ? (object)(float)value : value, value); }
        public void Emit(OperationCode opcode, string value) { this.Append(opcode, value, value); }
        public void Emit(OperationCode opcode, ILGeneratorLabel label) { this.Append(opcode, label, label); }
        public void Emit(OperationCode opcode, ILGeneratorLabel[] labels) { this.Append(opcode, labels, labels); }

        public void Emit(OperationCode opcode, object value)
        {
            if (value == null) { this.Emit(opcode); return; }
            if (value is ILocalDefinition) { this.Emit(opcode, (ILocalDefinition)value); return; }
            if (value is IParameterDefinition) { this.Emit(opcode, (IParameterDefinition)value); return; }
            if (value is IFieldReference) { this.Emit(opcode, (IFieldReference)value); return; }
            if (value is IMethodReference) { this.Emit(opcode, (IMethodReference)value); return; }
            if (value is ITypeReference) { this.Emit(opcode, (ITypeReference)value); return; }
            if (value is ISignature) { this.Emit(opcode, (ISignature)value); return; }
            if (value is string) { this.Emit(opcode, (string)value); return; }
            if (value is float) { this.Emit(opcode, (float)value); return; }
            if (value is double) { this.Emit(opcode, (double)value); return; }
            this.Append(opcode, this.Number(opcode, Convert.ToInt64(value)), value);
        }

        public void Emit(OperationCode opcode, IFieldReference field)
        {
            this.Append(opcode, this.Module.ImportReference(((FieldWrapper)field).Reference), field);
        }

        /// <summary>The local's index is known only when the body is made, so the local itself stands in until then.</summary>
        public void Emit(OperationCode opcode, ILocalDefinition local)
        {
            this.Append(opcode, local, local);
        }

        public void Emit(OperationCode opcode, IMethodReference method)
        {
            this.Append(opcode, this.Module.ImportReference(Cecil.MethodOf(method)), method);
        }

        public void Emit(OperationCode opcode, IParameterDefinition parameter)
        {
            ParameterWrapper wrapper = parameter as ParameterWrapper;
            if (wrapper == null)
            {
                throw new ArgumentException("Not a parameter read by this host: " + parameter);
            }
            this.Append(opcode, wrapper.Parameter, parameter);
        }

        public void Emit(OperationCode opcode, ISignature signature)
        {
            CallSiteWrapper callSite = signature as CallSiteWrapper;
            if (callSite == null)
            {
                throw new ArgumentException("Not a signature read by this host: " + signature);
            }
            this.Append(opcode, callSite.CallSite, signature);
        }

        /// <summary>newarr takes the array type and emits its element type.</summary>
        public void Emit(OperationCode opcode, ITypeReference type)
        {
            TypeReference cecilType = Cecil.TypeOf(type);
            if (opcode == OperationCode.Newarr && cecilType is ArrayType)
            {
                cecilType = ((ArrayType)cecilType).ElementType;
            }
            this.Append(opcode, this.Module.ImportReference(cecilType), type);
        }

        internal sealed class LocalIndex
        {
            internal LocalIndex(int index) { this.Index = index; }
            internal int Index { get; private set; }
        }

        /// <summary>Resolves labels and locals and builds the handlers; the method is not touched yet.</summary>
        internal List<ExceptionHandler> Finish(IList<VariableDefinition> variables, IList<ILocalDefinition> locals)
        {
            foreach (Instruction instruction in this.Instructions)
            {
                ILGeneratorLabel label = instruction.Operand as ILGeneratorLabel;
                if (label != null)
                {
                    instruction.Operand = TargetOf(label);
                    continue;
                }
                ILGeneratorLabel[] labels = instruction.Operand as ILGeneratorLabel[];
                if (labels != null)
                {
                    instruction.Operand = labels.Select(TargetOf).ToArray();
                    continue;
                }
                ILocalDefinition local = instruction.Operand as ILocalDefinition;
                if (local != null)
                {
                    int index = locals.IndexOf(local);
                    if (index < 0)
                    {
                        throw new InvalidOperationException("A local used by the method is not among its locals.");
                    }
                    instruction.Operand = variables[index];
                    continue;
                }
                LocalIndex localIndex = instruction.Operand as LocalIndex;
                if (localIndex != null)
                {
                    instruction.Operand = variables[localIndex.Index];
                }
            }
            return this.handlers.Select(h => new ExceptionHandler(
                h.Kind == HandlerKind.Catch ? ExceptionHandlerType.Catch
                : h.Kind == HandlerKind.Filter ? ExceptionHandlerType.Filter
                : h.Kind == HandlerKind.Finally ? ExceptionHandlerType.Finally : ExceptionHandlerType.Fault)
            {
                CatchType = h.ExceptionType == null ? null : this.Module.ImportReference(Cecil.TypeOf(h.ExceptionType)),
                TryStart = h.TryStart.Target,
                TryEnd = h.TryEnd.Target,
                HandlerStart = h.HandlerStart.Target,
                HandlerEnd = h.HandlerEnd.Target,
                FilterStart = h.FilterStart == null ? null : h.FilterStart.Target
            }).ToList();
        }

        private static Instruction TargetOf(ILGeneratorLabel label)
        {
            if (!label.IsMarked || label.Target == null)
            {
                throw new InvalidOperationException("A branch goes to a label that was not marked before an instruction.");
            }
            return label.Target;
        }
    }

    /// <summary>The body an ILGenerator built; the rewriter writes it into the method.</summary>
    public sealed class ILGeneratorMethodBody : IMethodBody
    {
        private readonly ILGenerator generator;

        public ILGeneratorMethodBody(ILGenerator generator, bool localsAreZeroed, uint maxStack, IMethodDefinition methodDefinition,
            IEnumerable<ILocalDefinition> localVariables, IEnumerable<ITypeDefinition> privateHelperTypes)
        {
            this.generator = generator;
            this.LocalsAreZeroed = localsAreZeroed;
            this.MaxStack = maxStack;
            this.MethodDefinition = methodDefinition;
            this.LocalVariables = localVariables.ToList();
        }

        public IMethodDefinition MethodDefinition { get; private set; }
        public IEnumerable<IOperation> Operations { get { return this.generator.Emitted; } }
        public IEnumerable<IOperationExceptionInformation> OperationExceptionInformation { get { return Enumerable<IOperationExceptionInformation>.Empty; } }
        public bool LocalsAreZeroed { get; private set; }
        public uint MaxStack { get; private set; }
        public IEnumerable<ILocalDefinition> LocalVariables { get; private set; }

        /// <summary>Replaces the method's IL, locals, handlers and debug information with the generated ones.</summary>
        internal void WriteTo(Mono.Cecil.MethodDefinition method)
        {
            ModuleDefinition module = method.Module;
            List<ILocalDefinition> locals = this.LocalVariables.ToList();
            List<VariableDefinition> variables =
                locals.Select(l => new VariableDefinition(module.ImportReference(Cecil.TypeOf(((LocalDefinition)l).Type)))).ToList();
            List<ExceptionHandler> handlers = this.generator.Finish(variables, locals);

            // Read the old debug information before the body changes under it.
            MethodDebugInformation debugInformation = method.DebugInformation;
            ScopeDebugInformation oldScope = debugInformation.Scope;

            Mono.Cecil.Cil.MethodBody body = method.Body;
            body.Instructions.Clear();
            body.ExceptionHandlers.Clear();
            body.Variables.Clear();
            foreach (VariableDefinition variable in variables) body.Variables.Add(variable);
            foreach (Instruction instruction in this.generator.Instructions) body.Instructions.Add(instruction);
            foreach (ExceptionHandler handler in handlers) body.ExceptionHandlers.Add(handler);
            body.InitLocals = this.LocalsAreZeroed || variables.Count > 0 && body.InitLocals;
            body.MaxStackSize = (int)this.MaxStack;

            debugInformation.SequencePoints.Clear();
            foreach (Tuple<Instruction, IPrimarySourceLocation> point in this.generator.SequencePoints)
            {
                SequencePoint original = ((PrimarySourceLocation)point.Item2).SequencePoint;
                debugInformation.SequencePoints.Add(new SequencePoint(point.Item1, original.Document)
                {
                    StartLine = original.StartLine,
                    StartColumn = original.StartColumn,
                    EndLine = original.EndLine,
                    EndColumn = original.EndColumn
                });
            }
            foreach (Tuple<ScopeDebugInformation, LocalDefinition> scopeVariable in this.generator.ScopeVariables)
            {
                int index = locals.IndexOf(scopeVariable.Item2);
                if (index >= 0)
                {
                    scopeVariable.Item1.Variables.Add(new VariableDebugInformation(variables[index], scopeVariable.Item2.DebugName ?? ("V_" + index)));
                }
            }
            foreach (ScopeDebugInformation scope in this.generator.TopScopes)
            {
                RemoveUnstarted(scope, this.generator.StartedScopes);
            }
            List<ScopeDebugInformation> tops = this.generator.TopScopes.Where(this.generator.StartedScopes.Contains).ToList();
            ScopeDebugInformation root = null;
            if (tops.Count == 1)
            {
                root = tops[0];
            }
            else if (tops.Count > 1 || this.generator.Namespaces.Count > 0)
            {
                root = new ScopeDebugInformation(body.Instructions.FirstOrDefault(), null);
                foreach (ScopeDebugInformation top in tops) root.Scopes.Add(top);
            }
            if (root != null && this.generator.Namespaces.Count > 0)
            {
                root.Import = new ImportDebugInformation();
                foreach (string ns in this.generator.Namespaces.Distinct())
                {
                    root.Import.Targets.Add(new ImportTarget(ImportTargetKind.ImportNamespace) { Namespace = ns });
                }
            }
            else if (root != null && oldScope != null)
            {
                root.Import = oldScope.Import;
            }
            debugInformation.Scope = root;
        }

        private static void RemoveUnstarted(ScopeDebugInformation scope, HashSet<ScopeDebugInformation> started)
        {
            foreach (ScopeDebugInformation inner in scope.Scopes.ToList())
            {
                if (!started.Contains(inner))
                {
                    scope.Scopes.Remove(inner);
                }
                else
                {
                    RemoveUnstarted(inner, started);
                }
            }
        }
    }
}
