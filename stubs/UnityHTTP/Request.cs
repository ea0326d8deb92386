// Stand-in for UnityHTTP (HTTP.Request, Response, HTTPException): real non-blocking HTTP on HttpClient.
using System;
using System.Collections.Generic;
using System.IO;
using System.Net;
using System.Net.Http;
using System.Net.Security;
using System.Net.Sockets;
using System.Text;
using System.Threading;
using System.Threading.Tasks;

namespace HTTP
{
	public class HTTPException : Exception
	{
		public HTTPException(string message) : base(message) { }
	}

	// Header names are case-insensitive; Get joins repeated values with ", ".
	public class Headers
	{
		/// <summary>
		/// Ordinal ignore-case keys make "content-type" and "Content-Type" one entry, so Add
		/// appends to it and Set replaces all its values.
		/// </summary>
		readonly Dictionary<string, List<string>> m_values = new Dictionary<string, List<string>>(StringComparer.OrdinalIgnoreCase);

		public ICollection<string> Keys { get { return m_values.Keys; } }

		public void Add(string name, string value)
		{
			List<string> values;
			if (!m_values.TryGetValue(name, out values)) m_values[name] = values = new List<string>();
			values.Add(value);
		}

		public void Set(string name, string value)
		{
			m_values[name] = new List<string> { value };
		}

		public string Get(string name)
		{
			List<string> values;
			return m_values.TryGetValue(name, out values) ? string.Join(", ", values) : null;
		}
	}

	public class Response
	{
		public int status;
		public string message;
		public Headers headers = new Headers();
		public byte[] Bytes;
		public string Text { get { return Bytes != null ? Encoding.UTF8.GetString(Bytes) : null; } }
	}

	// Send() starts the request in the background; isDone turns true once response or exception is set.
	// Cookies of every response are kept in the shared container and sent with later requests.
	public class Request
	{
		public static CookieContainer cookies = new CookieContainer();
		static readonly HttpClient s_client = NewClient(null);

		public string method;
		public Uri uri;
		public byte[] bytes;
		public Headers headers = new Headers();
		public bool enableKeepAlive = true;
		public string proxy_addr;
		public int proxy_port;
		public Response response;
		public Exception exception;
		public volatile bool isDone;
		volatile float m_progress;
		CancellationTokenSource m_cancel;

		public Request(string method, string uri) : this(method, uri, null) { }

		public Request(string method, string uri, byte[] bytes)
		{
			this.method = method;
			this.uri = new Uri(uri);
			this.bytes = bytes;
		}

		public float Progress { get { return m_progress; } }

		public void Send()
		{
			isDone = false;
			response = null;
			exception = null;
			m_progress = 0f;
			m_cancel = new CancellationTokenSource();
			CancellationToken token = m_cancel.Token;
			Interlocked.Increment(ref UnityEngine.EngineLoop.PendingIO);
			Task.Run(() => Run(token));
		}

		public void Abort()
		{
			if (m_cancel != null) m_cancel.Cancel();
		}

		static HttpClient NewClient(IWebProxy proxy)
		{
			SocketsHttpHandler handler = new SocketsHttpHandler { UseCookies = false, Proxy = proxy, UseProxy = proxy != null };
			// the game-server stand-in on this machine answers https with a certificate of its own
			handler.SslOptions.RemoteCertificateValidationCallback = (sender, cert, chain, errors) => errors == SslPolicyErrors.None
				|| (IPAddress.TryParse(((SslStream)sender).TargetHostName, out IPAddress ip) && IPAddress.IsLoopback(ip));
			return new HttpClient(handler) { Timeout = Timeout.InfiniteTimeSpan };
		}

		async Task Run(CancellationToken token)
		{
			HttpClient client = string.IsNullOrEmpty(proxy_addr) ? s_client : NewClient(new WebProxy(proxy_addr, proxy_port));
			try
			{
				HttpRequestMessage message = new HttpRequestMessage(new HttpMethod(method), uri);
				if (bytes != null) message.Content = new ByteArrayContent(bytes);
				foreach (string name in headers.Keys)
				{
					if (!message.Headers.TryAddWithoutValidation(name, headers.Get(name)) && message.Content != null)
						message.Content.Headers.TryAddWithoutValidation(name, headers.Get(name));
				}
				string cookie = cookies.GetCookieHeader(uri);
				if (cookie.Length > 0) message.Headers.TryAddWithoutValidation("Cookie", cookie);
				if (!enableKeepAlive) message.Headers.ConnectionClose = true;
				using (HttpResponseMessage res = await client.SendAsync(message, HttpCompletionOption.ResponseHeadersRead, token))
				{
					Response r = new Response { status = (int)res.StatusCode, message = res.ReasonPhrase };
					foreach (var header in res.Headers) foreach (string value in header.Value) r.headers.Add(header.Key, value);
					foreach (var header in res.Content.Headers) foreach (string value in header.Value) r.headers.Add(header.Key, value);
					IEnumerable<string> setCookies;
					if (res.Headers.TryGetValues("Set-Cookie", out setCookies))
					{
						foreach (string value in setCookies)
						{
							try { cookies.SetCookies(uri, value); } catch (CookieException) { }
						}
					}
					long length = res.Content.Headers.ContentLength ?? 0;
					using (Stream stream = await res.Content.ReadAsStreamAsync(token))
					using (MemoryStream body = new MemoryStream())
					{
						byte[] buffer = new byte[16384];
						int read;
						while ((read = await stream.ReadAsync(buffer, 0, buffer.Length, token)) > 0)
						{
							body.Write(buffer, 0, read);
							m_progress = length > 0 ? Math.Min(1f, (float)body.Length / length) : 0.5f;
						}
						r.Bytes = body.ToArray();
					}
					response = r;
				}
			}
			catch (OperationCanceledException) { exception = new HTTPException("Request aborted"); }
			catch (HttpRequestException e) { exception = e.InnerException as SocketException ?? (Exception)e; }
			catch (Exception e) { exception = e; }
			finally
			{
				if (client != s_client) client.Dispose();
				m_progress = 1f;
				isDone = true;
				Interlocked.Decrement(ref UnityEngine.EngineLoop.PendingIO);
			}
		}
	}
}
