// STAND-IN: a plain local stand-in of the game's REST server and of the Melrivia account server,
// not the real servers. An HttpListener on 127.0.0.1 that answers the game's calls as
// {"code":..., "message":...}, records every request for tests, lets a test set a reply or seed
// what GET answers, stores what POST sends (with the sender's player_id) and answers a GET with the
// stored records that match its query, and signs users in with tokens it issues. Where the game
// stores the answer as its player or user, a POST answers the sender's own: the player with each sent
// <name>_to_add added to its <name> and item_to_add to its items, the user with the sent fields
// merged in (for /user/key_value_data, the sent data under key_value_data_field of its key_value_data).
// A gift claim answers the gift and the player with the claimed points taken off, and is kept for the
// player's /player/gifts, which, like /my_sellable_items, answers that player's records only;
// a placed item (/my_sellable_items) comes with its sellable item, and /my_sellable_item/delete removes it.
// It charges no payment: a top-up card or a direct phone-bill charge is answered "not charged". It
// computes no other game rule.
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Net;
using System.Net.Sockets;
using System.Text;
using System.Threading;
using Newtonsoft.Json;
using Newtonsoft.Json.Linq;

namespace GameServerStandIn
{
	/// <summary>One request as the server received it.</summary>
	public class Request
	{
		public string Method;
		public string Path;
		public Dictionary<string, string> Query = new Dictionary<string, string>();
		/// <summary>Form fields (url-encoded or multipart) or the top-level fields of a JSON body.</summary>
		public Dictionary<string, string> Fields = new Dictionary<string, string>();
		public Dictionary<string, string> Headers = new Dictionary<string, string>(StringComparer.OrdinalIgnoreCase);
	}

	public class GameServer
	{
		class Reply { public string Body; public int Status; }

		// Fields that every game request carries (PR_Resource.AddAppDetails, all but platform); not
		// kept in stored records.
		static readonly string[] appFields = { "app_id", "app_key", "secret_code", "access_token", "random_seed", "application_code", "bundle_code" };
		// POSTs whose answer the game stores as its player (PR_PlayerBase, PR_Player, PR_IngameGift,
		// PR_GameSession, PR_Referral, PR_Avater, PR_Clan, PR_Resource.callBackUpdatePlayerInfo).
		static readonly HashSet<string> playerPaths = new HashSet<string> {
			"/v2/player/credits", "/v2/player/gems", "/v2/player/keys", "/v2/player/money_points", "/v2/player/tickets",
			"/v2/player/temporary_credits", "/v2/player/temporary_gems", "/v2/player/transfer_credits", "/v2/player/transfer_gems",
			"/v2/player/subscriptions", "/player/temporary_credits/exchange_from_credits", "/player/temporary_gems/exchange_from_gems",
			"/player/exchange_from_temporary_credits", "/v2.1/player/custom_data", "/v2.1/player/custom_data/increase",
			"/v2.1/player/custom_data/string/increase", "/v2.1/player/custom_data/string/remove", "/v2.1/player/key_value_data",
			"/v2.1/player/key_value_data/increase", "/player/purchases", "/player/restore_purchases", "/player/referral_code",
			"/player/referrals", "/player/referral/transactions", "/player/dealer_tickets", "/player/items", "/player/points",
			"/player/exchange_credits_to_gems", "/player/exchange_gems_to_credits", "/player/bank/password", "/player/ban",
			"/player/credits/store_in_bank", "/player/credits/withdrawl_from_bank", "/player/gems/store_in_bank",
			"/player/gems/withdrawl_from_bank", "/player/send_gift", "/player/claim_gift", "/game_sessions/cancel",
			"/referral/referral_code", "/referral/claim", "/referral/claim_all", "/avater/buy", "/avater/player", "/player/clans",
			"/player/clan/destroy", "/player/clan/leave", "/player/clan/donate", "/player/clan/distribute", "/auctions", "/auction/bid",
			"/daily_quest/claim", "/sticker_group/buy", "/sellable_item/buy", "/sellable_item/gift", "/reward/claim",
			"/reward/ph_bill/claim", "/claimable_item/claim"
		};
		// Gift claims (PR_Gift), answered with the gift and the sender's player.
		static readonly HashSet<string> giftPaths = new HashSet<string> { "/gift/request", "/gift/request/money_points", "/gift/request_manual", "/gift/bill_points" };
		// POSTs whose answer the game stores as its user (PR_User).
		static readonly HashSet<string> userPaths = new HashSet<string> {
			"/user/credits", "/user/upgrade_game", "/user/key_value_data", "/sms/verify", "/user/ph_no", "/user/blocks", "/user/block/remove"
		};

