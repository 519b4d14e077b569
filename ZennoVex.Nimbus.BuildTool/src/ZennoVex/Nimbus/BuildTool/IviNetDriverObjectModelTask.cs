/*
 * Supplies MSBuild tasks with a driver object model read from an assembly. InputAssemblyPath and
 * ResourceId locate a manifest resource, the resource is treated as a zip archive, and the text of
 * its first entry is imported as driver XML. The Driver property loads this on first use and
 * caches it.
 */
using System;
using System.IO;
using System.Linq;
using System.Reflection;
using Ionic.Zip;
using Microsoft.Build.Framework;
using ZennoVex.IviNetDriver.ObjectModel;
using ZennoVex.IviNetDriver.ObjectModel.Serialization;

namespace ZennoVex.Nimbus.BuildTool 
{
    public abstract class IviNetDriverObjectModelTask : NimbusBuildTask
    {
        [Required]
        public string InputAssemblyPath
        {
            get;
            set;
        }

        [Required]
        public string ResourceId
        {
            get;
            set;
        }


        /// <summary>
        /// Loads lazily from InputAssemblyPath and ResourceId, so both must be set before the first
        /// read. A successful import is cached for later reads.
        /// </summary>
        protected Driver Driver
        {
            get
            {
                if (_driver == null)
                {
                    string content = GetZippedTextResource(InputAssemblyPath, ResourceId);
                    
                    // When the resource yields no text, _driver stays null, so the property
                    // returns null and a later read tries the whole load again.
                    if (!string.IsNullOrEmpty(content))
                    {
                        _driver = new XmlImporter().Import(content);                        
                    }
                }
                return _driver;
            }
        }
        private Driver _driver;


        private static byte[] GetBinaryResource(string asmFilePath, string resourceId)
        {
            return AssemblyInspector.InvokeWithLoadMode(asmFilePath,
                                                       GetBinaryResourceHandler,
                                                       resourceId,
                                                       false) as byte[];
        }


        /// <summary>
        /// Runs against the loaded assembly, with args carrying the resource ID. It reads the
        /// entire resource stream into one array, whose length is cast from stream.Length to int.
        /// </summary>
        private static object GetBinaryResourceHandler(string asmFilePath, Assembly asm, object args)
        {
            string resourceId = (string)args;
            using (Stream stream = asm.GetManifestResourceStream(resourceId))
            using (BinaryReader reader = new BinaryReader(stream))
            {
                return reader.ReadBytes((int)stream.Length);
            }
        }


        /// <summary>
        /// Every exception, including a missing resource or an unreadable archive, is caught here,
        /// so any failure ends in an empty string instead of an error.
        /// </summary>
        private static string GetZippedTextResource(string assemblyFilePath, string resourceId)
        {
            string resourceText = string.Empty;
            try
            {
                byte[] resource = GetBinaryResource(assemblyFilePath, resourceId);
                if (resource != null)
                {
                    using (Ionic.Zip.ZipFile zipFile = Ionic.Zip.ZipFile.Read(new MemoryStream(resource)))
                    {
                        // Only the first entry of the archive is read, and any other entries are
                        // ignored.
                        ZipEntry entry = zipFile.Entries.FirstOrDefault();
                        if (entry != null)
                        {
                            using (MemoryStream memStream = new MemoryStream())
                            {
                                entry.Extract(memStream);
                                // Extraction leaves the stream positioned at its end, so it is
                                // rewound before the StreamReader reads the text.
                                memStream.Position = 0;
                                
                                using (StreamReader streamReader = new StreamReader(memStream))
                                {
                                    resourceText = streamReader.ReadToEnd();
                                }
                            }
                        }
                    }
                }
            }
            catch (Exception)
            {
            }

            return resourceText;
        }
    }
}
