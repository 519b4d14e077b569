/*
 * Holds one function panel's layout, name, help text and controls, and provides the shared reading
 * steps that the version-specific subclasses build on. A subclass's Load reads the panel header,
 * jumps to stored offsets to call LoadHelpText and LoadControls, and then restores the stream
 * position. LoadControls reads every control header first and only then each control's
 * type-specific subsection, because the stream stores them in that order. Once the panel is
 * loaded, GetOrderedParameterControls and GetReturnValueControl split the controls by ParmPos: -1
 * marks the return value, and non-negative values index the parameter list.
 */
using System.IO;
using ZennoVex.Utility;


namespace ZennoVex.IviDriver.CodeGenerators.VppFunctionPanelSerializer
{
    /// <summary>
    /// Instances come from subclasses whose constructors pass the owning FPWin. FunctionPanelFile
    /// is reached through that window and its ParentNode, so the window must be set before
    /// LoadControls runs.
    /// </summary>
    public abstract class FPPanel
    {
        /* Note that ViChar-type members are encoded as ASCII instead of Unicode. */
        
        #region Data Members
        protected string m_functionName;
        protected FPWin m_parentWindow;
        /// <summary>
        /// The panel's function position, location and size, which the subclasses read as
        /// big-endian 16-bit values.
        /// </summary>
        protected int m_fnPos;
        protected int m_x;
        protected int m_y;
        protected int m_height;
        protected int m_width;
        /// <summary>
        /// Read from single bytes by the subclasses, where any nonzero byte counts as true.
        /// </summary>
        protected bool m_disabledDefault;
        protected bool m_scrollBars;
        protected string m_qualifier;
        protected string m_helpText;
        protected FPCtrlCollection m_controls;
        /// <summary>
        /// These start at -1. The subclass Load methods read their offsets into locals and never
        /// set these fields, while FPPanel51.Save writes them exactly as stored, so they must be
        /// assigned before saving.
        /// </summary>
        protected internal int m_helpTextOffset;
        protected internal int m_controlListOffset;
        #endregion


        #region Abstract Methods
        /// <summary>
        /// Each subclass reads or writes its own fixed record layout in big-endian order, and
        /// FPPanel41.Save throws NotSupportedException instead of writing.
        /// </summary>
        internal abstract void Load(MemoryStream stm);
        internal abstract void Save(BinaryWriter writer);
        #endregion

        
        #region Constructors
        internal FPPanel(FPWin parent)
        {
            m_functionName = string.Empty;
            m_parentWindow = parent;
            m_fnPos = 0;
            m_x = 0;
            m_y = 0;
            m_height = 0;
            m_width = 0;
            m_disabledDefault = false;
            m_scrollBars = false;
            m_qualifier = string.Empty;
            m_helpText = string.Empty;
            // LoadControls appends to this collection without clearing it.
            m_controls = new FPCtrlCollection();
            m_helpTextOffset = -1;
            m_controlListOffset = -1;
        }
        #endregion



        #region Public Properties
        public string FunctionName
        {
            get
            {
                return m_functionName;
            }
            set
            {
                m_functionName = value;
            }
        }
        public FPWin ParentWindow
        {
            get
            {
                return m_parentWindow;
            }
        }
        public int FnPos
        {
            get
            {
                return m_fnPos;
            }
            set
            {
                m_fnPos = value;
            }
        }
        public int X
        {
            get
            {
                return m_x;
            }
            set
            {
                m_x = value;
            }
        }
        public int Y
        {
            get
            {
                return m_y;
            }
            set
            {
                m_y = value;
            }
        }
        public int Height
        {
            get
            {
                return m_height;
            }
            set
            {
                m_height = value;
            }
        }
        public int Width
        {
            get
            {
                return m_width;
            }
            set
            {
                m_width = value;
            }
        }
        public bool DisabledDefault
        {
            get
            {
                return m_disabledDefault;
            }
            set
            {
                m_disabledDefault = value;
            }
        }
        public bool ScrollBars
        {
            get
            {
                return m_scrollBars;
            }
            set
            {
                m_scrollBars = value;
            }
        }
        public string Qualifier
        {
            get
            {
                return m_qualifier;
            }
            set
            {
                m_qualifier = value;
            }
        }
        public string HelpText
        {
            get
            {
                return m_helpText;
            }
            set
            {
                m_helpText = value;
            }
        }
        public FPCtrlCollection Controls
        {
            get
            {
                return m_controls;
            }
        }
        public FunctionPanelFile FunctionPanelFile
        {
            get
            {
                // Walks from the window to its node to the file on every call, and LoadControls
                // uses it to choose the integer value-set layout from the file's major version.
                return m_parentWindow.ParentNode.FunctionPanelFile;
            }
        }
        protected internal int HelpTextOffset
        {
            get
            {
                return m_helpTextOffset;
            }
            set
            {
                m_helpTextOffset = value;
            }
        }
        protected internal int ControlListOffset
        {
            get
            {
                return m_controlListOffset;
            }
            set
            {
                m_controlListOffset = value;
            }
        }
        #endregion


