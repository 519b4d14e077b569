/*
 * Turns an IviCLibrary into the bytes of a LabWindows/CVI function panel file. GetFileContent
 * checks its arguments and builds an in-memory FunctionPanelFile object. It then has
 * FunctionPanelSerializer write that object into a MemoryStream and returns the stream's bytes.
 * Building the object picks the format version, registers a table of named user data types, and
 * walks the library's branch tree recursively: each branch with functions becomes a class node and
 * each included function a window node. Each window gets one control per parameter plus a
 * return-value control, and the controls are then laid out on the panel.
 */
using System;
using System.IO;
using System.Collections.Generic;
using System.Globalization;

using ZennoVex.IviDriver.ObjectModel;
using ZennoVex.IviDriver.ObjectModel.IviC;
using ZennoVex.IviDriver.CodeGenerators.VppFunctionPanelSerializer;

namespace ZennoVex.IviDriver.CodeGenerators
{
    /// <summary>
    /// 	Generates LabWindows/CVI function panel files.
    /// </summary>
    public class FpGenerator
    {

        #region Public methods

        /// <summary>
        /// 	Gets the content of the file to generate.
        /// </summary>
        /// <param name="library">The library.</param>
        /// <param name="name">The name under which the instrument is dispatched.</param>
        public byte[] GetFileContent(IviCLibrary library, string name)
        {
            if (library == null) throw new ArgumentNullException("library");
            // A null name and an empty name both raise ArgumentNullException, so the dispatch name
            // can never be blank in the header.
            if (String.IsNullOrEmpty(name)) throw new ArgumentNullException("name");
            FunctionPanelFile functionPanelFile = BuildFunctionPanelFileObject(library, name);
            byte[] functionPanelFileContents = new byte[0];
            using (MemoryStream functionPanelContentStream = new MemoryStream())
            {
                using (BinaryWriter functionPanelBinaryWriter = new BinaryWriter(functionPanelContentStream))
                {
                    // The serializer writes through the BinaryWriter into the memory stream.
                    // ToArray is called before either using block ends, so the bytes are copied
                    // out while the stream is still open.
                    ZennoVex.IviDriver.CodeGenerators.VppFunctionPanelSerializer.FunctionPanelSerializer.SerializeFunctionPanelFile(functionPanelFile, functionPanelBinaryWriter);
                    functionPanelFileContents = functionPanelContentStream.ToArray();
                }
            }
            return functionPanelFileContents;
        }

        #endregion Public methods


        #region Private methods

		private FunctionPanelFile BuildFunctionPanelFileObject(IviCLibrary library, string name)
		{
			// The format defaults to 5.1 and is raised to 9.0 only when Int64 is in use. A library
			// that uses UInt64 but not Int64 stays at 5.1.
			int majorVersion = 5;
            int minorVersion = 1;
            if (library.IsTypeInUse(IviCPrimitiveType.Int64))
            {
                // 64-bit values in function panels are large data types, and we'll need to upgrade
                // the format to support these.
                majorVersion = 9;
                minorVersion = 0;
            }

            #region Initialize file object

            FunctionPanelFile file = new FunctionPanelFile(
                majorVersion,
                minorVersion,
				null);
			file.FunctionTreeHdr.InstrPrefix = library.Prefix;
			file.FunctionTreeHdr.Name = name;
            // The header version must be set here, before SetupUserDataTypes runs, because that
            // method reads FunctionTreeHdr.MajorVersion to decide whether to add the 64-bit
            // address types.
            file.FunctionTreeHdr.MajorVersion = majorVersion;
            file.FunctionTreeHdr.MinorVersion = minorVersion;
			file.FunctionTreeHdr.HelpStyle = ZennoVex.IviDriver.CodeGenerators.VppFunctionPanelSerializer.HelpStyle.New;
			file.FunctionTreeHdr.Qualifier = string.Empty;

			SetupUserDataTypes(file);

			#endregion Initialize file object

			#region Build tree

			// The root tree node takes the library root's display name. BuildTreeBranch then fills
			// it with the whole hierarchy.
			file.RootNode = new FunctionTreeNode(file, library.RootNode.DisplayName, FuntreeNodeType.Root);
			BuildTreeBranch(library.RootNode, file, file.RootNode);

			#endregion Build tree
			
			return file;
		}

