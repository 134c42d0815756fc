// Stand-in of Unzip7z.exe, which PCPackageDownload runs as: Unzip7z.exe "<package.7z>" "<folder>" "<tag file>".
// Extracts every file of the 7z package into the folder, then writes the tag file that marks it done.
using System;
using System.IO;
using SharpCompress.Archives;
using SharpCompress.Archives.SevenZip;
using SharpCompress.Common;

public static class Program
{
	public static int Main(string[] args)
	{
		if (args.Length != 3)
		{
			Console.Error.WriteLine("usage: Unzip7z <package.7z> <folder> <tag file>");
			return 2;
		}
		try
		{
			using (SevenZipArchive archive = SevenZipArchive.Open(args[0], null))
				archive.WriteToDirectory(args[1], new ExtractionOptions { ExtractFullPath = true, Overwrite = true }, null);
			File.WriteAllText(args[2], Path.GetFileName(args[0]) + " extracted " + DateTime.UtcNow.ToString("o") + "\n");
			Console.WriteLine("Unzip7z: " + args[0] + " -> " + args[1]);
			return 0;
		}
		catch (Exception e)
		{
			Console.Error.WriteLine("Unzip7z: " + args[0] + ": " + e.Message);
			return 1;
		}
	}
}