		readonly object gate = new object();
		readonly List<Request> requests = new List<Request>();
		readonly Dictionary<string, Reply> replies = new Dictionary<string, Reply>();
		readonly Dictionary<string, JToken> stored = new Dictionary<string, JToken>();
		// Game accounts: users, their players and passwords by user id, and issued tokens.
		readonly List<JObject> users = new List<JObject>();
		readonly Dictionary<string, JObject> players = new Dictionary<string, JObject>();
		readonly Dictionary<string, string> passwords = new Dictionary<string, string>();
		readonly Dictionary<string, string> tokens = new Dictionary<string, string>();
		// Melrivia accounts by user_name, and their tokens.
		readonly Dictionary<string, JObject> melriviaUsers = new Dictionary<string, JObject>();
		readonly Dictionary<string, string> melriviaTokens = new Dictionary<string, string>();
		HttpListener listener;
		Thread thread;
		int idCounter;

		public int Port { get; private set; }
		/// <summary>Base URL without a trailing slash, e.g. http://127.0.0.1:5123.</summary>
		public string Url { get { return "http://127.0.0.1:" + Port; } }

		public IReadOnlyList<Request> Requests
		{
			get { lock (gate) return requests.ToArray(); }
		}

		public void Start(int port = 0)
		{
			if (port == 0) {
				TcpListener probe = new TcpListener(IPAddress.Loopback, 0);
				probe.Start();
				port = ((IPEndPoint)probe.LocalEndpoint).Port;
				probe.Stop();
			}
			Port = port;
			listener = new HttpListener();
			listener.Prefixes.Add(Url + "/");
			listener.Start();
			thread = new Thread(Serve) { IsBackground = true, Name = "GameServerStandIn" };
			thread.Start();
		}

		public void Stop()
		{
			if (listener == null)
				return;
			listener.Close();
			listener = null;
			thread.Join(2000);
		}

		/// <summary>
		/// Sets the reply for a path (and method; null = any). A string is the whole reply body,
		/// sent with `code` as the HTTP status.
		/// </summary>
		public void SetReply(string path, string json, int code = 200, string method = null)
		{
			lock (gate) replies[Key(method, path)] = new Reply { Body = json, Status = code };
		}

		/// <summary>
		/// Sets the reply for a path (and method; null = any). The object (JToken or anything
		/// Newtonsoft serialises) is sent as {"code": code, "message": message} with HTTP 200.
		/// </summary>
		public void SetReply(string path, object message, int code = 200, string method = null)
		{
			SetReply(path, Answer(code, message == null ? JValue.CreateNull() : JToken.FromObject(message)), 200, method);
		}

		/// <summary>Replaces what GET on the path answers as its message (one record or a list).</summary>
		public void Store(string path, JToken records)
		{
			lock (gate) stored[Normalise(path)] = records.DeepClone();
		}

		/// <summary>Sets these fields on the player signed in with the token (a test seeds the account so).</summary>
		public void StorePlayer(string token, JObject fields)
		{
			lock (gate) players[tokens[token]].Merge(fields);
		}

		/// <summary>Forgets requests, replies, stored data, accounts and tokens.</summary>
		public void Clear()
		{
			lock (gate) {
				requests.Clear(); replies.Clear(); stored.Clear();
				users.Clear(); players.Clear(); passwords.Clear(); tokens.Clear();
				melriviaUsers.Clear(); melriviaTokens.Clear();
			}
		}

		void Serve()
		{
			HttpListener l = listener;
			while (l.IsListening) {
				HttpListenerContext context;
				try {
					context = l.GetContext();
				} catch (Exception) {
					return;
				}
				try {
					Handle(context);
				} catch (Exception e) {
					Console.WriteLine("GameServer stand-in: " + e.Message);
					try { context.Response.Abort(); } catch (Exception) { }
				}
			}
		}

