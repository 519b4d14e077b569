/*
 * Holds the range settings of a real-valued ring control and reads or writes them as one fixed
 * 44-byte big-endian record. FPPanel.LoadControls creates it for RealVal rings in every file
 * version and attaches it to its control header. The layout is increment, maximum, minimum,
 * default, 8 reserved bytes, one display-format byte, one precision byte and 2 padding bytes, and
 * Load and Save must keep that order.
 */
using System;
using System.IO;
using System.Text;
using ZennoVex.Utility;
    

namespace ZennoVex.IviDriver.CodeGenerators.VppFunctionPanelSerializer
{
    public class FPRealValSet : FPSpecificCtrl
    {
        /* Note that ViReal64-type members are encoded as big-endian numbers. */
        
        #region Data Members
        protected FPCtrl m_parentControl;
        protected double m_incr;
        protected double m_maxVal;
        protected double m_minVal;
        protected double m_dfltVal;
        protected NumericDisplayFormat m_displayFormat;
        protected int m_precision;
        #endregion


        #region Constructors
        /// <summary>
        /// The values start at zero with the Ascii display format, so a new instance can be saved
        /// without first being loaded.
        /// </summary>
        internal FPRealValSet(FPCtrl parentControl)
        {
            m_parentControl = parentControl;

            m_incr = 0;
            m_maxVal = 0;
            m_minVal = 0;
            m_dfltVal = 0;
            m_displayFormat = NumericDisplayFormat.Ascii;
            m_precision = 0;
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
        public double Incr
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
        public double MaxVal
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
        public double MinVal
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
        public double DfltVal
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
        public int Precision
        {
            get
            {
                return m_precision;
            }
            set
            {
                m_precision = value;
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
            // Each DoubleFromByteArray call consumes 8 bytes, so these four values fill bytes 0 to
            // 31 of the record.
            m_incr = bac.DoubleFromByteArray(stm);
            m_maxVal = bac.DoubleFromByteArray(stm);
            m_minVal = bac.DoubleFromByteArray(stm);
            m_dfltVal = bac.DoubleFromByteArray(stm);
            // Bytes 32 to 39 are reserved and skipped, and Save writes zeros there.
            stm.Position += 8;

            // Reads one byte, 0 to 255, or -1 if the stream has ended.
            int displayFormatNum = stm.ReadByte();
            try
            {
                // Any exception from Enum.Parse is rethrown as FPFormatException with the raw
                // number in the message.
                m_displayFormat = (NumericDisplayFormat) Enum.Parse(typeof(NumericDisplayFormat), displayFormatNum.ToString());
            }
            catch
            {
                throw new FPFormatException(string.Format("Unknown display format number: {0}.", displayFormatNum));
            }
            
            // Precision is a single unsigned byte, so it loads as 0 to 255, or -1 at end of
            // stream.
            m_precision = stm.ReadByte();
            // The 2 padding bytes complete the 44-byte record: 32 for the values, 8 reserved, and
            // 1 byte each for format and precision.
            stm.Position += 2;      // Skip padding.
        }

        internal override void Save(BinaryWriter writer)
        {
            /* Write serialized fields. */
            
            if (writer == null)
                throw new ArgumentNullException("writer");

            ByteArrayConverter bac = new ByteArrayConverter(EndianFormat.BigEndian);
            writer.Write(bac.DoubleToByteArray(Incr));
            writer.Write(bac.DoubleToByteArray(MaxVal));
            writer.Write(bac.DoubleToByteArray(MinVal));
            writer.Write(bac.DoubleToByteArray(DfltVal));
            // A zero double fills the 8 reserved bytes, so byte order does not matter here.
            writer.Write((double) 0);
            writer.Write((byte) DisplayFormat);
            // The cast keeps only the low byte, so only precisions from 0 to 255 survive a round
            // trip. For example, 300 would load back as 44.
            writer.Write((byte) Precision);
            // Two zero bytes end the record at 44 bytes.
            writer.Write(new byte[2]);
        }
        #endregion
    }
}
