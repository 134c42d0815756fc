// Stand-in of the SDK's sign-in, pay and statistics service: one HTTP/1.1 request as the plain
// TCP server reads it (request line, headers, Content-Length body), with its parameters.
using System;
using System.Collections.Generic;
using System.IO;
using System.Text;

namespace Servers
{
	public class StandInRequest
	{
		public string Method = "";
		/// <summary>The path without its query, e.g. "/u/".</summary>
		public string Path = "";
		/// <summary>The query as sent, without "?".</summary>
		public string RawQuery = "";
		/// <summary>The request target as sent, e.g. "/u/?act=login&amp;...".</summary>
		public string Target = "";
		public readonly Dictionary<string, string> Headers = new Dictionary<string, string>(StringComparer.OrdinalIgnoreCase);
		public byte[] Body = new byte[0];
		/// <summary>
		/// The query's parameters, then a form body's (application/x-www-form-urlencoded); the first
		/// of a repeated name wins. Query values are only percent-decoded ("+" stays "+", as the
		/// SDK puts its JSON into the query unescaped); form values also turn "+" into a space.
		/// </summary>
		public readonly Dictionary<string, string> Params = new Dictionary<string, string>(StringComparer.Ordinal);

		public string Host
		{
			get
			{
				string host;
				return Headers.TryGetValue("Host", out host) ? host : null;
			}
		}

		public string Param(string name)
		{
			string value;
			return Params.TryGetValue(name, out value) ? value : null;
		}

		/// <summary>
		/// Reads one request; null when the connection closed before a request line.
		/// </summary>
		public static StandInRequest Read(Stream stream)
		{
			string requestLine = ReadLine(stream);
			while (requestLine != null && requestLine.Length == 0)
				requestLine = ReadLine(stream);
			if (requestLine == null)
				return null;
			string[] parts = requestLine.Split(' ');
			if (parts.Length < 2)
				throw new InvalidDataException("bad request line: " + requestLine);

			StandInRequest request = new StandInRequest();
			request.Method = parts[0].ToUpperInvariant();
			request.Target = parts[1];
			string line;
			while ((line = ReadLine(stream)) != null && line.Length > 0)
			{
				int colon = line.IndexOf(':');
				if (colon > 0)
					request.Headers[line.Substring(0, colon).Trim()] = line.Substring(colon + 1).Trim();
			}

			string contentLength;
			if (request.Headers.TryGetValue("Content-Length", out contentLength))
			{
				int length = int.Parse(contentLength.Trim());
				byte[] body = new byte[length];
				int read = 0;
				while (read < length)
				{
					int n = stream.Read(body, read, length - read);
					if (n <= 0)
						throw new EndOfStreamException("body cut short");
					read += n;
				}
				request.Body = body;
			}

			string target = request.Target;
			if (target.StartsWith("http://", StringComparison.OrdinalIgnoreCase) || target.StartsWith("https://", StringComparison.OrdinalIgnoreCase))
			{
				// Absolute form, as sent to a proxy: keep path and query.
				int slash = target.IndexOf('/', target.IndexOf("//", StringComparison.Ordinal) + 2);
				target = slash < 0 ? "/" : target.Substring(slash);
			}
			int hash = target.IndexOf('#');
			if (hash >= 0)
				target = target.Substring(0, hash);
			int question = target.IndexOf('?');
			request.Path = Uri.UnescapeDataString(question < 0 ? target : target.Substring(0, question));
			request.RawQuery = question < 0 ? "" : target.Substring(question + 1);
			AddPairs(request.Params, request.RawQuery, false);

			string contentType;
			if (request.Body.Length > 0 && request.Headers.TryGetValue("Content-Type", out contentType)
				&& contentType.StartsWith("application/x-www-form-urlencoded", StringComparison.OrdinalIgnoreCase))
			{
				AddPairs(request.Params, Encoding.UTF8.GetString(request.Body), true);
			}
			return request;
		}

		private static void AddPairs(Dictionary<string, string> into, string text, bool plusIsSpace)
		{
			if (string.IsNullOrEmpty(text))
				return;
			foreach (string pair in text.Split('&'))
			{
				if (pair.Length == 0)
					continue;
				int equals = pair.IndexOf('=');
				string name = equals < 0 ? pair : pair.Substring(0, equals);
				string value = equals < 0 ? "" : pair.Substring(equals + 1);
				name = Decode(name, plusIsSpace);
				if (!into.ContainsKey(name))
					into[name] = Decode(value, plusIsSpace);
			}
		}

		private static string Decode(string text, bool plusIsSpace)
		{
			if (plusIsSpace)
				text = text.Replace('+', ' ');
			return Uri.UnescapeDataString(text);
		}

		private static string ReadLine(Stream stream)
		{
			List<byte> bytes = new List<byte>();
			while (true)
			{
				int b = stream.ReadByte();
				if (b < 0)
					return bytes.Count == 0 ? null : Encoding.UTF8.GetString(bytes.ToArray());
				if (b == '\n')
				{
					if (bytes.Count > 0 && bytes[bytes.Count - 1] == '\r')
						bytes.RemoveAt(bytes.Count - 1);
					return Encoding.UTF8.GetString(bytes.ToArray());
				}
				bytes.Add((byte)b);
				if (bytes.Count > 64 * 1024)
					throw new InvalidDataException("header line too long");
			}
		}
	}
}