		void Handle(HttpListenerContext context)
		{
			HttpListenerRequest http = context.Request;
			Request request = new Request { Method = http.HttpMethod.ToUpperInvariant(), Path = http.Url.AbsolutePath };
			foreach (string name in http.Headers.AllKeys)
				request.Headers[name] = http.Headers[name];
			ParseForm(http.Url.Query.TrimStart('?'), request.Query);
			string body;
			using (StreamReader reader = new StreamReader(http.InputStream, Encoding.UTF8))
				body = reader.ReadToEnd();
			JObject data = ReadBody(body, http.ContentType ?? string.Empty, request.Fields);

			Reply reply;
			lock (gate) {
				requests.Add(request);
				reply = Answer(request, data);
			}
			byte[] bytes = Encoding.UTF8.GetBytes(reply.Body ?? string.Empty);
			context.Response.StatusCode = reply.Status;
			context.Response.ContentType = "application/json; charset=utf-8";
			context.Response.ContentLength64 = bytes.Length;
			context.Response.OutputStream.Write(bytes, 0, bytes.Length);
			context.Response.OutputStream.Close();
		}

		Reply Answer(Request request, JObject data)
		{
			string path = Normalise(request.Path);
			Reply reply;
			if (replies.TryGetValue(Key(request.Method, path), out reply) || replies.TryGetValue(Key(null, path), out reply))
				return reply;

			string token = Field(request, "access_token") ?? Claim(request, "app_auth", "access_token");
			string userId;
			switch (path) {
			case "/user/register":
				if (users.Exists(u => Same(u, "email", Field(request, "email")) || Same(u, "username", Field(request, "username"))))
					return Ok(Answer(403, "User already exists"));
				return Ok(SignIn(NewAccount(data, Field(request, "password"))));
			case "/user/authenticate":
				string login = Field(request, "email");
				JObject user = users.Find(u => Same(u, "email", login) || Same(u, "username", login));
				if (user == null)
					return Ok(Answer(204, "User does not exist"));
				if (passwords[Id(user)] != Field(request, "password"))
					return Ok(Answer(401, "Wrong password"));
				return Ok(SignIn(user));
			case "/user/social_authenticate":
				string fbId = Field(request, "fb_id");
				return Ok(SignIn(users.Find(u => Same(u, "fb_id", fbId)) ?? NewAccount(data, null)));
			case "/user/authorize":
			case "/user" when request.Method == "GET":
				if (token == null || !tokens.TryGetValue(token, out userId))
					return Ok(Answer(401, "Not authorised"));
				return Ok(SignedIn(users.Find(u => Id(u) == userId), token));
			case "/payment/topup_card":
			case "/connect/payment/direct_charging":
				// Payments: no card or phone bill is ever charged here, so nothing is paid unless a test sets the reply.
				return Ok(Answer(402, "Not charged"));
			case "/user/logout":
				if (token != null)
					tokens.Remove(token);
				return Ok(Answer(200, "Logged out"));
			case "/api/oauth/token":
				JObject melrivia;
				if (!melriviaUsers.TryGetValue(Field(request, "username") ?? string.Empty, out melrivia)
					|| (string)melrivia["hashed_password"] != Field(request, "password"))
					return new Reply { Status = 400, Body = "{\"error\":\"invalid_grant\"}" };
				string melriviaToken = Guid.NewGuid().ToString("N");
				melriviaTokens[melriviaToken] = (string)melrivia["user_name"];
				return Ok(new JObject { ["access_token"] = melriviaToken, ["token_type"] = "bearer", ["expires_in"] = 3600 }.ToString(Formatting.None));
			case "/api/users/info/me":
				string bearer = request.Headers.ContainsKey("Authorization") ? request.Headers["Authorization"].Replace("Bearer ", string.Empty).Trim() : string.Empty;
				if (!melriviaTokens.TryGetValue(bearer, out userId))
					return new Reply { Status = 401, Body = "{\"message\":\"Unauthorized\"}" };
				return Ok(new JObject { ["message"] = "010", ["access_token"] = bearer, ["user"] = Public(melriviaUsers[userId]), ["related_stat"] = new JArray() }.ToString(Formatting.None));
			}
			if (path.StartsWith("/api/users/reg/") || path == "/api/users/reg") {
				string userName = Field(request, "user_name") ?? string.Empty;
				if (melriviaUsers.ContainsKey(userName))
					return Ok(new JObject { ["message"] = "008" }.ToString(Formatting.None));
				JObject melriviaUser = Record(data);
				melriviaUser["_id"] = NewId();
				melriviaUsers[userName] = melriviaUser;
				return Ok(new JObject { ["message"] = "010", ["user"] = Public(melriviaUser) }.ToString(Formatting.None));
			}

			JObject player = token != null && tokens.TryGetValue(token, out userId) ? players[userId] : null;
			if (request.Method == "POST") {
				bool own = playerPaths.Contains(path) || userPaths.Contains(path);
				if (own && player == null)
					return Ok(Answer(401, "Not authorised"));
				JObject record = Record(data);
				record["_id"] = new JObject { ["$oid"] = NewId() };
				if (player != null && record["player_id"] == null)
					record["player_id"] = Id(player);
				Keep(path, record);
				if (path == "/my_sellable_item/delete")
					foreach (JToken placed in Mine("/my_sellable_items", player).Where(r => Text(r["sellable_item_id"]) == Field(request, "sellable_item_id")).ToList())
						placed.Remove();
				if (giftPaths.Contains(path) && player != null) {
					// A gift claim: the points that the game checked are taken off, and the gift is kept for /player/gifts.
					bool billPoints = path == "/gift/bill_points" || Field(request, "is_bill_point") == "true";
					if (!(player["custom_data"] is JObject))
						player["custom_data"] = new JObject();
					JObject custom = (JObject)player["custom_data"];
					string points = billPoints ? "bill_points" : "gift_points";
					custom[points] = ((long?)custom[points] ?? 0) - ((long?)record[path == "/gift/bill_points" ? "required_points" : "required_credits"] ?? 0);
					Keep("/player/gifts", new JObject { ["player_id"] = Id(player), ["gift"] = record.DeepClone() });
					return Ok(new JObject { ["code"] = 200, ["message"] = "OK", ["gift"] = record, ["player"] = player.DeepClone() }.ToString(Formatting.None));
				}
				if (!own)
					return Ok(Answer(200, record));
				if (userPaths.Contains(path)) {
					JObject signedIn = users.Find(u => Id(u) == (string)player["user_id"]);
					if (path == "/user/key_value_data")
						((JObject)(signedIn["key_value_data"] ?? (signedIn["key_value_data"] = new JObject())))[Field(request, "key_value_data_field")] = Field(request, "data");
					else
						foreach (JProperty field in Record(data).Properties())
							if (field.Name != "created_at")
								signedIn[field.Name] = field.Value;
					return Ok(Answer(200, signedIn.DeepClone()));
				}
				long amount;
				foreach (JProperty field in data.Properties()) {
					string name = field.Name.EndsWith("_to_add") ? field.Name.Substring(0, field.Name.Length - "_to_add".Length) : null;
					if (name == "item")
						((JArray)(player["items"] ?? (player["items"] = new JArray()))).Add(field.Value.DeepClone());
					else if (name != null && field.Value is JValue && long.TryParse((string)field.Value, out amount))
						player[name] = ((long?)player[name] ?? 0) + amount;
				}
				return Ok(Answer(200, player.DeepClone()));
			}
			if (path == "/player" && player != null)
				return Ok(Answer(200, player.DeepClone()));
			// A list answers the records whose fields match the query's fields that they hold.
			JToken found;
			if (!stored.TryGetValue(path, out found))
				return Ok(Answer(200, new JArray()));
			if (!(found is JArray))
				return Ok(Answer(200, found.DeepClone()));
			JArray answer = new JArray(Mine(path, player).Where(r => !(r is JObject) || request.Query.All(q => r[q.Key] == null || q.Value.Length == 0 || Text(r[q.Key]) == q.Value))
				.Select(r => r.DeepClone()));
			// A placed item comes with the sellable item it names.
			if (path == "/my_sellable_items")
				foreach (JObject placed in answer.OfType<JObject>()) {
					JToken item = new[] { "/player/sellable_items", "/sellable_items" }.SelectMany(p => Mine(p, player))
						.FirstOrDefault(r => r["_id"] != null && Text(r["_id"]) == Text(placed["sellable_item_id"]));
					if (item != null)
						placed["sellable_item"] = item.DeepClone();
				}
			return Ok(Answer(200, answer));
		}

