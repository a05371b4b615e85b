using System;
using System.IO;
using System.Net;
using System.Net.Sockets;
using System.Runtime.CompilerServices;
using System.Threading;
using UnityEngine;
using UnityEngine.UI;

// Reads the open scene as a test sees it.
static class Scene
{
	public static Text Label(string path) => GameObject.Find(path).GetComponent<Text>();
}

// Starts the game server stand-in once, on a free loopback port that GAME_SERVER points at, and plays
// the steps that many tests begin with.
static class Server
{
	static int players;

	// Points Room at python3 and the project's thirdteen/ folder, unless the settings are given.
	[ModuleInitializer]
	internal static void Settings()
	{
		string folder = AppContext.BaseDirectory;
		while (!Directory.Exists(Path.Combine(folder, "thirdteen")))
			folder = Path.GetDirectoryName(folder);
		Environment.SetEnvironmentVariable("PYTHON", Environment.GetEnvironmentVariable("PYTHON") ?? "python3");
		Environment.SetEnvironmentVariable("THIRDTEEN_DIR", Environment.GetEnvironmentVariable("THIRDTEEN_DIR") ?? Path.Combine(folder, "thirdteen") + "/");
	}

	static Server()
	{
		int port = FreePort();
		new GameServer(port).Start();
		Environment.SetEnvironmentVariable("GAME_SERVER", "http://127.0.0.1:" + port);
	}

	// A loopback port that nothing listens on.
	public static int FreePort()
	{
		TcpListener free = new TcpListener(IPAddress.Loopback, 0);
		free.Start();
		int port = ((IPEndPoint)free.LocalEndpoint).Port;
		free.Stop();
		return port;
	}

	public static string NewName()
	{
		return "player" + Interlocked.Increment(ref players);
	}

	// Fills the register panel and clicks its button, from the title scene.
	public static Player Register(string name, string password = "pw")
	{
		Player player = new Player();
		player.Run("click Enrol");
		player.Run("type Canvas/EnrolGB/name image/InputField = " + name);
		player.Run("type Canvas/EnrolGB/password image/InputField = " + password);
		player.Run("click EnrolButtonDown");
		return player;
	}

	public static Player LogIn(string name, string password, TextWriter output = null)
	{
		Player player = new Player(output);
		player.Run("type Canvas/EnterBG/account image/InputField = " + name);
		player.Run("type Canvas/EnterBG/password image/InputField = " + password);
		player.Run("click EnterGame");
		return player;
	}

	// Registers a new player and logs in: the player is left in the lobby.
	public static Player NewPlayer(TextWriter output = null)
	{
		string name = NewName();
		Register(name);
		return LogIn(name, "pw", output);
	}
}
