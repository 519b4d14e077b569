/*
 * Holds the range settings of an integer ring control stored with 32-bit values, and reads or
 * writes them as one fixed 24-byte big-endian record. FPPanel.LoadControls creates it for IntVal
 * rings in major version 5 files, in place of FPInt64ValSet. Load and Save must agree on the
 * layout: increment, maximum, minimum, default, 4 reserved bytes, one display-format byte and 3
 * padding bytes.
 */
using System;
using System.IO;
using ZennoVex.Utility;
    

namespace ZennoVex.IviDriver.CodeGenerators.VppFunctionPanelSerializer
{
    public class FPIntValSet : FPSpecificCtrl
    {
        /* Note that ViInt32-type members are encoded as big-endian numbers. */
        
        #region Data Members
        protected FPCtrl m_parentControl;
        protected int m_incr;
        protected int m_maxVal;
        protected int m_minVal;
        protected int m_dfltVal;
        protected NumericDisplayFormat m_displayFormat;
        #endregion


        #region Constructors
        internal FPIntValSet(FPCtrl parentControl)
        {
            m_parentControl = parentControl;
        }
        #endregion



        #region Public Properties
        public FPCtrl ParentControl
        {
            get
            {
                return m_parentControl;
            }
        }
        public int Incr
        {
            get
            {
                return m_incr;
            }
            set
            {
                m_incr = value;
            }
        }
        public int MaxVal
        {
            get
            {
                return m_maxVal;
            }
            set
            {
                m_maxVal = value;
            }
        }
        public int MinVal
        {
            get
            {
                return m_minVal;
            }
            set
            {
                m_minVal = value;
            }
        }
        public int DfltVal
        {
            get
            {
                return m_dfltVal;
            }
            set
            {
                m_dfltVal = value;
            }
        }
        public NumericDisplayFormat DisplayFormat
        {
            get
            {
                return m_displayFormat;
            }
            set
            {
                m_displayFormat = value;
            }
        }
        #endregion


        #region Public Methods
        public override int GetDefaultWidth()
        {
            // Default is 2" at 72 DPI.
            return (145);
        }
        #endregion



        #region Internal Methods
        internal override void Load(MemoryStream stm)
        {
            /* Read serialized fields. */
            
            ByteArrayConverter bac = new ByteArrayConverter(EndianFormat.BigEndian);
            // Each Int32FromByteArray call consumes 4 bytes, so these four values fill bytes 0 to
            // 15 of the record.
            m_incr = bac.Int32FromByteArray(stm);
            m_maxVal = bac.Int32FromByteArray(stm);
            m_minVal = bac.Int32FromByteArray(stm);
            m_dfltVal = bac.Int32FromByteArray(stm);
            // Bytes 16 to 19 are reserved and skipped, and Save writes zeros there.
            stm.Position += 4;

            // The format takes one byte, so ReadByte yields 0 to 255, or -1 at end of stream.
            int displayFormatNum = stm.ReadByte();
            try
            {
                // Any exception from Enum.Parse on the decimal string is rethrown as
                // FPFormatException with the number that was read.
                m_displayFormat = (NumericDisplayFormat) Enum.Parse(typeof(NumericDisplayFormat), displayFormatNum.ToString());
            }
            catch
            {
                throw new FPFormatException(string.Format("Unknown display format number: {0}.", displayFormatNum));
            }
            
            // Skip padding.
            stm.Position += 3;
        }

        internal override void Save(BinaryWriter writer)
        {
            /* Write serialized fields. */
            
            if (writer == null)
                throw new ArgumentNullException("writer");

            ByteArrayConverter bac = new ByteArrayConverter(EndianFormat.BigEndian);
            writer.Write(bac.Int32ToByteArray(Incr));
            writer.Write(bac.Int32ToByteArray(MaxVal));
            writer.Write(bac.Int32ToByteArray(MinVal));
            writer.Write(bac.Int32ToByteArray(DfltVal));
            // Zero for the 4 reserved bytes, so its byte order does not matter.
            writer.Write((int) 0);
            // Casting to byte keeps the one-byte field that Load expects.
            writer.Write((byte) DisplayFormat);
            // The record is now 24 bytes: 16 for the values, 4 reserved, 1 for the format and 3
            // padding.
            writer.Write(new byte[3]);
        }
        #endregion
    }
}
