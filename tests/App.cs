using System;
using System.IO;
using System.Linq;
using System.Net;
using System.Net.Sockets;
using UnityEngine;
using Xunit;

[assembly: CollectionBehavior(DisableTestParallelization = true)]

/// <summary>
/// The program as the example starts it, over a copy of the sample content in a temporary folder
/// that a test may change first, served on a free port.
/// </summary>
public sealed class App : IDisposable
{
	public readonly string Content;
	public readonly string Data;
	public readonly Host Host;
	public readonly StringWriter Log = new StringWriter();
	readonly TextWriter console = Console.Out;
	readonly bool ownsData;
	readonly int port;

	public App(Action<string> prepare = null, string data = null)
	{
		Content = Temp();
		foreach (string file in Directory.GetFiles(Path.Combine(AppContext.BaseDirectory, "repository"), "*", SearchOption.AllDirectories))
		{
			string copy = Path.Combine(Content, Path.GetRelativePath(Path.Combine(AppContext.BaseDirectory, "repository"), file));
			Directory.CreateDirectory(Path.GetDirectoryName(copy));
			File.Copy(file, copy);
		}
		if (prepare != null) prepare(Content);
		ownsData = data == null;
		Data = data ?? Temp();
		TcpListener probe = new TcpListener(IPAddress.Loopback, 0);
		probe.Start();
		port = ((IPEndPoint)probe.LocalEndpoint).Port;
		probe.Stop();
		Console.SetOut(Log);
		Host = new Host(Content, Data, port);
	}

	public static string Temp()
	{
		string path = Path.Combine(Path.GetTempPath(), "panorama-tests-" + Guid.NewGuid().ToString("N"));
		Directory.CreateDirectory(path);
		return path;
	}

	public string Run(params string[] lines)
	{
		return string.Concat(lines.Select(Host.Run));
	}

	// Starts the program again through Program.Main, with these lines on its standard input; returns what it prints.
	public string Main(params string[] lines)
	{
		Host.server.Stop();
		int start = Log.GetStringBuilder().Length;
		TextReader input = Console.In;
		Console.SetIn(new StringReader(string.Join("\n", lines)));
		try { Program.Main(new[] { Content, port.ToString(), Data }); }
		finally { Console.SetIn(input); }
		return Log.ToString().Substring(start);
	}

	public int Count(string logLine)
	{
		return Log.ToString().Split('\n').Count(l => l.TrimEnd() == logLine);
	}

	public static T Get<T>(string name)
	{
		return GameObject.Find(name).GetComponent<T>();
	}

	public static SceneManager.SceneStatus Status { get { return Get<SceneManager>("[SceneManager]").currentStatus; } }

	public static Renderer Sphere(int part) { return Get<Renderer>("Sphere" + part); }

	// Writes a hotel list of counts[i] hotels in country i, all opening panorama p1.
	public static void Hotels(string content, params int[] counts)
	{
		var hotels = counts.SelectMany((count, c) => Enumerable.Range(1, count).Select(i => new
		{
			name = "H" + c + "_" + i, country = "C" + c, linkedURL = "/panos/p1.json", thumbnail = "thumbnails/hotel01.png",
			description = new { FR = "fr", EN = "en" }
		}));
		File.WriteAllText(Path.Combine(content, "hotels.json"), Newtonsoft.Json.JsonConvert.SerializeObject(hotels));
	}

	public void Dispose()
	{
		Host.server.Stop();
		Console.SetOut(console);
		Directory.Delete(Content, true);
		if (ownsData) Directory.Delete(Data, true);
	}
}
