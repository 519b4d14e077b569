/*
 * Supplies the revision 4.0 limits. These are the smallest of the subclasses: a tree depth of 4,
 * 31-character names, an 8-character prefix and 50-character type strings.
 */
namespace ZennoVex.IviDriver.CodeGenerators.VppFunctionPanelSerializer {
    /// <summary>
    ///
    /// </summary>
    public class FPConstants40 : FPConstants {
        public override int CURR_FUNTREE_MAJOR_REV {
            get { return 4; }
        }

        public override int CURR_FUNTREE_MINOR_REV {
            get { return 0; }
        }

        public override int MAX_FNODE_NAME_LEN {
            get { return 31; }
        }

        public override int MAX_FUNCTION_NAME_LEN {
            get { return 31; }
        }

        /// <summary>
        /// The depth is 4 here, while FPConstants41, FPConstants51 and FPConstants90 return 8.
        /// </summary>
        public override int MAX_FUNTREE_LEVEL {
            get { return 4; }
        }

        public override int MAX_INSTR_PREFIX_LEN {
            get { return 8; }
        }

        public override int MAX_TYPE_STR_LEN {
            get { return 50; }
        }
    }
}
