/*
 * Holds a name read from a binary stream as a length-prefixed, NUL-padded byte string; it stays
 * empty until Load runs.
 */
using System;
using System.IO;

namespace ZennoVex.IviDriver.CodeGenerators.VppFunctionPanelSerializer
{
	public class AutoLoadName
	{
		protected string m_name;

		public AutoLoadName()
		{
			m_name = String.Empty;
		}

		public string Name
		{
			get { return m_name; }
		}

        /// <summary>
        /// Reads a big-endian 32-bit length, then that many bytes, maps each byte to the char with
        /// the same code and trims trailing NULs.
        /// </summary>
        internal void Load(MemoryStream stm)
        {
            ByteArrayConverter converter = new ByteArrayConverter(EndianFormat.BigEndian);
            int len = converter.Int32FromByteArray(stm);
            int maxSize = len;
            
            // Load the char array
            byte[] theBytes = new byte[maxSize];
            stm.Read(theBytes, 0, maxSize);
            char[] theChars = new char[maxSize];
            for (int i = 0; i < theChars.Length; i++)
            {
                theChars[i] = Convert.ToChar(theBytes[i]);
            }

            m_name = (new string(theChars)).TrimEnd(new char[1] { '\0' } );
        }
	}
}
