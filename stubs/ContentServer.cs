// Stand-in for the content server: serves the files of a folder over HTTP on 127.0.0.1, at a port
// that is a setting. In JSON files, "{host}" stands for this server's address, so the panoramas'
// base URLs point at whatever port it was given.
using System;
using System.IO;
using System.Net;
using System.Text;
using System.Threading;

public class ContentServer
{
	readonly string folder;
	public readonly int port;
	HttpListener listener;

	public ContentServer(string folder, int port)
	{
		this.folder = Path.GetFullPath(folder);
		this.port = port;
	}

	public string BaseURL { get { return "http://127.0.0.1:" + port; } }

	public void Start()
	{
		listener = new HttpListener();
		listener.Prefixes.Add(BaseURL + "/");
		listener.Start();
		HttpListener current = listener;
		new Thread(() => Serve(current)) { IsBackground = true }.Start();
	}

	public void Stop()
	{
		if (listener != null) listener.Close();
		listener = null;
	}

	void Serve(HttpListener current)
	{
		while (current.IsListening)
		{
			HttpListenerContext context;
			try { context = current.GetContext(); }
			catch (Exception) { return; }
			string path = Path.GetFullPath(Path.Combine(folder, Uri.UnescapeDataString(context.Request.Url.AbsolutePath).TrimStart('/')));
			HttpListenerResponse response = context.Response;
			if (Directory.Exists(path))
			{
				response.Close();
				continue;
			}
			if (!path.StartsWith(folder + Path.DirectorySeparatorChar) || !File.Exists(path))
			{
				response.StatusCode = 404;
				response.Close();
				continue;
			}
			byte[] body = File.ReadAllBytes(path);
			if (path.EndsWith(".json"))
				body = Encoding.UTF8.GetBytes(Encoding.UTF8.GetString(body).Replace("{host}", "127.0.0.1:" + port));
			response.Close(body, false);
		}
	}
}
