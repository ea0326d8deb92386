// Stands in for the Unity engine: WWW (real HTTP and file:// reads) and WWWForm (real form encoding).
using System;
using System.Collections;
using System.Collections.Generic;
using System.IO;
using System.Net.Http;
using System.Text;
using System.Threading;
using System.Threading.Tasks;

namespace UnityEngine
{
	internal static class Net
	{
		internal static readonly HttpClient Client = new HttpClient(new HttpClientHandler { UseCookies = false, AllowAutoRedirect = true }) { Timeout = TimeSpan.FromSeconds(60) };
		internal static string DecodeText(byte[] b)
		{
			if (b == null) return "";
			int skip = b.Length >= 3 && b[0] == 0xEF && b[1] == 0xBB && b[2] == 0xBF ? 3 : 0;
			return Encoding.UTF8.GetString(b, skip, b.Length - skip);
		}
	}

	public sealed class WWW : IDisposable
	{
		volatile bool m_done;
		byte[] m_bytes = new byte[0];
		string m_error;
		Dictionary<string, string> m_responseHeaders = new Dictionary<string, string>();
		readonly CancellationTokenSource m_cancel = new CancellationTokenSource();
		AssetBundle m_bundle;

		public WWW(string url) : this(url, null, null) { }
		public WWW(string url, WWWForm form) : this(url, form.data, form.headers) { }
		public WWW(string url, byte[] postData) : this(url, postData, null) { }
		public WWW(string url, byte[] postData, Dictionary<string, string> headers)
		{
			this.url = url;
			if (url != null && url.StartsWith("file://", StringComparison.OrdinalIgnoreCase))
			{
				try { m_bytes = File.ReadAllBytes(new Uri(url).LocalPath); }
				catch (Exception e) { m_error = "Couldn't open file " + url + ": " + e.Message; }
				m_done = true;
				return;
			}
			Interlocked.Increment(ref EngineLoop.PendingIO);
			Task.Run(() => Fetch(url, postData, headers));
		}

		async Task Fetch(string url, byte[] postData, Dictionary<string, string> headers)
		{
			try
			{
				var req = new HttpRequestMessage(postData != null ? HttpMethod.Post : HttpMethod.Get, url);
				string contentType = "application/x-www-form-urlencoded";
				if (postData != null) req.Content = new ByteArrayContent(postData);
				if (headers != null)
					foreach (var kv in headers)
					{
						if (string.Equals(kv.Key, "Content-Type", StringComparison.OrdinalIgnoreCase)) contentType = kv.Value;
						else if (!req.Headers.TryAddWithoutValidation(kv.Key, kv.Value)) req.Content?.Headers.TryAddWithoutValidation(kv.Key, kv.Value);
					}
				if (req.Content != null) req.Content.Headers.TryAddWithoutValidation("Content-Type", contentType);
				using (var res = await Net.Client.SendAsync(req, m_cancel.Token))
				{
					var h = new Dictionary<string, string>(StringComparer.OrdinalIgnoreCase);
					h["STATUS"] = "HTTP/" + res.Version + " " + (int)res.StatusCode + " " + res.ReasonPhrase;
					foreach (var kv in res.Headers) h[kv.Key.ToUpperInvariant()] = string.Join(", ", kv.Value);
					foreach (var kv in res.Content.Headers) h[kv.Key.ToUpperInvariant()] = string.Join(", ", kv.Value);
					m_bytes = await res.Content.ReadAsByteArrayAsync();
					m_responseHeaders = h;
					if (!res.IsSuccessStatusCode) m_error = (int)res.StatusCode + " " + res.ReasonPhrase;
				}
			}
			catch (Exception e) { m_error = e is TaskCanceledException ? "Request timeout" : e.Message; }
			finally { m_done = true; Interlocked.Decrement(ref EngineLoop.PendingIO); }
		}

