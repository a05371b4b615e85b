// Stand-in for the game's server, not the server itself: in memory, on 127.0.0.1, answering the
// requests the game's scripts make with JSON bodies and a numeric "status". It deals and checks the
// cards but does not score hands: every score is 0.
//   dotnet run --project stubs/GameServer -- PORT
using System;
using System.Collections.Generic;
using System.Collections.Specialized;
using System.IO;
using System.Linq;
using System.Net;
using System.Text;
using System.Threading;
using LitJson;

public class GameServer
{
	class Player
	{
		public int id;
		public string name, password, student_number;
	}

	class Match
	{
		public int id;
		public Player player;
		// Four seats of 13 cards: the player's, then three stand-in seats.
		public string[][] seats;
		// The player's submitted rows; null while the match is open.
		public string[] rows;
	}

	static readonly string[] ranks = { "A", "2", "3", "4", "5", "6", "7", "8", "9", "10", "J", "Q", "K" };
	readonly List<Player> players = new List<Player>();
	readonly Dictionary<string, Player> tokens = new Dictionary<string, Player>();
	readonly List<Match> matches = new List<Match>();
	readonly Random random = new Random();
	readonly HttpListener listener = new HttpListener();

	public GameServer(int port)
	{
		listener.Prefixes.Add("http://127.0.0.1:" + port + "/");
		listener.Start();
	}

	public static void Main(string[] args)
	{
		GameServer server = new GameServer(int.Parse(args[0]));
		Console.WriteLine("game server stand-in on http://127.0.0.1:" + args[0]);
		server.Serve();
	}

	// Serves on a background thread, for a test process.
	public void Start()
	{
		new Thread(Serve) { IsBackground = true }.Start();
	}

	void Serve()
	{
		while (true)
		{
			HttpListenerContext context = listener.GetContext();
			string body = new StreamReader(context.Request.InputStream).ReadToEnd();
			object answer;
			lock (this)
				answer = Answer(context.Request.HttpMethod + " " + context.Request.Url.AbsolutePath,
					context.Request.Headers["X-Auth-Token"], body == "" ? null : JsonMapper.ToObject(body), context.Request.QueryString);
			byte[] bytes = Encoding.UTF8.GetBytes(JsonMapper.ToJson(answer));
			context.Response.ContentType = "application/json; charset=utf-8";
			context.Response.OutputStream.Write(bytes, 0, bytes.Length);
			context.Response.Close();
		}
	}

	static object Status(int status)
	{
		return new { status };
	}

	object Answer(string request, string token, JsonData body, NameValueCollection query)
	{
		if (request == "GET /rank")
			return players.Select(p => new { player_id = p.id, p.name, score = 0 }).ToArray();
		if (request == "POST /register" || request == "POST /auth/register2")
		{
			string name = (string)body["username"];
			string student = body.ContainsKey("student_number") ? (string)body["student_number"] : null;
			if (players.Any(p => p.name == name)) return Status(1001);
			if (student != null && players.Any(p => p.student_number == student)) return Status(1002);
			players.Add(new Player { id = players.Count + 1, name = name, password = (string)body["password"], student_number = student });
			return Status(0);
		}
		if (request == "POST /auth/login")
		{
			Player found = players.Find(p => p.name == (string)body["username"] && p.password == (string)body["password"]);
			if (found == null) return Status(1005);
			string newToken = Guid.NewGuid().ToString("N");
			tokens[newToken] = found;
			return new { status = 0, data = new { token = newToken, user_id = found.id } };
		}
		if (token == null || !tokens.TryGetValue(token, out Player player)) return Status(1004);
		if (request == "POST /auth/logout")
		{
			tokens.Remove(token);
			return Status(0);
		}
		if (request == "POST /game/open")
		{
			string[] deck = Enumerable.Range(0, 52).Select(i => "&#$*"[i / 13] + ranks[i % 13]).OrderBy(card => random.Next()).ToArray();
			Match match = new Match { id = matches.Count + 1, player = player, seats = new string[4][] };
			for (int seat = 0; seat < 4; seat++)
				match.seats[seat] = deck.Skip(13 * seat).Take(13).ToArray();
			matches.Add(match);
			return new { status = 0, data = new { match.id, card = string.Join(" ", match.seats[0]) } };
		}
		if (request == "POST /game/submit")
		{
			JsonData rows = body["card"];
			if (!rows.IsArray || rows.Count != 3 || Enumerable.Range(0, 3).Any(row => ((string)rows[row]).Split(' ').Length != (row == 0 ? 3 : 5)))
				return Status(2005);
			Match match = matches.Find(m => m.id == (int)body["id"] && m.player == player && m.rows == null);
			if (match == null) return Status(2004);
			string[] submitted = { (string)rows[0], (string)rows[1], (string)rows[2] };
			if (!string.Join(" ", submitted).Split(' ').OrderBy(card => card).SequenceEqual(match.seats[0].OrderBy(card => card)))
				return Status(2002);
			match.rows = submitted;
			return Status(0);
		}
		if (request == "GET /history")
		{
			int id = int.Parse(query["player_id"]), limit = int.Parse(query["limit"]), page = int.Parse(query["page"]);
			var finished = matches.Where(m => m.player.id == id && m.rows != null).Skip(page * limit).Take(limit);
			return new { status = 0, data = finished.Select(m => new { m.id, score = 0 }).ToArray() };
		}
		if (request.StartsWith("GET /history/"))
		{
			Match match = matches.Find(m => m.rows != null && request == "GET /history/" + m.id);
			if (match == null) return Status(3001);
			var detail = Enumerable.Range(0, 4).Select(seat => seat == 0
				? new { player_id = match.player.id, match.player.name, score = 0, card = match.rows }
				: new { player_id = 0, name = "seat " + (seat + 1), score = 0, card = new[] { string.Join(" ", match.seats[seat].Take(3)),
					string.Join(" ", match.seats[seat].Skip(3).Take(5)), string.Join(" ", match.seats[seat].Skip(8)) } });
			return new { status = 0, data = new { match.id, detail = detail.ToArray() } };
		}
		return Status(404);
	}
}