		/// <summary>
		/// Recursive. At each level the branch's own functions are added first and its sub-branches
		/// after, so window nodes come before class nodes among a node's children. Excluded
		/// functions are skipped, and so are branches for which SubtreeContainsAnyFunctions(true)
		/// is false.
		/// </summary>
		private void BuildTreeBranch(IviCBranchNode branchNode, FunctionPanelFile file, FunctionTreeNode treeBranch)
		{
			#region Add methods

			foreach (IviCFunction function in branchNode.Functions)
			{
                if (!function.Excluded)
                {
                    FunctionTreeNode methodNode;

                    methodNode = new FunctionTreeNode(file, function.DisplayName, FuntreeNodeType.Window);
                    // Relies on the new window node's first function panel being an FPPanel51. The
                    // cast uses as, so any other panel type yields null here.
                    FPPanel51 methodWindow = methodNode.Window.FunctionPanels[0] as FPPanel51;
                    methodWindow.FunctionName = function.Name;
                    methodWindow.HelpText = function.HelpSummary;

                    BuildControlList(function, methodWindow);

                    treeBranch.ChildNodes.Add(methodNode);
                }
            }

            #endregion Add methods


            #region Add branches

			foreach (IviCBranchNode node in branchNode.Branches)
			{
                if (node.SubtreeContainsAnyFunctions(true))
                {
                    FunctionTreeNode branch;
                    branch = new FunctionTreeNode(file, node.DisplayName, FuntreeNodeType.Class);
                    treeBranch.ChildNodes.Add(branch);

                    // The class node is attached to its parent before it is filled, so the
                    // recursion adds children to a node that is already in the tree.
                    BuildTreeBranch(node, file, branch);
                }
            }

			#endregion Add branches
		}

		/// <summary>
		/// paramPos starts at 0 and is incremented once per parameter, so the controls get ParmPos
		/// 0, 1, …, n-1 in parameter order. ArrangeControls depends on exactly these keys. It runs
		/// only after the return-value control is added, so every control is positioned.
		/// </summary>
		private static void BuildControlList(IviCFunction function, FPPanel51 methodWindow)
		{
			int paramPos = 0;
			foreach (IviCFunctionParameter item in function.Parameters)
			{
				FPCtrl control = BuildControl51(item, methodWindow, paramPos++);
				methodWindow.Controls.Add(control);
			}

			// Add function return value
			FPCtrl returnValue = new FPCtrl(methodWindow, "FunctionReturnValue", FPCtrlType.ReturnValue, "FP_DATATYPE_INT32");
			// A ParmPos of -1 marks the return value outside the parameter sequence.
			// ArrangeControls identifies it by its ReturnValue type and places it separately.
			returnValue.ParmPos = -1;
			methodWindow.Controls.Add(returnValue);

			ArrangeControls(methodWindow);
		}

