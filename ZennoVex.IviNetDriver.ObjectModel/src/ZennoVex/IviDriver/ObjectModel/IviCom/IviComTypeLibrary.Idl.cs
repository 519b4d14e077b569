namespace ZennoVex.IviDriver.ObjectModel.IviCom
{
    using System;
    using System.Collections.Generic;

    /// <summary>
    /// What the IDL of a type library names besides its types.
    /// </summary>
    public partial class IviComTypeLibrary
    {
        /// <summary>
        /// Creates a type library with a new uuid.
        /// </summary>
        public IviComTypeLibrary()
        {
            this.LibraryUuid = Guid.NewGuid();
        }

        /// <summary>
        /// Gets or sets the uuid of the type library.
        /// </summary>
        public Guid LibraryUuid { get; set; }

        /// <summary>
        /// Gets or sets the prefix of the type library's type names.
        /// </summary>
        public string TypeNamePrefix { get; set; }

        /// <summary>
        /// Returns the referenced type libraries and, after each, the ones it references in turn,
        /// every library once.
        /// </summary>
        public IEnumerable<IviComTypeLibrary> GetAllReferencedTypeLibraries()
        {
            var found = new List<IviComTypeLibrary>();
            this.AddReferencedTypeLibraries(found);
            return found;
        }

        private void AddReferencedTypeLibraries(List<IviComTypeLibrary> found)
        {
            foreach (IviComTypeLibrary library in this.ReferencedTypeLibraries)
            {
                if (!found.Contains(library))
                {
                    found.Add(library);
                    library.AddReferencedTypeLibraries(found);
                }
            }
        }
    }
}
