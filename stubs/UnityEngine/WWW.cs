// Stand-in for UnityEngine.WWW, WWWForm and AssetBundle: real file:// and http GET/POST on a background
// task, hosts rewritten by Settings.Hosts. An asset bundle is, in the stand-in, a zip of named assets.
using System;
using System.Collections.Generic;
using System.IO;
using System.IO.Compression;
using System.Linq;
using System.Net.Http;
using System.Threading.Tasks;

namespace UnityEngine
{
	public class WWWForm
	{
		internal readonly List<KeyValuePair<string, string>> fields = new List<KeyValuePair<string, string>>();
		public void AddField(string fieldName, string value) { fields.Add(new KeyValuePair<string, string>(fieldName, value)); }
		public void AddField(string fieldName, int i) { AddField(fieldName, i.ToString()); }
		public byte[] data { get { return System.Text.Encoding.UTF8.GetBytes(string.Join("&", fields.Select(f => Uri.EscapeDataString(f.Key) + "=" + Uri.EscapeDataString(f.Value)))); } }
		public Dictionary<string, string> headers { get { return new Dictionary<string, string> { { "Content-Type", "application/x-www-form-urlencoded" } }; } }
	}

	public class WWW : CustomYieldInstruction, IDisposable
	{
		static readonly HttpClient s_Http = new HttpClient(new HttpClientHandler { UseCookies = false, AllowAutoRedirect = true }) { Timeout = TimeSpan.FromSeconds(30) };
		readonly string m_Url;
		readonly Task m_Task;
		byte[] m_Bytes = new byte[0];
		string m_Error;
		Dictionary<string, string> m_Headers = new Dictionary<string, string>();
		Texture2D m_Texture;
		AssetBundle m_Bundle;
		volatile bool m_Done;

		public WWW(string url) : this(url, (byte[])null, null) { }
		public WWW(string url, WWWForm form) : this(url, form.data, form.headers) { }
		public WWW(string url, byte[] postData) : this(url, postData, null) { }
		public WWW(string url, byte[] postData, Dictionary<string, string> headers)
		{
			m_Url = url;
			m_Task = Task.Run(() => Fetch(postData, headers));
		}

		void Fetch(byte[] postData, Dictionary<string, string> headers)
		{
			try
			{
				Uri u = new Uri(m_Url);
				if (u.IsFile)
				{
					// "file:///" + an absolute Unix path ("file:////tmp/x") is that path, not a network share.
					bool unixPath = u.IsUnc && Path.DirectorySeparatorChar == '/';
					m_Bytes = File.ReadAllBytes(unixPath ? "/" + Uri.UnescapeDataString(m_Url.Substring(5).TrimStart('/')) : u.LocalPath);
					return;
				}
				var req = new HttpRequestMessage(postData == null ? HttpMethod.Get : HttpMethod.Post, Settings.MapUrl(m_Url));
				if (postData != null)
				{
					req.Content = new ByteArrayContent(postData);
					req.Content.Headers.TryAddWithoutValidation("Content-Type", "application/x-www-form-urlencoded");
				}
				if (headers != null)
					foreach (var h in headers)
						if (!req.Headers.TryAddWithoutValidation(h.Key, h.Value) && req.Content != null)
						{ req.Content.Headers.Remove(h.Key); req.Content.Headers.TryAddWithoutValidation(h.Key, h.Value); }
				using (HttpResponseMessage resp = s_Http.SendAsync(req).Result)
				{
					var hs = new Dictionary<string, string>();
					hs["STATUS"] = "HTTP/1.1 " + (int)resp.StatusCode + " " + resp.ReasonPhrase;
					foreach (var h in resp.Headers.Concat(resp.Content.Headers)) hs[h.Key.ToUpperInvariant()] = string.Join(", ", h.Value);
					m_Headers = hs;
					m_Bytes = resp.Content.ReadAsByteArrayAsync().Result;
					if (!resp.IsSuccessStatusCode) m_Error = (int)resp.StatusCode + " " + resp.ReasonPhrase;
				}
			}
			catch (Exception e)
			{
				Exception inner = e is AggregateException && e.InnerException != null ? e.InnerException : e;
				m_Error = inner.Message;
			}
			finally { m_Done = true; }
		}

