namespace ZennoVex.IviDriver.ObjectModel.IviNet
{
    using System;
    using System.Security.Cryptography;
    using System.Text;

    /// <summary>
    /// Gives methods and properties stable GUIDs, derived from their full C# signature.
    /// </summary>
    public static class IviNetGuidHelper
    {
        /// <summary>
        /// Returns the GUID of the member: the same signature always gives the same GUID.
        /// </summary>
        public static string GetGuid(IviNetMethodAndPropertyBase member)
        {
            using (MD5 md5 = MD5.Create())
            {
                byte[] hash = md5.ComputeHash(Encoding.UTF8.GetBytes(member.GetCSharpSignature(FormatOptions.All)));
                return new Guid(hash).ToString("B").ToUpperInvariant();
            }
        }
    }
}
