// Stand-in for the .NET Framework SDK's sn.exe: only "sn -Ra <assembly> <keyfile>", the call
// SignDriver makes. It re-signs the assembly with the key pair through Mono.Security's StrongName.
using System;
using System.IO;
using Mono.Security;

internal static class Program
{
    private static int Main(string[] args)
    {
        if (args.Length != 3 || args[0] != "-Ra")
        {
            Console.WriteLine("Usage: sn -Ra <assembly> <keyfile>");
            return 1;
        }

        try
        {
            var strongName = new StrongName(File.ReadAllBytes(args[2]));
            if (!strongName.Sign(args[1]))
            {
                Console.WriteLine("Failed to re-sign the assembly '{0}'.", args[1]);
                return 1;
            }

            Console.WriteLine("Assembly '{0}' successfully re-signed.", args[1]);
            return 0;
        }
        catch (Exception ex)
        {
            Console.WriteLine("Failed to re-sign the assembly '{0}': {1}", args[1], ex.Message);
            return 1;
        }
    }
}
