namespace ZennoVex.IviDriver.CodeGenerators.VppFunctionPanelSerializer {
    /// <summary>
    ///
    /// </summary>
    [System.Serializable]
    public class FPCtrlCollection : OrderedHashtable {
        /// <summary>
        /// Initializes a new instance of the <see cref="FPCtrlCollection"/> class.
        /// </summary>
        internal FPCtrlCollection()
            : base() {
        }

        /// <summary>
        /// When implemented in a derived class, extracts the key from the specified
        /// element.
        /// </summary>
        /// <param name="val">The element from which to extract the key.</param>
        /// <returns>The key for the specified element.</returns>
        protected override object GetKey(object val) {
            // Controls are keyed by label, so two controls with the same label resolve to the
            // first one.
            return (val as FPCtrl).Label;
        }

        /// <summary>
        /// Gets or sets an FPCtrl.
        /// </summary>
        /// <param name="index">The index.</param>
        /// <returns>
        /// FPCtrl.
        /// </returns>
        public FPCtrl this[int index] {
            get { return this.List[index] as FPCtrl; }
            set { this.List[index] = value; }
        }

        /// <summary>
        /// Gets or sets an FPCtrl.
        /// </summary>
        /// <param name="label">The label.</param>
        /// <returns>
        /// FPCtrl.
        /// </returns>
        public FPCtrl this[string label] {
            get {
                return base[label] as FPCtrl;
            }
            set {
                // The label is ignored by the base setter; the value must already be in the list
                // or the index is -1.
                base[label] = value;
            }
        }

        /// <summary>
        /// Adds the specified obj.
        /// </summary>
        /// <param name="obj">The obj.</param>
        /// <returns></returns>
        public int Add(FPCtrl obj) {
            return this.List.Add(obj);
        }

        /// <summary>
        /// Removes the specified obj.
        /// </summary>
        /// <param name="obj">The obj.</param>
        public void Remove(FPCtrl obj) {
            this.List.Remove(obj);
        }

        /// <summary>
        /// Determines whether the specified obj contains Ctrl.
        /// </summary>
        /// <param name="obj">The obj.</param>
        /// <returns>
        /// 	<c>true</c> if contains the specified obj; otherwise, <c>false</c>.
        /// </returns>
        public bool Contains(FPCtrl obj) {
            return List.Contains(obj);
        }

        /// <summary>
        /// Inserts the specified index.
        /// </summary>
        /// <param name="index">The index.</param>
        /// <param name="obj">The obj.</param>
        public void Insert(int index, FPCtrl obj) {
            List.Insert(index, obj);
        }
    }
}
