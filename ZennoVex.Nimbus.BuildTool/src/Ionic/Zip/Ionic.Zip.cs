using System;
using System.IO;
using SCA = Ionic.Zlib;

namespace Ionic.Zip
{
    /// <summary>
    ///   This delegate specifies a method to be called when reading from zip
    ///   entries. It returns the stream from which the contents of the named
    ///   entry can be read.
    /// </summary>
    /// <param name="entryName">The name of the entry for which a stream should be returned.</param>
    /// <returns>
    /// The stream from which the caller can read the contents of the named entry.</returns>
    public delegate System.IO.Stream OpenDelegate(string entryName);


    /// <summary>
    ///   Delegate for closing streams that are opened by an <see
    ///   cref="WriteDelegate"/> or <see cref="OpenDelegate"/>.
    /// </summary>
    /// <param name="entryName">the name of the entry to be closed</param>
    /// <param name="stream">the stream to close</param>
    public delegate void CloseDelegate(string entryName, System.IO.Stream stream);



    /// <summary>
    ///   This delegate specifies a method to be called when writing Zip entries
    ///   to a zip archive.
    /// </summary>
    /// <param name="entryName">
    ///   The name of the entry being written.
    /// </param>
    /// <param name="stream">
    ///   The output stream to which to write.
    /// </param>
    /// <seealso cref="OpenDelegate" />
    public delegate void WriteDelegate(string entryName, System.IO.Stream stream);




    /// <summary>
    ///   This delegate is called to determine the compression level on a
    ///   file-by-file basis.
    /// </summary>
    public delegate Ionic.Zlib.CompressionLevel SetCompressionCallback(string localFileName,
                                                 string fileNameInArchive);


    /// <summary>
    /// Options for using Zip64 extensions when saving zip archives.
    /// </summary>
    public enum Zip64Option
    {
        /// <summary>
        ///   Never use Zip64 extensions when writing zip archives.
        /// </summary>
        Default = 0,
        /// <summary>
        /// Never shares the value 0 with Default, so the two compare equal and parse or format as
        /// the same value.
        /// </summary>
        Never = 0,

        /// <summary>
        ///   Use Zip64 extensions only when necessary.
        /// </summary>
        AsNecessary = 1,

        /// <summary>
        /// Always use Zip64 extensions when writing zip archives.
        /// </summary>
        Always = 2
    }


    /// <summary>
    ///   An enum indicating the action to take when extracting a zip archive
    ///   and a file of the same name already exists.
    /// </summary>
    public enum ExtractExistingFileAction
    {
        /// <summary>
        /// Throw an exception when extracting an entry would overwrite an existing file.
        /// </summary>
        Throw = 0,

        /// <summary>
        /// When extracting an entry would overwrite an existing file, just overwrite the
        /// file silently.
        /// </summary>
        OverwriteSilently = 1,

        /// <summary>
        /// When extracting an entry would overwrite an existing file, don't overwrite the
        /// file, silently continue extracting the rest of the archive.
        /// </summary>
        DoNotOverwrite = 2,

        /// <summary>
        /// When extraction of an entry would overwrite an existing file, invoke the
        /// extract progress event to let the application decide.
        /// </summary>
        InvokeExtractProgressEvent = 3
    }



    /// <summary>
    /// The compression method of a ZipEntry. 
    /// </summary>
    public enum CompressionMethod
    {
        /// <summary>
        /// A value representing the "no compression" method for storage in a zip archive.
        /// </summary>
        None = 0,

        /// <summary>
        /// The Deflate compression method, the most commonly used method in zip archives.
        /// </summary>
        Deflate = 0x08,
    }



    /// <summary>
    /// An enum that provides the various encryption algorithms supported by this library.
    /// </summary>
    public enum EncryptionAlgorithm
    {
        /// <summary>
        /// No encryption at all.
        /// </summary>
        None = 0,


        /// <summary> Traditional or Standard Encryption for Zip
        /// Files. </summary>
        PkzipWeak,

        /// <summary>
        ///   An encryption algorithm that is not supported.
        /// </summary>
        Unsupported = 4,
    }



    /// <summary>
    ///   The kind of user interface a self-extracting archive presents.
    /// </summary>
    public enum SelfExtractorFlavor
    {
        /// <summary>
        ///   A self-extractor that presents a console command-line interface
        /// </summary>
        ConsoleApplication = 0,

        /// <summary>
        ///   A self-extractor that presents a Windows Forms user interface.
        /// </summary>
        WinFormsApplication = 1,
    }

}
