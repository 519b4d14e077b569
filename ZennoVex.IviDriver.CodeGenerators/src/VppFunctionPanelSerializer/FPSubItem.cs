using System;
using System.IO;
using System.Collections;


namespace ZennoVex.IviDriver.CodeGenerators.VppFunctionPanelSerializer
{
    /// <summary>
    /// A single subitem to be stored in a <see cref="FunctionPanelSubFile"/> file.
    /// </summary>
    /// <remarks>Derived classes can override this and implement stronger behaviors.</remarks>
    public abstract class FPSubItem
    {
        /* Note: alas, I believe the subfiles themselves are in ASCII rather than UNICODE. */
        
        #region Data Members
        protected FunctionPanelSubFile m_parentFile;
        protected string m_name;
        protected string m_helpText;
        #endregion


        #region Constructors
        internal FPSubItem(FunctionPanelSubFile parentFile)
        {
            m_parentFile = parentFile;
            // The name is left unset here, so Name stays null until a derived Load assigns it.
            m_helpText = string.Empty;
        }
        #endregion


        #region Abstract Methods
        /// <summary>
        /// Load the <c>FPSubItem</c> object from the passed string as the subitem text.
        /// </summary>
        public abstract void Load(string itemText);
        
        /// <summary>
        /// Write the <c>FPSubItem</c> object to a <see cref="TextWriter"/> object.
        /// </summary>
        /// <param name="writer">The <c>TextWriter</c> object to which the <c>FPSubItem</c> is to be saved.</param>
        /// <remarks>The <see cref="FunctionPanelSubFile.Save(string)"/> method must be executed prior to executing this method.</remarks>
        public abstract void Save(TextWriter writer);
        #endregion



        #region Public Properties
        /// <summary>
        /// Gets the <see cref="FunctionPanelSubFile"/> that contains this <c>FPSubItem</c> object.
        /// </summary>
        public FunctionPanelSubFile ParentFile
        {
            get
            {
                return m_parentFile;
            }
        }
        /// <summary>
        /// Gets the name of the <c>FPSubItem</c> object.
        /// </summary>
        public string Name
        {
            get
            {
                return m_name;
            }
        }
        /// <summary>
        /// Gets or sets the help text found for this item in the help header file.
        /// </summary>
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
        #endregion

        
        #region Public Methods
        /// <summary>
        /// Parse the sub-item text into an array of individual items using spaces and tabs as the delimeter.
        /// Double-quoted strings (possibly containing spaces) are not split.
        /// </summary>
        public static string[] ParseItemText(string itemText)
        {
            ArrayList list = new ArrayList();
            
            string sb = null;
            bool strMode = false;
            char lastChar = '\0';
            char currChar;
            
            for(int i = 0; i < itemText.Length; i++)
            {
                currChar = itemText[i];
                
                if (strMode == true)
                {
                    // While in a quoted string every character is appended, whitespace included.
                    sb += currChar;
                    
                    // The second time we find a quote where there is no line break (sb implies no cr/lf),
                    // we are out of string mode.
                    if ((currChar == '"') && (lastChar != '\\'))
                    {
                        strMode = false;
                        string last = (list.Count > 0) ? (string) list[list.Count - 1] : string.Empty;

                        // If we have a UIR string that was split across multiple lines,
                        // then the last entry in the list doesn't actually represent the
                        // end of a string, it is just a partial piece.  In this case,
                        // replace the closing quote in the previous entry with the cr/lf,
                        // and then replace the leading quote with the cr/lf in the current
                        // entry and don't create a new entry in the list for the string.
                        if (last.StartsWith("@@@"))
                        {
                            list[list.Count - 1] = last.TrimEnd(new char[] { '\"' }) + System.Environment.NewLine + sb.TrimStart(new char[] { '\"' });
                        }
                        else
                        {
                            list.Add(sb);
                        }

                        sb = null;
                    }
                }
                else if (currChar == '\"')
                {
                    sb += currChar;
                    strMode = true;
                }
                else if (Char.IsWhiteSpace(currChar) == true)
                {
                    // Runs of whitespace produce no empty tokens, because a token is added only
                    // when text has built up.
                    if(sb != null)
                    {
                        list.Add(sb);
                        sb = null;
                    }
                }
                else
                {
                    sb += currChar;
                }
                
                lastChar = currChar;
            }
            
            // A final unquoted token is added here. An unclosed quoted string is
            // dropped.
            if ((sb != null) && (strMode == false))
            {
                list.Add(sb);
            }
            return (string[]) list.ToArray(typeof(string));
        }
        #endregion
    }
}