		private static FPCtrl BuildControl51(IviCFunctionParameter item, FPPanel51 methodWindow, int paramPos)
		{
            // Any direction other than In produces an output control. The input type may later be
            // changed to Ring or Binary.
            FPCtrlType controlType = item.Direction == ZennoVex.IviDriver.ObjectModel.ParameterDirection.In ?
				FPCtrlType.Input : FPCtrlType.Output;

			string userDataTypeName = string.Empty;
            // Enum parameters use the ENUM data type. A scalar enum input becomes a Ring control,
            // while enum arrays and outputs keep their Input or Output type.
            if (item.Type is IviCEnum)
            {
				userDataTypeName = "FP_DATATYPE_ENUM";
				if (controlType == FPCtrlType.Input && !item.IsArray) controlType = FPCtrlType.Ring;
	        }
	        else
	        {
		        switch (item.Type.Name)
		        {
				case IviCPrimitiveType.NameIntPtr:
					userDataTypeName = "FP_DATATYPE_HANDLE";
				// Scalar IntPtr inputs also become Ring controls. Their ring is filled with a
				// single fixed entry further below.
				if (controlType == FPCtrlType.Input && !item.IsArray) controlType = FPCtrlType.Ring;
					break;
				case "Boolean":
					userDataTypeName = "FP_DATATYPE_BOOLEAN";
					// Scalar Boolean inputs become Binary controls. ArrangeControls gives these a
					// fixed width of 45.
					if (controlType == FPCtrlType.Input && !item.IsArray) controlType = FPCtrlType.Binary;
					break;
				case "Double":
					userDataTypeName =	"FP_DATATYPE_REAL64";
					break;
				case "Single":
					userDataTypeName =	"FP_DATATYPE_REAL32";
					break;
				case "SByte":
					userDataTypeName =	"FP_DATATYPE_INT8";
					break;
				case "Int16":
					userDataTypeName =	"FP_DATATYPE_INT16";
					break;
                case "Int32":
					userDataTypeName =	"FP_DATATYPE_INT32";
					break;
				case "Int64":
					userDataTypeName =	"FP_DATATYPE_INT64";
					break;
				case "Byte":
					// At this point controlType is still Input or Output. Byte and UInt16 inputs
					// map to unsigned types, while outputs of both map to ADDR8. For example, a
					// UInt16 output gives FP_DATATYPE_ADDR8.
					userDataTypeName =	controlType == FPCtrlType.Input ? "FP_DATATYPE_UINT8" : "FP_DATATYPE_ADDR8";
					break;
				case "UInt16":
					userDataTypeName =	controlType == FPCtrlType.Input ? "FP_DATATYPE_UINT16" : "FP_DATATYPE_ADDR8";
					break;
                case "UInt32":
					userDataTypeName =	"FP_DATATYPE_UINT32";
					break;
				case "UInt64":
					userDataTypeName =	"FP_DATATYPE_UINT64";
					break;
		        default:
			        // Any type name not listed here aborts generation of the whole file. The
			        // message includes the library prefix and the type.
			        throw new NotSupportedException(
				        string.Format(CultureInfo.CurrentCulture,
                            "This library uses a type that the CVI code generator doesn't support.  The library prefix is ‘{0}’ and the type name is ‘{1}’.",
				        item.ParentFunction.ParentLibrary.Prefix, item.Type));
		        }
	        }
	        // The suffix is appended after the base name is chosen. For example, an Int32 array
	        // output gives FP_DATATYPE_INT32_ARRAY, and a Byte array input gives
	        // FP_DATATYPE_UINT8_ARRAY. Ring and Binary are only chosen for non-arrays, so array
	        // controls stay Input or Output.
	        if (item.IsArray)
		        userDataTypeName += "_ARRAY";

			FPCtrl control51 = new FPCtrl(
				methodWindow, item.Name, controlType, userDataTypeName);
			control51.HelpText = item.HelpSummary;
            control51.ParmPos = paramPos;
			// Only scalar enum inputs and scalar IntPtr inputs reach this point as Ring controls.
			if (controlType == FPCtrlType.Ring)
			{
				if (item.Type is IviCEnum)
				{
					IviCEnum enumType = (IviCEnum)item.Type;
					FPAssocSet ringSpecificCtrl = control51.SpecificCtrl as FPAssocSet;
					// DfltIndex 0 selects the first pair added below, which is the first enum
					// member that is not excluded.
					ringSpecificCtrl.DfltIndex = 0;
					foreach (IviCEnumMember member in enumType.Members)
					{
						if (!member.Excluded)
						{
							// Each ring entry pairs the member's display name as its label with
							// its prefixed name as its value.
							string enumValue = member.PrefixedName;
							string enumLabel = member.DisplayName;
							ringSpecificCtrl.LabelValuePairs.Add(new LabelValuePair(enumLabel, enumValue));
						}
					}
				}
				else
				{
					FPAssocSet ringSpecificCtrl = control51.SpecificCtrl as FPAssocSet;
					// An IntPtr ring gets exactly one entry, with an empty label and the value
					// "1".
					ringSpecificCtrl.LabelValuePairs.Add(new LabelValuePair(string.Empty, "1"));
				}
			}

			return control51;
		}

		/// <summary>
		/// The return value is anchored at the bottom right: X = panel width − control width − 25,
		/// Y = panel height − 50. All other controls are placed left to right in rows, in ParmPos
		/// order.
		/// </summary>
		private static void ArrangeControls(FPPanel51 methodWindow)
		{
			if (methodWindow == null) throw new ArgumentNullException("methodWindow");

			SortedList<int, FPCtrl> sortedControlList = new SortedList<int, FPCtrl>();

			foreach (FPCtrl control in methodWindow.Controls.Values)
			{
				if (control.CtrlType == FPCtrlType.ReturnValue)
				{
					control.X = methodWindow.Width - control.CtrlWidth - 25;
					control.Y = methodWindow.Height - 50;
				}
				else
				{
				// SortedList.Add throws on a duplicate key. BuildControlList assigns each
				// parameter a distinct ParmPos.
				sortedControlList.Add(control.ParmPos, control);
			}
		}

			int xPos = 25;
			int yPos = 50;
			for (int i = 0; i < sortedControlList.Count; i++)
			{
				// The SortedList indexer looks up by key, not by position. This works only because
				// the keys are exactly 0 to Count-1, as BuildControlList assigns them.
				FPCtrl thisCtrl = sortedControlList[i];

                // Input controls with the ADDR64 data type are taken out of the row layout and
                // pinned at the bottom left, (25, height − 50).
                if (thisCtrl.CtrlType == FPCtrlType.Input && thisCtrl.DataTypeString == "FP_DATATYPE_ADDR64")
                {
                    thisCtrl.X = 25;
                    thisCtrl.Y = methodWindow.Height - 50;
                }
                else
                {
					thisCtrl.X = xPos;
                    thisCtrl.Y = yPos;
                    // The next X is the current X plus the control width (45 for Binary controls)
                    // plus a 40 gap. The wrap check comes after advancing, so the control just
                    // placed stays on its row. For example, with a width of 600 and controls 165
                    // wide, X runs 25, 230, 435; then 640 > 550, so the next control goes to (25,
                    // 125).
                    int ctrlWidth = thisCtrl.CtrlType == FPCtrlType.Binary ? 45 : thisCtrl.CtrlWidth;
                    xPos += ctrlWidth + 40;
					if (xPos > methodWindow.Width - 50)
					{
						yPos += 75;
						xPos = 25;
					}
				}
			}
		}

