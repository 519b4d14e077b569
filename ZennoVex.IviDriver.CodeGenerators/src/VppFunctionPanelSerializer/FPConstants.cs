/*
 * Holds the size and count limits of the function panel format that the loaders and savers read
 * through FunctionPanelFile.Constants. Limits shared by every revision are fixed here. Limits that
 * change between revisions are abstract and supplied by one subclass per revision.
 */
namespace ZennoVex.IviDriver.CodeGenerators.VppFunctionPanelSerializer {
    /// <summary>
    ///
    /// </summary>
    public abstract class FPConstants {
        /// <summary>
        /// Joins the names of function tree nodes and sub file classes into a path.
        /// </summary>
        public const string FunctionTreeNodeSeparator = "/";

        public int FP_FILE_MAGIC_NUM {
            get { return 0x73FE01BA; }
        }

        /// <summary>
        /// Each subclass returns its own revision pair, for example 4 and 1 in FPConstants41.
        /// </summary>
        public abstract int CURR_FUNTREE_MAJOR_REV {
            get;
        }

        public abstract int CURR_FUNTREE_MINOR_REV {
            get;
        }

        public int FP_INTRINSIC_TYPE_BIT {
            get { return 0x8000; }
        }

        /// <summary>
        /// FPCtrl cuts labels longer than this to 31 characters, in both its constructor and its
        /// Label setter. Load reads a fixed 31 + 1 = 32 byte label field and strips trailing NULs.
        /// </summary>
        public int MAX_CTRL_LABEL_LEN {
            get { return 31; }
        }

        public int MAX_FUNTREE_NAME_LEN {
            get { return 40; }
        }

        public int MAX_MESSAGE_LEN {
            get { return 4095; }
        }

        public int MAX_NUM_FP_CTRLS {
            get { return 100; }
        }

        public int MAX_NUM_FP_PANELS {
            get { return 100; }
        }

        public int MAX_NUM_FUNTREE_NODES {
            get { return 32000; }
        }

        public int MAX_NUM_RING_OPTS {
            get { return 32000; }
        }

        public int MAX_NUM_SLIDE_OPTS {
            get { return 32; }
        }

        public abstract int MAX_FNODE_NAME_LEN {
            get;
        }

        public abstract int MAX_FUNCTION_NAME_LEN {
            get;
        }

        public abstract int MAX_FUNTREE_LEVEL {
            get;
        }

        public abstract int MAX_INSTR_PREFIX_LEN {
            get;
        }

        public int MAX_QUALIFIER_LEN {
            get { return 55; }
        }

        public int MAX_DFLT_TEXT_ENTRY_LEN {
            get { return 83; }
        }

        public abstract int MAX_TYPE_STR_LEN {
            get;
        }

        public int MAX_GLOBAL_VAR_NAME_LEN {
            get { return 31; }
        }
    }
}
