// Stand-in for the Unity engine's WWW and WWWForm: every request goes to GAME_SERVER_URL over HttpClient (the engine is not available here).
using System;
using System.Collections.Generic;
using System.Net.Http;
using System.Text;
using System.Threading.Tasks;

namespace UnityEngine
{
	public class WWW : CustomYieldInstruction
	{
		// Each request on a connection of its own: the server may close an idle kept-alive one as it is reused.
		static readonly HttpClient client = new HttpClient { Timeout = TimeSpan.FromSeconds(30), DefaultRequestHeaders = { ConnectionClose = true } };
		static readonly List<Task> pending = new List<Task>();

		volatile bool done;
		byte[] body = new byte[0];
		string failure;


		public WWW(string url, WWWForm form)
		{
			this.url = url;
			string target = ServerUrl(url);
			Task task = Task.Run(() => Send(target, form));
			lock (pending) pending.Add(task);
		}

		/// <summary>
		/// The frame loop waits here for the answers in flight, so that an answer arrives within one
		/// frame of simulated time whatever the real network takes.
		/// </summary>
		internal static void WaitPending()
		{
			Task[] tasks;
			lock (pending)
			{
				tasks = pending.ToArray();
				pending.Clear();
			}
			Task.WaitAll(tasks, TimeSpan.FromSeconds(35));
		}

		public string url { get; private set; }
		public bool isDone { get { return done; } }
		public string error { get { return done ? failure : null; } }
		public string text { get { return done ? Encoding.UTF8.GetString(body) : ""; } }

		public override bool keepWaiting { get { return !done; } }

		// The game's host is never contacted: only the path and query of its URL are kept.
		static string ServerUrl(string url)
		{
			string server = Environment.GetEnvironmentVariable("GAME_SERVER_URL");
			if (string.IsNullOrEmpty(server)) server = "http://127.0.0.1:5080";
			string path = Uri.TryCreate(url, UriKind.Absolute, out Uri uri) ? uri.PathAndQuery : url;
			if (!path.StartsWith("/")) path = "/" + path;
			return server.TrimEnd('/') + path;
		}

		async Task Send(string target, WWWForm form)
		{
			try
			{
				HttpResponseMessage response = form == null
					? await client.GetAsync(target)
					: await client.PostAsync(target, new FormUrlEncodedContent(form.fields));
				using (response)
				{
					body = await response.Content.ReadAsByteArrayAsync();
					if (!response.IsSuccessStatusCode) failure = (int)response.StatusCode + " " + response.ReasonPhrase;
				}
			}
			catch (Exception e)
			{
				failure = e.Message;
			}
			done = true;
		}
	}

	public class WWWForm
	{
		internal readonly List<KeyValuePair<string, string>> fields = new List<KeyValuePair<string, string>>();

		public void AddField(string fieldName, string value) { fields.Add(new KeyValuePair<string, string>(fieldName, value ?? "")); }
	}
}
