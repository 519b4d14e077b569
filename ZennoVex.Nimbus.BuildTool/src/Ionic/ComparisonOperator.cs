using System.ComponentModel;

namespace Ionic
{
    /// <summary>
    /// Specifies a logical conjunction (AND, OR) to be inserted into a sequence.
    /// </summary>
    internal enum LogicalConjunction
    {
        /// <summary>
        /// NONE is 0, so an uninitialized LogicalConjunction value is NONE.
        /// </summary>
        NONE,
        AND,
        OR,
        XOR
    }

    /// <summary>
    /// Specifies a comparison operator used in numeric selection criteria.
    /// </summary>
    internal enum ComparisonOperator
    {
        /// <summary>
        /// Numeric quantities are compared for greater-than-ness.
        /// </summary>  
        [Description(">")] GreaterThan, 

        /// <summary>
        /// Numeric quantities are compared for greater-than-or-equal-ness.
        /// </summary>
        [Description(">=")] GreaterThanOrEqualTo, 

        /// <summary>
        /// Numeric quantities are compared for lesser-than-ness.
        /// </summary>
        [Description("<")] LesserThan, 

        /// <summary>
        /// Numeric quantities are compared for lesser-than-or-equal-ness.
        /// </summary>
        [Description("<=")] LesserThanOrEqualTo, 

        /// <summary>
        /// Numeric quantities are compared for equality.
        /// </summary>
        [Description("=")] EqualTo, 

        /// <summary>
        /// Numeric quantities are compared for inequality.
        /// </summary>
        [Description("!=")] NotEqualTo, 
    }

    /// <summary>
    /// The member names are used as they stand, so renaming one changes its ToString and parsing
    /// results.
    /// </summary>
    internal enum WhichTime
    {
        atime,
        mtime,
        ctime
    }

}
