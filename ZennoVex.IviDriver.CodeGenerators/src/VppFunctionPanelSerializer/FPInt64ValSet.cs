/*
 * Holds the range settings of an integer ring control stored with 64-bit values, and reads or
 * writes them as one fixed 44-byte big-endian record. FPPanel.LoadControls creates it for IntVal
 * rings in major version 9 files and attaches it to the control header it was given as parent.
 * Load and Save must keep the same field order: increment, maximum, minimum, default, 8 reserved
 * bytes, one display-format byte and 3 padding bytes.
 */
using System;
using System.IO;
using ZennoVex.Utility;
    

namespace ZennoVex.IviDriver.CodeGenerators.VppFunctionPanelSerializer
{
    public class FPInt64ValSet : FPSpecificCtrl
    {
        /* Note that ViInt64-type members are encoded as big-endian numbers. */
        
        #region Data Members
        protected FPCtrl m_parentControl;
        protected long m_incr;
        protected long m_maxVal;
        protected long m_minVal;
        protected long m_dfltVal;
        protected NumericDisplayFormat m_displayFormat;
        #endregion


        #region Constructors
        internal FPInt64ValSet(FPCtrl parentControl)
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
        public long Incr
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
        public long MaxVal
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
        public long MinVal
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
        public long DfltVal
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
            // Each Int64FromByteArray call consumes 8 bytes, so these four values fill bytes 0 to
            // 31 of the record.
            m_incr = bac.Int64FromByteArray(stm);
            m_maxVal = bac.Int64FromByteArray(stm);
            m_minVal = bac.Int64FromByteArray(stm);
            m_dfltVal = bac.Int64FromByteArray(stm);
            // Bytes 32 to 39 are skipped without being read, and Save writes zeros there.
            stm.Position += 8;

            // ReadByte gives the format as 0 to 255, or -1 once the stream has ended.
            int displayFormatNum = stm.ReadByte();
            try
            {
                // The number goes through its decimal string into Enum.Parse, and any exception
                // from Enum.Parse is rethrown as FPFormatException with the raw number in the
                // message.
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
            writer.Write(bac.Int64ToByteArray(Incr));
            writer.Write(bac.Int64ToByteArray(MaxVal));
            writer.Write(bac.Int64ToByteArray(MinVal));
            writer.Write(bac.Int64ToByteArray(DfltVal));
            // Fills the 8 reserved bytes with zero, so byte order does not matter here.
            writer.Write((long) 0);
            // Only the low byte of the format is written, which matches the single byte Load
            // reads.
            writer.Write((byte) DisplayFormat);
            // These 3 zero bytes end the record at 44 bytes: 32 for the values, 8 reserved, 1 for
            // the format and 3 padding.
            writer.Write(new byte[3]);
        }
        #endregion
    }
}
