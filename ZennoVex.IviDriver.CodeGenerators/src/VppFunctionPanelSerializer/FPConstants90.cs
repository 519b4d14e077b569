/*
 * Reports revision 9.0 and inherits every other limit from FPConstants51.
 */
namespace ZennoVex.IviDriver.CodeGenerators.VppFunctionPanelSerializer {
    /// <summary>
    ///
    /// </summary>
    public class FPConstants90 : FPConstants51 {
        public override int CURR_FUNTREE_MAJOR_REV {
            get { return 9; }
        }

        public override int CURR_FUNTREE_MINOR_REV {
            get { return 0; }
        }
    }
}
