// Stand-in of the game's asset server (under DKGameLaunch.SERVER_URL_BASE: dkversion.txt and the seven code
// bundles, each a stand-in asset bundle, i.e. a zip holding the game-code stand-in stubs/GameFlow as the asset
// named like the bundle) and of its CDN (under PCPackageDownload's base URL: data0..4.7z, real 7z archives made
// at start, their one file stored with the Copy coder). StandInServer routes these paths here.
using System;
using System.IO;
using System.IO.Compression;
using System.Text;
using System.Text.RegularExpressions;

namespace Servers
{
	public class GameServers
	{
		public const string AssemblyPath = "/v20160122/assembly/";
		public const string PackagePath = "/Win32/v20151218/Zip/";
		public static readonly string[] Bundles = { "common", "dkmsg", "dkStaticData", "ProtobufSerializer", "ProtoSerializerStaticData", "service", "dkmain" };

		/// <summary>The code version dkversion.txt answers.</summary>
		public string Version = "20160122.1";

		/// <summary>The next this many package downloads answer 500, as a failed download.</summary>
		public int FailPackages;

		/// <summary>The next this many code bundle downloads answer 500, as a failed download.</summary>
		public int FailBundles;

		private readonly byte[][] _packages = new byte[5][];

		public GameServers()
		{
			for (int i = 0; i < _packages.Length; i++)
			{
				StringBuilder text = new StringBuilder();
				for (int line = 0; line < 64; line++)
					text.Append("stand-in game data, package ").Append(i).Append(", line ").Append(line).Append('\n');
				_packages[i] = SevenZip(PackageFile(i), Encoding.UTF8.GetBytes(text.ToString()));
			}
		}

		/// <summary>What the program prints about these paths.</summary>
		public static string Describe()
		{
			return "The game's asset server and CDN, on the same port (assets.example, cdn.example):\n" +
				"  GET " + AssemblyPath + "dkversion.txt   the code version\n" +
				"  GET " + AssemblyPath + "<" + string.Join("|", Bundles) + ">.assetbundle   zip holding GameFlow.dll as <name>.bytes\n" +
				"  GET " + PackagePath + "data<0-4>.7z   7z package holding " + PackageFile(0) + ".." + PackageFile(4) + "\n";
		}

		/// <summary>The file package i holds.</summary>
		public static string PackageFile(int i)
		{
			return "pack" + i + ".dat";
		}

		/// <summary>
		/// The answer for a path of the asset server or the CDN, or null for any other path.
		/// </summary>
		public StandInResponse Handle(StandInRequest request)
		{
			string path = request.Path;
			if (path == AssemblyPath + "dkversion.txt")
				return StandInResponse.Text(Version + "\n");
			if (path.StartsWith(AssemblyPath) && path.EndsWith(".assetbundle"))
			{
				string name = path.Substring(AssemblyPath.Length, path.Length - AssemblyPath.Length - ".assetbundle".Length);
				lock (this)
				{
					if (FailBundles > 0)
					{
						FailBundles--;
						return StandInResponse.Text("stand-in: this download fails", 500);
					}
				}
				return Array.IndexOf(Bundles, name) < 0 ? StandInResponse.Text("no bundle " + name, 404) : Bundle(name);
			}
			if (!path.StartsWith(PackagePath))
				return null;
			Match m = Regex.Match(path.Substring(PackagePath.Length), @"^data([0-4])\.7z$");
			if (!m.Success)
				return StandInResponse.Text("no package " + path, 404);
			lock (this)
			{
				if (FailPackages > 0)
				{
					FailPackages--;
					return StandInResponse.Text("stand-in: this download fails", 500);
				}
			}
			return new StandInResponse { ContentType = "application/x-7z-compressed", Body = _packages[int.Parse(m.Groups[1].Value)] };
		}

