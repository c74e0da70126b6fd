// Starts the program as the device would: the content server over a repository folder, the scene,
// then one typed line at a time until the input ends or the app quits.
// Arguments: [repository folder] [port] [data folder].
using System;
using System.IO;
using UnityEngine;

public static class Program
{
	public static void Main(string[] args)
	{
		string repository = args.Length > 0 ? args[0] : Path.Combine("stubs", "repository");
		int port = args.Length > 1 ? int.Parse(args[1]) : 8080;
		string dataFolder = args.Length > 2 ? args[2] : Path.Combine(Environment.GetFolderPath(Environment.SpecialFolder.LocalApplicationData), "HotelPanoramas");
		Host host = new Host(repository, dataFolder, port);
		string line;
		while (!PlayerLoop.hasQuit && (line = Console.ReadLine()) != null)
		{
			Console.Write(host.Run(line));
		}
		host.server.Stop();
	}
}
