namespace ZennoVex.IviDriver.CodeGenerators.VppFunctionPanelSerializer
{
    /// <summary>
    /// The label/value pairs of a ring or slide control, in the order they were added.
    /// </summary>
    [System.Serializable]
    public class LabelValuePairCollection : OrderedHashtable
    {
        protected override object GetKey(object val)
        {
            // Pairs are keyed by label.
            return (val as LabelValuePair).Label;
        }

        public int Add(LabelValuePair obj)
        {
            return this.List.Add(obj);
        }
    }
}