		/// <summary>
		/// Registers the data types in a fixed order with IDs from 1000 to 1020. The two ADDR64
		/// types (1002 and 1014) are added only for format 9 and later, so a 5.1 file has gaps at
		/// those IDs. Scalar types use a DimLenPos of -1, and most array types give a dimension
		/// position one past VarNamePos.
		/// </summary>
		private static void SetupUserDataTypes(FunctionPanelFile file)
		{
			FPUserDataType dataType = null;
			dataType = new FPUserDataType(file);
			dataType.DataTypeString =	"FP_DATATYPE_INT64";
			dataType.Id = 1000;
			dataType.VarNamePos = 7;
			dataType.DimLenPos = -1;
            dataType.IntrinsicType = file.Constants.FP_INTRINSIC_TYPE_BIT | 2;
            file.UserDataTypes.Add(dataType);

			dataType = new FPUserDataType(file);
			dataType.DataTypeString =	"FP_DATATYPE_UINT64";
			dataType.Id = 1001;
			dataType.VarNamePos = 7;
			dataType.DimLenPos = -1;
			dataType.IntrinsicType = file.Constants.FP_INTRINSIC_TYPE_BIT;
			file.UserDataTypes.Add(dataType);

            // This reads the header version, so BuildFunctionPanelFileObject must set MajorVersion
            // before calling this method.
            if (file.FunctionTreeHdr.MajorVersion >= 9)
            {
                dataType = new FPUserDataType(file);
                dataType.DataTypeString =	"FP_DATATYPE_ADDR64";
                dataType.Id = 1002;
                dataType.VarNamePos = 7;
                dataType.DimLenPos = -1;
                dataType.IntrinsicType = file.Constants.FP_INTRINSIC_TYPE_BIT | 27;
                file.UserDataTypes.Add(dataType);
            }

			dataType = new FPUserDataType(file);
			dataType.DataTypeString =	"FP_DATATYPE_INT32";
			dataType.Id = 1003;
			dataType.VarNamePos = 8;
			dataType.DimLenPos = -1;
			dataType.IntrinsicType = file.Constants.FP_INTRINSIC_TYPE_BIT | 17;
			file.UserDataTypes.Add(dataType);

			dataType = new FPUserDataType(file);
			dataType.DataTypeString =	"FP_DATATYPE_UINT32";
			dataType.Id = 1004;
			dataType.VarNamePos = 8;
			dataType.DimLenPos = -1;
			dataType.IntrinsicType = file.Constants.FP_INTRINSIC_TYPE_BIT | 16;
			file.UserDataTypes.Add(dataType);

			dataType = new FPUserDataType(file);
			dataType.DataTypeString =	"FP_DATATYPE_INT16";
			dataType.Id = 1005;
			dataType.VarNamePos = 6;
			dataType.DimLenPos = -1;
			dataType.IntrinsicType = 0;
			file.UserDataTypes.Add(dataType);

			dataType = new FPUserDataType(file);
			dataType.DataTypeString =	"FP_DATATYPE_UINT16";
			dataType.Id = 1006;
			dataType.VarNamePos = 9;
			dataType.DimLenPos = -1;
			dataType.IntrinsicType = 0;
			file.UserDataTypes.Add(dataType);

			dataType = new FPUserDataType(file);
			dataType.DataTypeString =	"FP_DATATYPE_UINT8";
			dataType.Id = 1007;
			dataType.VarNamePos = 9;
			dataType.DimLenPos = -1;
			dataType.IntrinsicType = 0;
			file.UserDataTypes.Add(dataType);

			dataType = new FPUserDataType(file);
			dataType.DataTypeString =	"FP_DATATYPE_ADDR8";
			dataType.Id = 1008;
			dataType.VarNamePos = 8;
			dataType.DimLenPos = -1;
			dataType.IntrinsicType = 0;
			file.UserDataTypes.Add(dataType);

			dataType = new FPUserDataType(file);
			dataType.DataTypeString =	"FP_DATATYPE_REAL64";
			dataType.Id = 1009;
			dataType.VarNamePos = 6;
			dataType.DimLenPos = -1;
			dataType.IntrinsicType = 0;
			file.UserDataTypes.Add(dataType);

			dataType = new FPUserDataType(file);
			dataType.DataTypeString =	"FP_DATATYPE_REAL32";
			dataType.Id = 1010;
			dataType.VarNamePos = 8;
			dataType.DimLenPos = -1;
			dataType.IntrinsicType = 0;
			file.UserDataTypes.Add(dataType);

			dataType = new FPUserDataType(file);
			dataType.DataTypeString =	"FP_DATATYPE_REAL64_ARRAY";
			dataType.Id = 1011;
			dataType.VarNamePos = 6;
			dataType.DimLenPos = 7;
			dataType.IntrinsicType = 0;
			file.UserDataTypes.Add(dataType);

			dataType = new FPUserDataType(file);
			dataType.DataTypeString =	"FP_DATATYPE_INT64_ARRAY";
			dataType.Id = 1012;
			dataType.VarNamePos = 7;
			dataType.DimLenPos = 8;
			dataType.IntrinsicType = 0;
			file.UserDataTypes.Add(dataType);

			dataType = new FPUserDataType(file);
			dataType.DataTypeString =	"FP_DATATYPE_UINT64_ARRAY";
			dataType.Id = 1013;
			dataType.VarNamePos = 7;
			dataType.DimLenPos = 8;
			dataType.IntrinsicType = 0;
			file.UserDataTypes.Add(dataType);

            if (file.FunctionTreeHdr.MajorVersion >= 9)
            {
                dataType = new FPUserDataType(file);
                dataType.DataTypeString =	"FP_DATATYPE_ADDR64_ARRAY";
                dataType.Id = 1014;
                dataType.VarNamePos = 7;
                dataType.DimLenPos = 8;
                dataType.IntrinsicType = 0;
                file.UserDataTypes.Add(dataType);
            }

			dataType = new FPUserDataType(file);
			dataType.DataTypeString =	"FP_DATATYPE_INT32_ARRAY";
			dataType.Id = 1015;
			dataType.VarNamePos = 8;
			dataType.DimLenPos = 9;
			dataType.IntrinsicType = 0;
			file.UserDataTypes.Add(dataType);

			dataType = new FPUserDataType(file);
			dataType.DataTypeString =	"FP_DATATYPE_UINT32_ARRAY";
			dataType.Id = 1016;
			dataType.VarNamePos = 8;
			dataType.DimLenPos = 9;
			dataType.IntrinsicType = 0;
			file.UserDataTypes.Add(dataType);

			dataType = new FPUserDataType(file);
			dataType.DataTypeString =	"FP_DATATYPE_UINT16_ARRAY";
			dataType.Id = 1017;
			dataType.VarNamePos = 9;
			dataType.DimLenPos = 10;
			dataType.IntrinsicType = 0;
			file.UserDataTypes.Add(dataType);

			dataType = new FPUserDataType(file);
			dataType.DataTypeString =	"FP_DATATYPE_ADDR8_ARRAY";
			dataType.Id = 1018;
			dataType.VarNamePos = 13;
			dataType.DimLenPos = -1;
			dataType.IntrinsicType = 0;
			file.UserDataTypes.Add(dataType);

			dataType = new FPUserDataType(file);
			dataType.DataTypeString =	"FP_DATATYPE_ENUM";
			dataType.Id = 1019;
			dataType.VarNamePos = 6;
			dataType.DimLenPos = -1;
			dataType.IntrinsicType = 0;
			file.UserDataTypes.Add(dataType);

			dataType = new FPUserDataType(file);
			dataType.DataTypeString = "FP_DATATYPE_HANDLE";
			dataType.Id = 1020;
			dataType.VarNamePos = 6;
			dataType.DimLenPos = -1;
			dataType.IntrinsicType = 0;
			file.UserDataTypes.Add(dataType);
		}

		#endregion Private methods
	}
}