		// The records kept for a path: for the player's own gifts and placed items, those of the signed-in player.
		IEnumerable<JToken> Mine(string path, JObject player)
		{
			JToken found;
			if (!stored.TryGetValue(path, out found) || !(found is JArray))
				return Enumerable.Empty<JToken>();
			bool own = path == "/player/gifts" || path == "/my_sellable_items";
			return found.Where(r => !own || player == null || !(r is JObject) || r["player_id"] == null || Text(r["player_id"]) == Id(player));
		}

		// Adds a record to what GET on the path answers.
		void Keep(string path, JObject record)
		{
			JToken old;
			JArray list = stored.TryGetValue(path, out old) ? old as JArray ?? new JArray(old) : new JArray();
			list.Add(record);
			stored[path] = list;
		}

		// Creates a user and its player from the sign-up fields.
		JObject NewAccount(JObject data, string password)
		{
			JObject user = Record(data);
			foreach (string name in new[] { "password", "bonus_credits", "device_id" })
				user.Remove(name);
			user["_id"] = new JObject { ["$oid"] = NewId() };
			if (user["fb_profile"] != null)
				user["fb_profile"] = ParseJson((string)user["fb_profile"]) as JObject ?? new JObject();
			if (string.IsNullOrEmpty((string)user["name"]) && user["fb_profile"]?["name"] != null)
				user["name"] = user["fb_profile"]["name"].DeepClone();
			int age;
			user["age"] = int.TryParse((string)user["age"], out age) ? age : 0;
			user["credits"] = 0;
			foreach (string name in new[] { "friends_list", "games_played", "blocked_user_ids" })
				user[name] = new JArray();
			users.Add(user);
			passwords[Id(user)] = password;

			JObject player = Record(new JObject());
			player["_id"] = new JObject { ["$oid"] = NewId() };
			player["user_id"] = Id(user);
			foreach (string name in new[] { "name", "email", "fb_id", "fb_profile" })
				if (user[name] != null)
					player[name] = user[name].DeepClone();
			player["credits"] = 0;
			foreach (string name in new[] { "items", "avater_ids", "sellable_item_ids", "sticker_group_ids" })
				player[name] = new JArray();
			players[Id(user)] = player;
			return user;
		}

