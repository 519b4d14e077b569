// Stand-in for Windows' makecab.exe: only "makecab <source> <destination>", the call MakeCab makes.
// It writes a one-folder, one-file cabinet (MS-CAB format) whose data blocks are stored without
// compression.
using System;
using System.IO;
using System.Text;

internal static class Program
{
    private const int BlockSize = 32768;

    private static int Main(string[] args)
    {
        if (args.Length != 2)
        {
            Console.WriteLine("Usage: makecab <source> <destination>");
            return 1;
        }

        if (!File.Exists(args[0]))
        {
            Console.WriteLine("ERROR: Could not find file: {0}", args[0]);
            return 1;
        }

        byte[] data = File.ReadAllBytes(args[0]);
        byte[] name = Encoding.ASCII.GetBytes(Path.GetFileName(args[0]) + "\0");
        int blocks = Math.Max(1, (data.Length + BlockSize - 1) / BlockSize);
        const int headerSize = 36, folderSize = 8;
        int fileEntrySize = 16 + name.Length;
        int dataStart = headerSize + folderSize + fileEntrySize;
        int cabinetSize = dataStart + blocks * 8 + data.Length;
        DateTime time = File.GetLastWriteTime(args[0]);

        using (var writer = new BinaryWriter(File.Create(args[1])))
        {
            // CFHEADER: signature, size, offset of the first CFFILE, version 1.3, one folder, one file.
            writer.Write(Encoding.ASCII.GetBytes("MSCF"));
            writer.Write(0u);
            writer.Write((uint)cabinetSize);
            writer.Write(0u);
            writer.Write((uint)(headerSize + folderSize));
            writer.Write(0u);
            writer.Write((byte)3);
            writer.Write((byte)1);
            writer.Write((ushort)1);
            writer.Write((ushort)1);
            writer.Write((ushort)0);
            writer.Write((ushort)0);
            writer.Write((ushort)0);

            // CFFOLDER: offset of the first CFDATA, block count, no compression.
            writer.Write((uint)dataStart);
            writer.Write((ushort)blocks);
            writer.Write((ushort)0);

            // CFFILE: size, offset in the folder, folder 0, DOS date and time, archive attribute, name.
            writer.Write((uint)data.Length);
            writer.Write(0u);
            writer.Write((ushort)0);
            writer.Write((ushort)(((time.Year - 1980) << 9) | (time.Month << 5) | time.Day));
            writer.Write((ushort)((time.Hour << 11) | (time.Minute << 5) | (time.Second / 2)));
            writer.Write((ushort)0x20);
            writer.Write(name);

            // CFDATA: no checksum (0), stored and uncompressed sizes are equal.
            for (int offset = 0, i = 0; i < blocks; i++, offset += BlockSize)
            {
                int count = Math.Min(BlockSize, data.Length - offset);
                writer.Write(0u);
                writer.Write((ushort)count);
                writer.Write((ushort)count);
                writer.Write(data, offset, count);
            }
        }

        Console.WriteLine("{0} bytes of {1} stored in {2}", data.Length, args[0], args[1]);
        return 0;
    }
}