        #region Public Methods
        /// <summary>
        /// Returns an array indexed by ParmPos, sized by the largest ParmPos found. For example,
        /// controls with ParmPos 0, 2 and -1 give an array of length 3 with slot 1 null and the -1
        /// control left out. With no controls, or only -1 controls, the array is empty, and when
        /// two controls share a ParmPos the later one in collection order wins.
        /// </summary>
        public FPCtrl[] GetOrderedParameterControls()
        {
            // Find the control with the highest parameter position number.
            int maxParmPos = -1;
            foreach (FPCtrl ctrl in Controls)
            {
                if (ctrl.ParmPos > maxParmPos)
                    maxParmPos = ctrl.ParmPos;
            }

            // Build an array of control objects in parameter position order.
            FPCtrl[] orderedCtrls = new FPCtrl[maxParmPos + 1];
            foreach (FPCtrl ctrl in Controls)
            {
                if (ctrl.ParmPos != -1)
                    orderedCtrls[ctrl.ParmPos] = ctrl;
            }
            
            return orderedCtrls;
        }
        /// <summary>
        /// Returns the first control in collection order whose ParmPos is -1, or null if there is
        /// none.
        /// </summary>
        public FPCtrl GetReturnValueControl()
        {
            // Find and return the control for the return value.  Null if not found.
            FPCtrl returnCtrGtZerol = null;
            foreach (FPCtrl ctrl in Controls)
            {
                if (ctrl.ParmPos == -1)
                {
                    returnCtrGtZerol = ctrl;
                    break;
                }
            }
            
            return returnCtrGtZerol;
        }
        #endregion

        
        #region Protected Methods
        /// <summary>
        /// Reads help text from wherever the stream is positioned, which callers set to the help
        /// text offset beforehand. The stream is left past the text, so callers restore their own
        /// position afterwards.
        /// </summary>
        protected void LoadHelpText(MemoryStream stm)
        {
            FPHelpText helpText = new FPHelpText();
            
            helpText.Load(stm);
            m_helpText = helpText.Text;
        }
        