		string SignIn(JObject user)
		{
			string token = Guid.NewGuid().ToString("N");
			tokens[token] = Id(user);
			return SignedIn(user, token);
		}

		// The sign-in answer PR_User reads: code, user, player and token.token.
		string SignedIn(JObject user, string token)
		{
			return new JObject {
				["code"] = 200, ["message"] = "OK",
				["user"] = user.DeepClone(), ["player"] = players[Id(user)].DeepClone(),
				["token"] = new JObject { ["token"] = token }
			}.ToString(Formatting.None);
		}

		// The sent fields without the app credentials, with created_at and updated_at.
		JObject Record(JObject data)
		{
			JObject record = (JObject)data.DeepClone();
			foreach (string name in appFields)
				record.Remove(name);
			string now = DateTime.UtcNow.ToString("yyyy-MM-ddTHH:mm:ss.fffZ");
			record["created_at"] = now;
			record["updated_at"] = now;
			return record;
		}

		static JObject Public(JObject melriviaUser)
		{
			JObject user = (JObject)melriviaUser.DeepClone();
			user.Remove("hashed_password");
			return user;
		}

		string NewId()
		{
			return ((uint)(DateTime.UtcNow - DateTime.UnixEpoch).TotalSeconds).ToString("x8") + (++idCounter).ToString("x16");
		}

		static string Id(JObject user)
		{
			return (string)user["_id"]["$oid"];
		}

		static bool Same(JObject record, string name, string value)
		{
			return !string.IsNullOrEmpty(value) && (string)record[name] == value;
		}

		// A value as a query string gives it: an id object as its $oid.
		static string Text(JToken value)
		{
			if (value is JObject && value["$oid"] != null)
				return (string)value["$oid"];
			return value.Type == JTokenType.String ? (string)value : value.ToString(Formatting.None);
		}

