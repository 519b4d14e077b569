/*
 * A return-value control's specific settings, reusing the output control's loading and saving but
 * with no last test field.
 */
using ZennoVex.Utility;


namespace ZennoVex.IviDriver.CodeGenerators.VppFunctionPanelSerializer
{
    public class FPReturnCtrl : FPOutputCtrl
    {
        #region Constructors
        internal FPReturnCtrl(FPCtrl parentControl) : base(parentControl)
        {
        }
        #endregion


        #region Protected Methods
        /// <summary>
        /// The getter always yields an empty string, and the setter below discards its argument.
        /// </summary>
        protected override string GetLastTestField()
        {
            return string.Empty;
        }

        protected override void SetLastTestField(string textField)
        {
            // no-op since we don't set anything.
        }
        #endregion

    
        #region Public Methods
        public override int GetDefaultWidth()
        {
            // Default is 2" at 72 DPI -- Arbitrary number right now.
            return (145);
        }
        #endregion
    }
}