        /// <summary>
        /// Uses two passes because the stream holds all numControls control headers back to back,
        /// followed by their subsections in the same order. Reading a subsection before every
        /// header has been read would misalign the stream.
        /// </summary>
        protected void LoadControls(MemoryStream stm, int numControls)
        {
            // Records each control's final label, possibly a generated controlN, by stream index
            // so that the second pass visits controls in stream order.
            string[] ctrlLabels = new string[numControls];

            // Process the controls that were stored at the same time.  
            for (int i = 0; i < numControls; i++)
            {
                // We first read the control header, which gives us information about what kind of control it is.
                FPCtrl ctrl = new FPCtrl(this);
                ctrl.Load(stm);

                // Some drivers, such as HP 54520, HP 6624, etc., still have unlabeled controls.  To be consistent,
                // we give them somewhat generic labels.
                if ((ctrl.Label == string.Empty) || (m_controls.ContainsKey(ctrl.Label)))
                    ctrl.Label = "control" + i.ToString();
                
                // Add it to the controls collection.
                m_controls.Add(ctrl);

                // Save the label for secondary processing later.
                ctrlLabels[i] = ctrl.Label;
            }
            
            // Process the control subheaders.  
            for (int i = 0; i < numControls; i++)
            {
                // The m_controls and ctrlLabels collections are in the same order.
                string ctrlLabel = ctrlLabels[i];
                // Looked up under the label it was added with, which may be the generated one.
                FPCtrl ctrl = m_controls[ctrlLabel];
                
                // Load the optional specific control subsection.
                switch (ctrl.CtrlType)
                {
                    // Each case builds the specific control with this header as parent, reads its
                    // subsection from the stream, and attaches it as SpecificCtrl.
                    case FPCtrlType.Binary:
                        FPBinaryCtrl binaryCtrl = new FPBinaryCtrl(ctrl);
                        binaryCtrl.Load(stm);
                        ctrl.SpecificCtrl = binaryCtrl; 
                        break;
                        
                    case FPCtrlType.Global:
                        FPGlobalCtrl globalCtrl = new FPGlobalCtrl(ctrl);
                        globalCtrl.Load(stm);
                        ctrl.SpecificCtrl = globalCtrl; 
                        break;
                        
                    case FPCtrlType.Input:
                        FPInputCtrl inputCtrl = new FPInputCtrl(ctrl);
                        inputCtrl.Load(stm);
                        ctrl.SpecificCtrl = inputCtrl; 
                        break;
                        
                    case FPCtrlType.Message:
                        FPMessageCtrl messageCtrl = new FPMessageCtrl(ctrl);
                        messageCtrl.Load(stm);
                        ctrl.SpecificCtrl = messageCtrl;
                        break;
                        
                    case FPCtrlType.Output:
                        FPOutputCtrl outputCtrl = new FPOutputCtrl(ctrl);
                        outputCtrl.Load(stm);
                        ctrl.SpecificCtrl = outputCtrl; 
                        break;
                        
                    case FPCtrlType.ReturnValue:
                        FPReturnCtrl returnCtrl = new FPReturnCtrl(ctrl);
                        returnCtrl.Load(stm);
                        ctrl.SpecificCtrl = returnCtrl; 
                        break;
                        
                    case FPCtrlType.Ring:
                        // The subsection layout depends on RingType, and ring types not listed
                        // here read nothing.
                        switch (ctrl.RingType)
                        {
                            case RingType.Assoc:
                                FPAssocSet assocSet = new FPAssocSet(ctrl);
                                assocSet.Load(stm);
                                ctrl.SpecificCtrl = assocSet;
                                break;
                            case RingType.IntVal:
                                // A major version 5 file stores integer rings as a 24-byte 32-bit
                                // record, a version 9 file as a 44-byte 64-bit record, and any
                                // other major version throws.
                                if (FunctionPanelFile.FunctionTreeHdr.MajorVersion == 5) {
                                    FPIntValSet intValSet = new FPIntValSet(ctrl);
                                    intValSet.Load(stm);
                                    ctrl.SpecificCtrl = intValSet;
                                }
                                else if (FunctionPanelFile.FunctionTreeHdr.MajorVersion == 9) {
                                    FPInt64ValSet int64ValSet = new FPInt64ValSet(ctrl);
                                    int64ValSet.Load(stm);
                                    ctrl.SpecificCtrl = int64ValSet;
                                }
                                else {
                                    throw new FPFormatException(
                                        string.Format("Internal error.  Mismatched fp file version number (library {0}, fp file {1}).",
                                            FunctionPanelFile.FunctionTreeHdr.MajorVersion,
                                            FunctionPanelFile.FunctionTreeHdr.MinorVersion));
                                }
                                break;
                            case RingType.RealVal:
                                FPRealValSet realValSet = new FPRealValSet(ctrl);
                                realValSet.Load(stm);
                                ctrl.SpecificCtrl = realValSet;
                                break;
                            default:
                                break;
                        }
                        break;
                        
                    case FPCtrlType.Slide:
                        // Association sets and value sets are in the same format.
                        FPAssocSet valSet = new FPAssocSet(ctrl);
                        valSet.Load(stm);
                        ctrl.SpecificCtrl = valSet;
                        break;
                        
                    // Other control types have no subsection, so the stream is not advanced for
                    // them.
                    default:
                        break;
                }
            }
        }
        #endregion
    }
}