		// A claim of a JWT request header (PR_Resource.AddJWTAppInfo); the signature is not checked.
		static string Claim(Request request, string header, string name)
		{
			string jwt;
			if (!request.Headers.TryGetValue(header, out jwt) || jwt.Split('.').Length != 3)
				return null;
			string payload = jwt.Split('.')[1].Replace('-', '+').Replace('_', '/');
			payload = payload.PadRight(payload.Length + (4 - payload.Length % 4) % 4, '=');
			JObject claims = ParseJson(Encoding.UTF8.GetString(Convert.FromBase64String(payload))) as JObject;
			return claims == null ? null : (string)claims[name];
		}

		static string Field(Request request, string name)
		{
			string value;
			if (request.Fields.TryGetValue(name, out value) || request.Query.TryGetValue(name, out value))
				return value;
			return null;
		}

		static Reply Ok(string body)
		{
			return new Reply { Body = body, Status = 200 };
		}

		static string Answer(int code, JToken message)
		{
			return new JObject { ["code"] = code, ["message"] = message }.ToString(Formatting.None);
		}

		static string Key(string method, string path)
		{
			return (method == null ? "*" : method.ToUpperInvariant()) + " " + Normalise(path);
		}

		// "//user/x/" and "/user/x" name the same path.
		static string Normalise(string path)
		{
			while (path.Contains("//"))
				path = path.Replace("//", "/");
			path = path.TrimEnd('/');
			return path.Length == 0 ? "/" : path;
		}

		// Fills `fields` from a url-encoded, multipart or JSON body and returns the same fields as
		// an object (JSON values kept as they were sent).
		static JObject ReadBody(string body, string contentType, Dictionary<string, string> fields)
		{
			JObject data = new JObject();
			if (contentType.StartsWith("multipart/form-data", StringComparison.OrdinalIgnoreCase)) {
				string boundary = "--" + Attribute(contentType, "boundary");
				foreach (string part in body.Split(new[] { boundary }, StringSplitOptions.None)) {
					int split = part.IndexOf("\r\n\r\n", StringComparison.Ordinal);
					if (split < 0)
						continue;
					string name = Attribute(part.Substring(0, split), "name");
					string value = part.Substring(split + 4);
					if (value.EndsWith("\r\n"))
						value = value.Substring(0, value.Length - 2);
					if (name != null)
						fields[name] = value;
				}
			} else if (body.TrimStart().StartsWith("{") && ParseJson(body) is JObject json) {
				foreach (JProperty property in json.Properties()) {
					fields[property.Name] = property.Value.Type == JTokenType.String ? (string)property.Value : property.Value.ToString(Formatting.None);
					data[property.Name] = property.Value;
				}
				return data;
			} else {
				ParseForm(body, fields);
			}
			foreach (KeyValuePair<string, string> field in fields)
				data[field.Key] = field.Value;
			return data;
		}

		// Reads name=value (or name="value") out of a header such as Content-Disposition.
		static string Attribute(string header, string name)
		{
			foreach (string piece in header.Split(';', '\n')) {
				string p = piece.Trim();
				if (p.StartsWith(name + "=", StringComparison.OrdinalIgnoreCase))
					return p.Substring(name.Length + 1).Trim().Trim('"');
			}
			return null;
		}

		static void ParseForm(string text, Dictionary<string, string> into)
		{
			foreach (string pair in text.Split('&')) {
				if (pair.Length == 0)
					continue;
				int eq = pair.IndexOf('=');
				string name = eq < 0 ? pair : pair.Substring(0, eq);
				string value = eq < 0 ? string.Empty : pair.Substring(eq + 1);
				into[Unescape(name)] = Unescape(value);
			}
		}

		static string Unescape(string s)
		{
			return Uri.UnescapeDataString(s.Replace('+', ' '));
		}

		// Parses JSON keeping date-like strings as strings; null when it is not JSON.
		static JToken ParseJson(string text)
		{
			try {
				using (JsonTextReader reader = new JsonTextReader(new StringReader(text)) { DateParseHandling = DateParseHandling.None })
					return JToken.ReadFrom(reader);
			} catch (JsonException) {
				return null;
			}
		}
	}
}