		public override bool keepWaiting { get { return !m_Done; } }
		public bool isDone { get { return m_Done; } }
		/// <summary>
		/// Progress jumps straight from 0 to 1 in this stub, while Unity reports fractional
		/// download progress as data arrives.
		/// </summary>
		public float progress { get { return m_Done ? 1f : 0f; } }
		public string url { get { return m_Url; } }
		public string error { get { return m_Done ? m_Error : null; } }
		public byte[] bytes { get { return m_Done ? m_Bytes : new byte[0]; } }
		public string text { get { return m_Done ? System.Text.Encoding.UTF8.GetString(m_Bytes).TrimStart('\uFEFF') : ""; } }
		public Dictionary<string, string> responseHeaders { get { return m_Done ? m_Headers : new Dictionary<string, string>(); } }
		public Texture2D texture
		{
			get
			{
				if (!m_Done) return new Texture2D(8, 8);
				if (m_Texture == null)
				{
					m_Texture = new Texture2D(8, 8);
					m_Texture.LoadImage(m_Bytes);
				}
				return m_Texture;
			}
		}
		public AssetBundle assetBundle
		{
			get
			{
				if (m_Bundle == null && m_Done && m_Error == null) m_Bundle = AssetBundle.CreateFromMemoryImmediate(m_Bytes);
				return m_Bundle;
			}
		}
		public void Dispose() { }
		public static string EscapeURL(string s) { return Uri.EscapeDataString(s); }
		public static string UnEscapeURL(string s) { return Uri.UnescapeDataString(s); }
	}

	/// A bundle of named assets; in the stand-in a zip whose entries are the assets (.bytes/.txt/.json as
	/// TextAsset, .png as Texture2D), named without their extension.
	public class AssetBundle : Object
	{
		readonly Dictionary<string, byte[]> m_Entries = new Dictionary<string, byte[]>();
		public static AssetBundle CreateFromMemoryImmediate(byte[] binary)
		{
			try
			{
				var b = new AssetBundle();
				using (var zip = new ZipArchive(new MemoryStream(binary), ZipArchiveMode.Read))
					foreach (ZipArchiveEntry e in zip.Entries)
						using (var s = e.Open()) { var ms = new MemoryStream(); s.CopyTo(ms); b.m_Entries[e.FullName] = ms.ToArray(); }
				return b;
			}
			catch (InvalidDataException) { Debug.LogError("The asset bundle can't be loaded because it is not a valid asset bundle."); return null; }
		}
		public Object Load(string name) { return Load(name, typeof(Object)); }
		public Object Load(string name, Type type)
		{
			foreach (var e in m_Entries)
			{
				if (Path.GetFileNameWithoutExtension(e.Key) != name) continue;
				Object o = Path.GetExtension(e.Key).ToLowerInvariant() == ".png" ? LoadTexture(e.Value) : new TextAsset(e.Value, name);
				o.name = name;
				if (type.IsInstanceOfType(o)) return o;
			}
			return null;
		}
		static Object LoadTexture(byte[] data) { var t = new Texture2D(1, 1); t.LoadImage(data); return t; }
		public bool Contains(string name) { return m_Entries.Keys.Any(k => Path.GetFileNameWithoutExtension(k) == name); }
		/// <summary>
		/// The argument is ignored: entries are cleared either way and objects already returned by
		/// Load stay alive, whereas Unity's Unload(true) also destroys them.
		/// </summary>
		public void Unload(bool unloadAllLoadedObjects) { m_Entries.Clear(); }
	}
}
