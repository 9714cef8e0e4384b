// The game server's stand-in: a small HTTP server that answers the game's calls from what it holds in memory.
using System;
using System.Collections.Generic;
using System.Collections.Specialized;
using System.IO;
using System.Net;
using System.Net.Sockets;
using System.Text;
using System.Text.Encodings.Web;
using System.Text.Json;
using System.Text.Json.Nodes;
using System.Threading;
using System.Threading.Tasks;
using System.Web;

public partial class GameServer
{
	public const string DefaultUrl = "http://127.0.0.1:5080";

	/// <summary>
	/// Base address it listens on, without a trailing slash.
	/// </summary>
	public string BaseUrl;

	/// <summary>
	/// Clock for daily flags, event weeks and code expiry; tests may set another.
	/// </summary>
	public Func<DateTime> Now = () => DateTime.Now;

	private HttpListener listener;
	private readonly object gate = new object();
	private readonly Dictionary<string, Func<Request, JsonObject>> handlers;

	public class Request
	{
		public string path;
		public NameValueCollection form;

		public string Get(string key, string def = "")
		{
			string v = form[key];
			return v ?? def;
		}

		public int Int(string key, int def = 0)
		{
			int v;
			return int.TryParse(form[key], out v) ? v : def;
		}

		/// <summary>
		/// The game names the device as device_id, the Cross services as deviceId, LINE and Twitter as generate_id.
		/// </summary>
		public string DeviceId
		{
			get { return form["device_id"] ?? form["deviceId"] ?? form["generate_id"] ?? string.Empty; }
		}
	}

	public static void Main(string[] args)
	{
		string url = Environment.GetEnvironmentVariable("GAME_SERVER_URL");
		GameServer server = Start(string.IsNullOrEmpty(url) ? DefaultUrl : url);
		Console.WriteLine("GameServer stand-in listening on " + server.BaseUrl);
		ManualResetEvent quit = new ManualResetEvent(false);
		Console.CancelKeyPress += (s, e) => { e.Cancel = true; quit.Set(); };
		quit.WaitOne();
		server.Stop();
	}

	/// <summary>
	/// Starts listening on baseUrl; a port of 0 (or a null url) picks a free port on 127.0.0.1.
	/// </summary>
	public static GameServer Start(string baseUrl)
	{
		if (string.IsNullOrEmpty(baseUrl)) {
			baseUrl = "http://127.0.0.1:0";
		}
		Uri uri = new Uri(baseUrl);
		int port = uri.Port;
		if (port == 0) {
			TcpListener probe = new TcpListener(IPAddress.Loopback, 0);
			probe.Start();
			port = ((IPEndPoint)probe.LocalEndpoint).Port;
			probe.Stop();
		}
		GameServer server = new GameServer();
		server.BaseUrl = uri.Scheme + "://" + uri.Host + ":" + port;
		server.listener = new HttpListener();
		server.listener.Prefixes.Add(server.BaseUrl + "/");
		server.listener.Start();
		Task.Run(server.Loop);
		return server;
	}

	public void Stop()
	{
		if (listener != null && listener.IsListening) {
			listener.Stop();
			listener.Close();
		}
	}

	private GameServer()
	{
		handlers = new Dictionary<string, Func<Request, JsonObject>>();
		Register();
	}

	private async Task Loop()
	{
		while (listener.IsListening) {
			HttpListenerContext context;
			try {
				context = await listener.GetContextAsync();
			} catch (Exception) {
				return;
			}
			try {
				Answer(context);
			} catch (Exception e) {
				Console.Error.WriteLine("GameServer: " + context.Request.Url.AbsolutePath + ": " + e.Message);
				try {
					Write(context.Response, 500, Obj("result", false, "error", e.Message));
				} catch (Exception) {
					// the answer could not be written (the connection is gone): go on with the next request
				}
			}
		}
	}

	private void Answer(HttpListenerContext context)
	{
		HttpListenerRequest http = context.Request;
		Request request = new Request();
		request.path = http.Url.AbsolutePath;
		request.form = HttpUtility.ParseQueryString(http.Url.Query);
		if (http.HasEntityBody) {
			string body;
			using (StreamReader reader = new StreamReader(http.InputStream, Encoding.UTF8)) {
				body = reader.ReadToEnd();
			}
			request.form.Add(HttpUtility.ParseQueryString(body));
		}

		Func<Request, JsonObject> handler = Find(request.path);
		if (handler == null) {
			Console.Error.WriteLine("GameServer: no handler for " + http.HttpMethod + " " + request.path);
			Write(context.Response, 404, Obj("result", false, "error", "unknown path " + request.path));
			return;
		}
		JsonObject answer;
		lock (gate) {
			answer = handler(request);
		}
		Write(context.Response, 200, answer);
	}

	/// <summary>
	/// Matches the longest tail of the path (whole segments) that has a handler, so any host prefix works.
	/// </summary>
	private Func<Request, JsonObject> Find(string path)
	{
		string[] parts = path.Trim('/').Split('/');
		for (int i = 0; i < parts.Length - 1; i++) {
			string tail = string.Join("/", parts, i, parts.Length - i);
			Func<Request, JsonObject> handler;
			if (handlers.TryGetValue(tail, out handler)) {
				return handler;
			}
		}
		return null;
	}

	private static readonly JsonSerializerOptions jsonOptions = new JsonSerializerOptions() { Encoder = JavaScriptEncoder.UnsafeRelaxedJsonEscaping };

	private static void Write(HttpListenerResponse response, int status, JsonObject json)
	{
		byte[] bytes = Encoding.UTF8.GetBytes(json.ToJsonString(jsonOptions));
		response.StatusCode = status;
		response.ContentType = "application/json; charset=utf-8";
		response.ContentLength64 = bytes.Length;
		response.OutputStream.Write(bytes, 0, bytes.Length);
		response.OutputStream.Close();
	}

	/// <summary>
	/// A JSON object from key, value pairs.
	/// </summary>
	public static JsonObject Obj(params object[] pairs)
	{
		JsonObject o = new JsonObject();
		for (int i = 0; i + 1 < pairs.Length; i += 2) {
			o[(string)pairs[i]] = Node(pairs[i + 1]);
		}
		return o;
	}

	private static JsonNode Node(object value)
	{
		if (value == null) return null;
		if (value is JsonNode) return (JsonNode)value;
		if (value is string) return JsonValue.Create((string)value);
		if (value is bool) return JsonValue.Create((bool)value);
		if (value is int) return JsonValue.Create((int)value);
		if (value is long) return JsonValue.Create((long)value);
		if (value is double) return JsonValue.Create((double)value);
		if (value is IEnumerable<JsonObject>) {
			JsonArray a = new JsonArray();
			foreach (JsonObject item in (IEnumerable<JsonObject>)value) {
				a.Add(item);
			}
			return a;
		}
		return JsonValue.Create(value.ToString());
	}
}
