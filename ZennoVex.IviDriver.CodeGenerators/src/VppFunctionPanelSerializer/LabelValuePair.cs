namespace ZennoVex.IviDriver.CodeGenerators.VppFunctionPanelSerializer
{
    /// <summary>
    /// One entry of a ring or slide control: the label shown and the value passed.
    /// </summary>
    public class LabelValuePair
    {
        protected string m_label;
        protected string m_value;

        public LabelValuePair(string label, string value)
        {
            m_label = label;
            m_value = value;
        }

        public string Label
        {
            get { return m_label; }
        }

        public string Value
        {
            get { return m_value; }
        }
    }
}
