using System;
using System.Windows.Forms;
using System.ComponentModel.Design.Serialization;
using System.Xml.Serialization;


using System.Collections.Generic;

using ZennoVex.Utility;

namespace ZennoVex.IviDriver.CodeGenerators.VppFunctionPanelSerializer
{
	/// <summary>
    /// A sequentially ordered collection of <see cref="FPPanel"/> objects.
	/// </summary>
	[Serializable()]
	public class FPPanelCollection : OrderedHashtable
	{
		#region Constructors

		/// <summary>
		/// Initializes a new instance of <c>FPPanelCollection</c> that is empty.
		/// </summary>
		internal FPPanelCollection()
		{
		}
		#endregion


        #region Public Methods and Properties

		// returns the class member field which is considered the logical "key" for this collection
        protected override object GetKey(object val)
        {
            // Panels are keyed by function name, so changing FunctionName after the panel is added
            // can leave its key out of date.
            return (val as FPPanel).FunctionName;
        }
        // type-safe access
		/// <summary>
		/// Gets the keyed <c>FPPanel</c> object from the specified index position in the collection (type-safe).
		/// </summary>
		/// <param name="index">The index position in the collection of the <c>FPPanel</c> object to return.</param>
		/// <returns>The keyed <c>FPPanel</c> object from the specified index position in the collection.</returns>
		public FPPanel this[int index]
		{
			// The cast returns null when the slot holds something other than an FPPanel.
			get { return (List[index] as FPPanel); }
			set { List[index] = value; }
		}

		// type-safe access
		/// <summary>
		/// Gets the keyed <c>FPPanel</c> object with the specified key from the collection (type-safe).
		/// </summary>
		/// <param name="functionName">The key of the <c>FPPanel</c> object to return.</param>
		/// <returns>The keyed <c>FPPanel</c> object with the specified key from the collection.  Null if the key is not found.</returns>
		public FPPanel this[string functionName]
		{
			// Returns null when no panel has this function name.
			get { return (base[functionName] as FPPanel); }
			set { base[functionName] = value; }
		}

		/// <summary>
		/// Adds an <c>FPPanel</c> object to the the collection.
		/// </summary>
		/// <param name="obj">The <c>FPPanel</c> object to be added to the collection.</param>
		/// <returns>The position into which the new element was inserted.</returns>
		public int Add(FPPanel obj)
		{
			// Adding goes through List, so the key from GetKey is taken from the panel's current
			// FunctionName.
			return List.Add(obj);
		}

        /// <summary>
        /// Removes a <c>FPPanel</c> object from thee collection.
        /// </summary>
        /// <param name="obj">The <c>FPPanel</c> object to be removed from the collection.</param>
        public void Remove(FPPanel obj)
        {
            List.Remove(obj);
        }

		/// <summary>
		/// Returns a value indicating whether the specified <c>FPPanel</c> object occurs within this collection.
		/// </summary>
		/// <param name="obj">The <c>FPPanel</c> object to locate in the collection.</param>
		/// <returns><c>true</c> if the specified <c>FPPanel</c> belongs to the collection; otherwise, <c>false</c>.</returns>
		public bool Contains(FPPanel obj)
		{
			return List.Contains(obj);
		}

		/// <summary>
		/// Insert an element into the collection at the specified offset.
		/// </summary>
		/// <param name="index">The zero-based index at which to insert the object.</param>
		/// <param name="obj">The <c>FPPanel</c> object to be inserted into the collection.</param>
		public void Insert(int index, FPPanel obj)
		{
			List.Insert(index, obj);
		}
		#endregion
	}
}