		/// <summary>
		/// The bundle: a zip with the entry "name.bytes", the GameFlow assembly built beside the server.
		/// </summary>
		private static StandInResponse Bundle(string name)
		{
			string dll = Path.Combine(AppContext.BaseDirectory, "GameFlow.dll");
			if (!File.Exists(dll))
				return StandInResponse.Text("stand-in: GameFlow.dll is not built beside the server", 500);
			MemoryStream zip = new MemoryStream();
			using (ZipArchive archive = new ZipArchive(zip, ZipArchiveMode.Create, true))
			using (Stream entry = archive.CreateEntry(name + ".bytes").Open())
			{
				byte[] bytes = File.ReadAllBytes(dll);
				entry.Write(bytes, 0, bytes.Length);
			}
			return new StandInResponse { ContentType = "application/octet-stream", Body = zip.ToArray() };
		}

		/// <summary>
		/// A 7z archive of one file stored uncompressed: signature header, the file, then the header
		/// (pack info, one folder with the Copy coder and the file's CRC, the file's name).
		/// </summary>
		public static byte[] SevenZip(string name, byte[] data)
		{
			MemoryStream h = new MemoryStream();
			h.Write(new byte[] { 0x01, 0x04, 0x06, 0x00, 0x01, 0x09 }, 0, 6); // Header, MainStreamsInfo, PackInfo at 0, 1 stream, sizes
			Number(h, data.Length);
			h.Write(new byte[] { 0x00, 0x07, 0x0B, 0x01, 0x00, 0x01, 0x01, 0x00, 0x0C }, 0, 9); // UnpackInfo: 1 folder of 1 coder, Copy; unpack sizes
			Number(h, data.Length);
			h.Write(new byte[] { 0x0A, 0x01 }, 0, 2); // CRC, all defined
			h.Write(BitConverter.GetBytes(Crc(data)), 0, 4);
			h.Write(new byte[] { 0x00, 0x08, 0x00, 0x00, 0x05, 0x01, 0x11 }, 0, 7); // ends, default SubStreamsInfo; FilesInfo: 1 file, names
			byte[] names = Encoding.Unicode.GetBytes(name + "\0");
			Number(h, names.Length + 1);
			h.WriteByte(0x00);
			h.Write(names, 0, names.Length);
			h.Write(new byte[] { 0x00, 0x00 }, 0, 2);
			byte[] header = h.ToArray();

			MemoryStream start = new MemoryStream();
			start.Write(BitConverter.GetBytes((long)data.Length), 0, 8);
			start.Write(BitConverter.GetBytes((long)header.Length), 0, 8);
			start.Write(BitConverter.GetBytes(Crc(header)), 0, 4);
			MemoryStream file = new MemoryStream();
			file.Write(new byte[] { (byte)'7', (byte)'z', 0xBC, 0xAF, 0x27, 0x1C, 0x00, 0x04 }, 0, 8);
			file.Write(BitConverter.GetBytes(Crc(start.ToArray())), 0, 4);
			file.Write(start.ToArray(), 0, 20);
			file.Write(data, 0, data.Length);
			file.Write(header, 0, header.Length);
			return file.ToArray();
		}

		/// <summary>7z's NUMBER: a first byte whose leading 1 bits count the little-endian bytes that follow.</summary>
		private static void Number(Stream s, long value)
		{
			ulong v = (ulong)value;
			int n = 0;
			while (n < 8 && v >= 1UL << (7 * (n + 1)))
				n++;
			s.WriteByte((byte)((0xFF00 >> n) & 0xFF | (n < 8 ? (int)(v >> (8 * n)) : 0)));
			for (int i = 0; i < n; i++)
				s.WriteByte((byte)(v >> (8 * i)));
		}

		private static uint Crc(byte[] bytes)
		{
			uint c = 0xFFFFFFFF;
			foreach (byte b in bytes)
			{
				c ^= b;
				for (int k = 0; k < 8; k++)
					c = (c >> 1) ^ (0xEDB88320 & (uint)-(int)(c & 1));
			}
			return ~c;
		}
	}
}
