// Stand-in for the Unity engine, written for this project's scripts: WWW downloads as real HTTP GETs.
//
// Host-facing API:
//   WWW.BaseOverride  when set (default: the environment variable UNITY_WWW_BASE, e.g. http://127.0.0.1:8765),
//                     the scheme, host and port of every http(s) URL are replaced by it; path and query stay.
// file:// URLs read the local file. The request starts in the constructor on a background task; error is null
// on success, else the failure message or "<status code> <reason>" for a non-2xx answer.
using System;
using System.IO;
using System.Net.Http;
using System.Threading;
using System.Threading.Tasks;

namespace UnityEngine
{
	public sealed class WWW : IDisposable
	{
		static readonly HttpClient http = new HttpClient();

		public static string BaseOverride { get; set; } = Environment.GetEnvironmentVariable("UNITY_WWW_BASE");

		readonly CancellationTokenSource cancel = new CancellationTokenSource();
		volatile bool done;
		long received, total = -1;
		byte[] data;
		string err;

		public WWW(string url)
		{
			this.url = url;
			Task.Run(() => Fetch(url));
		}

		public string url { get; private set; }
		public bool isDone { get { return done; } }
		/// <summary>Bytes so far over the announced size (0 while unknown), 1 when done.</summary>
		public float progress
		{
			get
			{
				if (done) return 1f;
				long t = Interlocked.Read(ref total);
				return t > 0 ? (float)Interlocked.Read(ref received) / t : 0f;
			}
		}
		public byte[] bytes { get { return done && data != null ? data : new byte[0]; } }
		public string error { get { return done ? err : null; } }

		public void Dispose() { cancel.Cancel(); }

		static Uri Target(string url)
		{
			Uri u = new Uri(url);
			if (!string.IsNullOrEmpty(BaseOverride) && (u.Scheme == "http" || u.Scheme == "https"))
				u = new Uri(BaseOverride.TrimEnd('/') + u.PathAndQuery);
			return u;
		}

		async Task Fetch(string url)
		{
			try
			{
				Uri u = Target(url);
				if (u.IsFile)
				{
					data = await File.ReadAllBytesAsync(u.LocalPath, cancel.Token);
					return;
				}
				using (HttpResponseMessage resp = await http.GetAsync(u, HttpCompletionOption.ResponseHeadersRead, cancel.Token))
				{
					if (!resp.IsSuccessStatusCode)
					{
						err = (int)resp.StatusCode + " " + resp.ReasonPhrase;
						return;
					}
					Interlocked.Exchange(ref total, resp.Content.Headers.ContentLength ?? -1);
					MemoryStream ms = new MemoryStream();
					using (Stream s = await resp.Content.ReadAsStreamAsync(cancel.Token))
					{
						byte[] buf = new byte[81920];
						int n;
						while ((n = await s.ReadAsync(buf, 0, buf.Length, cancel.Token)) > 0)
						{
							ms.Write(buf, 0, n);
							Interlocked.Add(ref received, n);
						}
					}
					data = ms.ToArray();
				}
			}
			catch (Exception e)
			{
				err = e.Message;
			}
			finally
			{
				done = true;
			}
		}
	}
}
