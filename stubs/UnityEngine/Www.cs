// Stand-in for Unity's WWW and WWWForm: a real HTTP request through HttpClient; hosts listed in WWW.LocalHosts are sent to 127.0.0.1 instead.
using System;
using System.Collections.Generic;
using System.Net.Http;
using System.Text;
using System.Threading;
using System.Threading.Tasks;

namespace UnityEngine
{
	/// <summary>Form fields; with binary data it is sent as multipart/form-data, else URL-encoded.</summary>
	public class WWWForm
	{
		private readonly List<KeyValuePair<string, string>> Fields = new List<KeyValuePair<string, string>>();
		private readonly List<(string Field, byte[] Data, string FileName, string Mime)> Files = new List<(string, byte[], string, string)>();

		public void AddField(string fieldName, string value)
		{
			Fields.Add(new KeyValuePair<string, string>(fieldName, value));
		}

		public void AddBinaryData(string fieldName, byte[] contents, string fileName, string mimeType)
		{
			Files.Add((fieldName, contents, fileName, mimeType));
		}

		internal HttpContent ToContent()
		{
			if (Files.Count == 0)
			{
				return new FormUrlEncodedContent(Fields);
			}
			MultipartFormDataContent content = new MultipartFormDataContent();
			foreach (KeyValuePair<string, string> f in Fields)
			{
				content.Add(new StringContent(f.Value, Encoding.UTF8), f.Key);
			}
			foreach ((string field, byte[] data, string fileName, string mime) in Files)
			{
				ByteArrayContent part = new ByteArrayContent(data);
				part.Headers.ContentType = new System.Net.Http.Headers.MediaTypeHeaderValue(string.IsNullOrEmpty(mime) ? "application/octet-stream" : mime);
				content.Add(part, field, fileName ?? "file.dat");
			}
			return content;
		}
	}

	/// <summary>Starts the request when made; a coroutine yielding it waits until it completes; Dispose cancels it.</summary>
	public class WWW : CustomYieldInstruction, IDisposable
	{
		private static readonly HttpClient Client = new HttpClient();

		/// <summary>Hosts (and their subdomains) never contacted: requests to them go to 127.0.0.1 over plain HTTP.</summary>
		public static readonly HashSet<string> LocalHosts = new HashSet<string>(StringComparer.OrdinalIgnoreCase) { "giphy.com" };

		/// <summary>Port the redirected requests go to (80 when 0); a test sets it to the port it serves on.</summary>
		public static int LocalPort;

		private readonly Task Request;
		private readonly CancellationTokenSource Cancel = new CancellationTokenSource();
		private byte[] Body;
		private string Error;
		private bool Sent;

		public WWW(string url) : this(url, (HttpContent)null)
		{
		}

		public WWW(string url, WWWForm form) : this(url, form.ToContent())
		{
		}

		private WWW(string url, HttpContent content)
		{
			this.url = url;
			Uri uri;
			if (!Uri.TryCreate(url, UriKind.Absolute, out uri))
			{
				Error = "Malformed URL: " + url;
				Request = Task.CompletedTask;
				return;
			}
			HttpRequestMessage msg = new HttpRequestMessage(content == null ? HttpMethod.Get : HttpMethod.Post, Redirect(uri));
			msg.Content = content;
			Request = Send(msg);
		}

		public string url { get; }
		public bool isDone { get { return Request.IsCompleted; } }
		public float progress { get { return isDone ? 1f : 0f; } }
		public float uploadProgress { get { return Sent || isDone ? 1f : 0f; } }

		/// <summary>Null on success; the HTTP status ("404 Not Found") or the failure's message otherwise.</summary>
		public string error { get { return isDone ? Error : null; } }
		public byte[] bytes { get { return isDone && Body != null ? Body : new byte[0]; } }
		public string text { get { return Encoding.UTF8.GetString(bytes); } }

		public override bool keepWaiting { get { return !isDone; } }

		private async Task Send(HttpRequestMessage msg)
		{
			try
			{
				using (HttpResponseMessage resp = await Client.SendAsync(msg, Cancel.Token).ConfigureAwait(false))
				{
					Sent = true;
					Body = await resp.Content.ReadAsByteArrayAsync(Cancel.Token).ConfigureAwait(false);
					if (!resp.IsSuccessStatusCode)
					{
						Error = (int)resp.StatusCode + " " + resp.ReasonPhrase;
					}
				}
			}
			catch (Exception e)
			{
				Error = e.InnerException != null ? e.InnerException.Message : e.Message;
			}
		}

		public void Dispose()
		{
			Cancel.Cancel();
		}

		private static Uri Redirect(Uri uri)
		{
			foreach (string host in LocalHosts)
			{
				if (uri.Host.Equals(host, StringComparison.OrdinalIgnoreCase) || uri.Host.EndsWith("." + host, StringComparison.OrdinalIgnoreCase))
				{
					UriBuilder b = new UriBuilder(uri) { Scheme = "http", Host = "127.0.0.1", Port = LocalPort > 0 ? LocalPort : 80 };
					return b.Uri;
				}
			}
			return uri;
		}
	}
}
