// Stand-in of the SDK's sign-in, pay and statistics service: one HTTP/1.1 answer, written with
// Content-Length and "Connection: close".
using System.Collections.Generic;
using System.IO;
using System.Text;

namespace Servers
{
	public class StandInResponse
	{
		public int Status = 200;
		public string ContentType = "text/plain; charset=utf-8";
		public byte[] Body = new byte[0];
		public readonly List<KeyValuePair<string, string>> Headers = new List<KeyValuePair<string, string>>();

		public static StandInResponse Text(string text, int status = 200)
		{
			return new StandInResponse { Status = status, Body = Encoding.UTF8.GetBytes(text) };
		}

		public static StandInResponse Json(string json, int status = 200)
		{
			return new StandInResponse { Status = status, ContentType = "application/json; charset=utf-8", Body = Encoding.UTF8.GetBytes(json) };
		}

		public static StandInResponse Png(byte[] png)
		{
			return new StandInResponse { ContentType = "image/png", Body = png };
		}

		public void Write(Stream stream)
		{
			StringBuilder head = new StringBuilder();
			head.Append("HTTP/1.1 ").Append(Status).Append(' ').Append(Reason(Status)).Append("\r\n");
			head.Append("Content-Type: ").Append(ContentType).Append("\r\n");
			head.Append("Content-Length: ").Append(Body.Length).Append("\r\n");
			head.Append("Cache-Control: no-store\r\n");
			head.Append("Connection: close\r\n");
			foreach (KeyValuePair<string, string> header in Headers)
				head.Append(header.Key).Append(": ").Append(header.Value).Append("\r\n");
			head.Append("\r\n");
			byte[] headBytes = Encoding.ASCII.GetBytes(head.ToString());
			stream.Write(headBytes, 0, headBytes.Length);
			stream.Write(Body, 0, Body.Length);
			stream.Flush();
		}

		private static string Reason(int status)
		{
			switch (status)
			{
				case 200: return "OK";
				case 400: return "Bad Request";
				case 404: return "Not Found";
				case 405: return "Method Not Allowed";
				default: return "Error";
			}
		}
	}
}