		public string url { get; private set; }
		public bool isDone { get { return m_done; } }
		/// <summary>
		/// Progress jumps from 0 to 1 when the request finishes, unlike Unity, which reports the
		/// fraction downloaded while the request runs.
		/// </summary>
		public float progress { get { return m_done ? 1f : 0f; } }
		/// <summary>
		/// Reads 0 until the request is done, whereas Unity counts the bytes as they arrive.
		/// </summary>
		public int bytesDownloaded { get { return m_done ? m_bytes.Length : 0; } }
		public string error { get { return m_done ? m_error : null; } }
		public byte[] bytes { get { return m_done ? m_bytes : new byte[0]; } }
		public string text { get { return m_done ? Net.DecodeText(m_bytes) : ""; } }
		public Dictionary<string, string> responseHeaders { get { return m_done ? m_responseHeaders : new Dictionary<string, string>(); } }
		public ThreadPriority threadPriority { get; set; } = ThreadPriority.Normal;
		/// <summary>
		/// Each read gives a new blank 2x2 texture named after the URL and never decodes the
		/// downloaded bytes, unlike Unity, which builds the texture from the downloaded image data.
		/// </summary>
		public Texture2D texture { get { return new Texture2D(2, 2) { name = url }; } }
		public Texture2D textureNonReadable { get { return texture; } }
		public AssetBundle assetBundle { get { return m_bundle ??= m_done && m_error == null ? AssetBundle.CreateFromMemoryImmediate(m_bytes) : null; } }
		public void Dispose() { if (!m_done) m_cancel.Cancel(); }

		public static string EscapeURL(string s) { return s == null ? null : Uri.EscapeDataString(s).Replace("%20", "+"); }
	}

	public sealed class WWWForm
	{
		readonly List<(string name, byte[] data, string file, string mime)> m_fields = new List<(string, byte[], string, string)>();
		bool m_multipart;
		readonly string m_boundary = "----UnityFormBoundary" + Guid.NewGuid().ToString("N").Substring(0, 16);

		public void AddField(string fieldName, string value) { m_fields.Add((fieldName, Encoding.UTF8.GetBytes(value ?? ""), null, null)); }
		public void AddField(string fieldName, int i) { AddField(fieldName, i.ToString()); }
		public void AddBinaryData(string fieldName, byte[] contents) { AddBinaryData(fieldName, contents, null, null); }
		public void AddBinaryData(string fieldName, byte[] contents, string fileName) { AddBinaryData(fieldName, contents, fileName, null); }
		public void AddBinaryData(string fieldName, byte[] contents, string fileName, string mimeType)
		{
			m_multipart = true;
			m_fields.Add((fieldName, contents ?? new byte[0], fileName ?? fieldName + ".dat", mimeType ?? "application/octet-stream"));
		}

		public Dictionary<string, string> headers
		{
			get { return new Dictionary<string, string> { { "Content-Type", m_multipart ? "multipart/form-data; boundary=\"" + m_boundary + "\"" : "application/x-www-form-urlencoded" } }; }
		}

		public byte[] data
		{
			get
			{
				var ms = new MemoryStream();
				void W(string s) { var b = Encoding.UTF8.GetBytes(s); ms.Write(b, 0, b.Length); }
				if (!m_multipart)
				{
					for (int i = 0; i < m_fields.Count; i++)
						W((i > 0 ? "&" : "") + WWW.EscapeURL(m_fields[i].name) + "=" + WWW.EscapeURL(Encoding.UTF8.GetString(m_fields[i].data)));
					return ms.ToArray();
				}
				foreach (var f in m_fields)
				{
					W("--" + m_boundary + "\r\nContent-Disposition: form-data; name=\"" + f.name + "\"");
					W(f.file != null ? "; filename=\"" + f.file + "\"\r\nContent-Type: " + f.mime + "\r\n\r\n" : "\r\nContent-Type: text/plain; charset=\"utf-8\"\r\n\r\n");
					ms.Write(f.data, 0, f.data.Length);
					W("\r\n");
				}
				W("--" + m_boundary + "--\r\n");
				return ms.ToArray();
			}
		}
	}
}
