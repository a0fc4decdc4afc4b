// Stand-in for the game's download server: serves the files of a folder on loopback at the path the game
// names (/apk_files/APP_ID/<file>), so the download job can run on this machine.
using System;
using System.IO;
using System.Net;
using System.Net.Sockets;
using System.Threading.Tasks;

public sealed class DownloadServer : IDisposable
{
	readonly HttpListener listener = new HttpListener();
	readonly string folder;

	/// <summary>The base address to point the engine's WWW at, e.g. http://127.0.0.1:40123.</summary>
	public readonly string Address;

	public DownloadServer(string folder)
	{
		this.folder = folder;
		TcpListener probe = new TcpListener(IPAddress.Loopback, 0);
		probe.Start();
		int port = ((IPEndPoint)probe.LocalEndpoint).Port;
		probe.Stop();
		Address = "http://127.0.0.1:" + port;
		listener.Prefixes.Add(Address + "/");
		listener.Start();
		Task.Run(Serve);
	}

	async Task Serve()
	{
		while (listener.IsListening)
		{
			HttpListenerContext ctx;
			try
			{
				ctx = await listener.GetContextAsync();
			}
			catch (Exception)
			{
				return;
			}
			string name = Path.GetFileName(ctx.Request.Url.AbsolutePath);
			string path = Path.Combine(folder, name);
			if (ctx.Request.Url.AbsolutePath.StartsWith("/apk_files/APP_ID/") && File.Exists(path))
			{
				byte[] data = File.ReadAllBytes(path);
				ctx.Response.ContentLength64 = data.Length;
				ctx.Response.OutputStream.Write(data, 0, data.Length);
			}
			else
			{
				ctx.Response.StatusCode = 404;
			}
			ctx.Response.Close();
		}
	}

	public void Dispose()
	{
		listener.Close();
	}
}
