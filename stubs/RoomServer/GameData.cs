/*
 * Stand-in for the room server and game-data server: the game-data part, HTTP on port 3010 of the
 * loopback address. GET /gamedata/dradavex/gamedata/?uid=..&stage_name=NAME answers the questions
 * of that stage from questions.json (beside the program); anything else answers cmd_fail.
 */
using System;
using System.IO;
using System.Net;
using System.Text;
using System.Text.Json;
using System.Threading;

namespace RoomServer
{
	sealed class GameData
	{
		const string Prefix = "http://127.0.0.1:3010/";
		const string ApiPath = "/gamedata/dradavex/gamedata/";

		HttpListener listener;
		JsonDocument questions;

		public void Start()
		{
			questions = JsonDocument.Parse(File.ReadAllText(Path.Combine(AppContext.BaseDirectory, "questions.json")));
			listener = new HttpListener();
			listener.Prefixes.Add(Prefix);
			listener.Start();
			new Thread(Serve) { IsBackground = true }.Start();
		}

		public void Stop()
		{
			listener.Close();
		}

		void Serve()
		{
			while (true)
			{
				HttpListenerContext context;
				try
				{
					context = listener.GetContext();
				}
				catch (Exception e) when (e is HttpListenerException || e is ObjectDisposedException || e is InvalidOperationException)
				{
					return;
				}
				byte[] body = Encoding.UTF8.GetBytes(Answer(context.Request));
				try
				{
					context.Response.ContentType = "application/json; charset=utf-8";
					context.Response.ContentLength64 = body.Length;
					context.Response.OutputStream.Write(body, 0, body.Length);
					context.Response.Close();
				}
				catch (Exception e) when (e is HttpListenerException || e is IOException)
				{
				}
			}
		}

		/// <summary>A stage is a top-level array in questions.json.</summary>
		string Answer(HttpListenerRequest request)
		{
			string stage = request.QueryString["stage_name"];
			if (request.HttpMethod != "GET" || request.Url.AbsolutePath != ApiPath || stage == null
				|| !questions.RootElement.TryGetProperty(stage, out JsonElement list) || list.ValueKind != JsonValueKind.Array)
				return "{\"gp_ack\":\"cmd_fail\"}";
			using (MemoryStream buffer = new MemoryStream())
			{
				using (Utf8JsonWriter writer = new Utf8JsonWriter(buffer))
				{
					writer.WriteStartObject();
					writer.WriteString("gp_ack", "cmd_ok");
					writer.WritePropertyName("stage_data_list");
					list.WriteTo(writer);
					writer.WriteEndObject();
				}
				return Encoding.UTF8.GetString(buffer.ToArray());
			}
		}
	}
}
