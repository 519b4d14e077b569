namespace Ionic.Zip
{
    /// <summary>
    ///   Specifies how entries are added to a <c>ZipFile</c>.
    /// </summary>
    internal enum AddOrUpdateAction
    {
        /// <summary>
        ///   When adding, only add entries that are new.  Don't update any existing entries in the 
        ///   <c>ZipFile</c>.
        /// </summary>
        AddOnly,
        /// <summary>
        ///   When adding, overwrite any existing entries in the 
        ///   <c>ZipFile</c>.
        /// </summary>
        AddOrUpdate,
    };


    /// <summary>
    /// Selects the direction of a cipher operation.
    /// </summary>
    internal enum CryptoMode
    {
        /// <summary>
        /// Encrypt is 0, so default(CryptoMode) is Encrypt.
        /// </summary>
        Encrypt,
        Decrypt
    }
}
