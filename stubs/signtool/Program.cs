// Stand-in for the Windows SDK's signtool.exe: only
// "sign /q /s <store> /fd <alg> /sha1 <thumbprint> /td <alg> /tr <url> <file>", the call SignFile makes.
// It finds the certificate by thumbprint in the current user's store and Authenticode-signs the file
// with Mono.Security (a certificate added to Mono's store from a PKCS#12 file with "certmgr -add -c
// -p <password> My <file>" has its private key). The file is not timestamped: /tr and /td are read
// and the timestamp server is not contacted; /td is refused without /tr, as the RFC 3161 digest it names.
using System;
using System.Collections.Generic;
using System.IO;
using System.Security.Cryptography;
using System.Security.Cryptography.X509Certificates;
using Mono.Security.Authenticode;

internal static class Program
{
    private static int Main(string[] args)
    {
        if (args.Length < 2 || args[0] != "sign")
        {
            return Fail("Usage: signtool sign /s <store> /fd <alg> /sha1 <thumbprint> [/td <alg> /tr <url>] <file>");
        }

        var options = new Dictionary<string, string>(StringComparer.OrdinalIgnoreCase);
        bool quiet = false;
        int i = 1;
        for (; i < args.Length - 1; i++)
        {
            if (args[i] == "/q") quiet = true;
            else options[args[i]] = args[++i];
        }

        string file = args[args.Length - 1];
        if (i != args.Length - 1 || !options.ContainsKey("/sha1") || (options.ContainsKey("/td") && !options.ContainsKey("/tr")))
        {
            return Fail("SignTool Error: Invalid command line.");
        }

        if (!File.Exists(file))
        {
            return Fail("SignTool Error: File not found: " + file);
        }

        string thumbprint = options["/sha1"];
        // Store names are case-insensitive on Windows; Mono keeps each store in a folder named as given.
        StoreName storeName;
        string name = options.ContainsKey("/s") ? options["/s"] : "My";
        var store = Enum.TryParse(name, true, out storeName) ? new X509Store(storeName, StoreLocation.CurrentUser)
            : new X509Store(name, StoreLocation.CurrentUser);
        store.Open(OpenFlags.ReadOnly);
        X509Certificate2Collection found = store.Certificates.Find(X509FindType.FindByThumbprint, thumbprint, false);
        store.Close();
        if (found.Count == 0)
        {
            return Fail("SignTool Error: No certificates were found that met all the given criteria.");
        }

        if (!found[0].HasPrivateKey)
        {
            return Fail("SignTool Error: The private key of the certificate was not found.");
        }

        var formatter = new AuthenticodeFormatter { Hash = options.ContainsKey("/fd") ? options["/fd"] : "SHA1", RSA = (RSA)found[0].PrivateKey };
        formatter.Certificates.Add(new Mono.Security.X509.X509Certificate(found[0].RawData));
        if (!formatter.Sign(file))
        {
            return Fail("SignTool Error: An error occurred while attempting to sign: " + file);
        }

        if (!quiet)
        {
            Console.WriteLine("Successfully signed: " + file);
        }

        return 0;
    }

    private static int Fail(string message)
    {
        Console.Error.WriteLine(message);
        return 1;
    }
}
