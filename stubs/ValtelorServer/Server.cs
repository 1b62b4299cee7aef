// Stand-in of the game's server: the HTTP side (listener on 127.0.0.1, routes, form decoding, request signatures, JSON replies). Not the real server.
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Net;
using System.Net.Sockets;
using System.Security.Cryptography;
using System.Text;
using System.Text.Json;
using System.Threading.Tasks;

namespace ValtelorServer
{
	// One request as the route sees it: its path, its form fields and files.
	public class Call
	{
		public string Path;
		public Dictionary<string, string> Form = new Dictionary<string, string>();
		public Dictionary<string, byte[]> Files = new Dictionary<string, byte[]>();

		public string this[string key] { get { string v; return Form.TryGetValue(key, out v) ? v : ""; } }
		public bool Has(string key) { return Form.ContainsKey(key) && Form[key] != ""; }
		public long Long(string key) { long v; return long.TryParse(this[key], out v) ? v : 0; }
		public double Double(string key) { double v; return double.TryParse(this[key], System.Globalization.NumberStyles.Any, System.Globalization.CultureInfo.InvariantCulture, out v) ? v : 0; }
		public bool Bool(string key) { string v = this[key]; return v == "1" || v.Equals("true", StringComparison.OrdinalIgnoreCase); }
		public List<string> List(string key) { return this[key].Split(',', StringSplitOptions.RemoveEmptyEntries | StringSplitOptions.TrimEntries).ToList(); }
	}

	public partial class Server
	{
		public const string DefaultAppKey = "DoodleDrops";
		public const string DefaultAppPrivateKey = "DoodleDropsPrivateKey";

		// The app key pair: the public key comes in the Application-Key header; the private one signs each request and ends each encoded field.
		public string AppKey = DefaultAppKey;
		public string AppPrivateKey = DefaultAppPrivateKey;
		// Where each call is logged (null: nowhere).
		public TextWriter Log;

		public int Port { get; private set; }
		public string Host { get { return "http://127.0.0.1:" + Port; } }

		static readonly JsonSerializerOptions JsonOptions = new JsonSerializerOptions { Encoder = System.Text.Encodings.Web.JavaScriptEncoder.UnsafeRelaxedJsonEscaping };
		readonly Dictionary<string, Func<Call, object>> routes = new Dictionary<string, Func<Call, object>>();
		HttpListener listener;

		public Server()
		{
			MapAccounts();
			MapCommunity();
			MapFacebook();
			MapPacks();
		}

		// A route per API path; "{v}" as the version segment matches any version.
		public void Map(string path, Func<Call, object> handler)
		{
			routes[path] = handler;
		}

		public void Start(int port = 0)
		{
			Port = port > 0 ? port : FreePort();
			listener = new HttpListener();
			listener.Prefixes.Add(Host + "/");
			listener.Start();
			Task.Run(Loop);
		}

		public void Stop()
		{
			if (listener == null)
				return;
			listener.Close();
			listener = null;
		}

		public static int FreePort()
		{
			TcpListener probe = new TcpListener(IPAddress.Loopback, 0);
			probe.Start();
			int port = ((IPEndPoint)probe.LocalEndpoint).Port;
			probe.Stop();
			return port;
		}

		async Task Loop()
		{
			HttpListener l = listener;
			while (l.IsListening)
			{
				HttpListenerContext ctx;
				try { ctx = await l.GetContextAsync(); }
				catch (Exception) { break; }
				_ = Task.Run(() => Handle(ctx));
			}
		}

		void Handle(HttpListenerContext ctx)
		{
			int status = 200;
			object reply;
			try
			{
				Call call = Read(ctx.Request);
				Func<Call, object> route = Route(call.Path);
				if (route == null)
				{
					status = 404;
					reply = Fail("No such API: " + call.Path);
				}
				else if (ctx.Request.HttpMethod == "POST" && !Signed(ctx.Request, call))
				{
					status = 401;
					reply = Fail("The request's signature is not valid.");
				}
				else
				{
					lock (this)
						reply = route(call);
				}
				Write(ctx.Request.HttpMethod + " " + call.Path + " -> " + status);
			}
			catch (Exception e)
			{
				status = 500;
				reply = Fail(e.Message);
				Write(ctx.Request.HttpMethod + " " + ctx.Request.Url.AbsolutePath + " -> 500 " + e);
			}
			byte[] raw = reply as byte[];
			byte[] body = raw ?? Encoding.UTF8.GetBytes(JsonSerializer.Serialize(reply, JsonOptions));
			ctx.Response.StatusCode = status;
			ctx.Response.ContentType = raw != null ? "application/octet-stream" : "application/json";
			ctx.Response.ContentLength64 = body.Length;
			ctx.Response.OutputStream.Write(body, 0, body.Length);
			ctx.Response.Close();
		}

		Func<Call, object> Route(string path)
		{
			Func<Call, object> route;
			if (routes.TryGetValue(path, out route))
				return route;
			string[] parts = path.Split('/');
			if (parts.Length > 2 && parts[1] == "api")
			{
				parts[2] = "{v}";
				routes.TryGetValue(string.Join("/", parts), out route);
			}
			return route;
		}

		internal void Write(string line)
		{
			if (Log != null)
				lock (Log)
					Log.WriteLine(line);
		}

		// The form of a request: the query string, then an url-encoded or multipart body.
		static Call Read(HttpListenerRequest request)
		{
			Call call = new Call { Path = request.Url.AbsolutePath };
			ParseQuery(request.Url.Query.TrimStart('?'), call.Form);
			byte[] body;
			using (MemoryStream ms = new MemoryStream())
			{
				request.InputStream.CopyTo(ms);
				body = ms.ToArray();
			}
			string type = request.ContentType ?? "";
			if (type.StartsWith("multipart/form-data", StringComparison.OrdinalIgnoreCase))
				ParseMultipart(body, type, call);
			else
				ParseQuery(Encoding.UTF8.GetString(body), call.Form);
			return call;
		}

		static void ParseQuery(string text, Dictionary<string, string> form)
		{
			foreach (string pair in text.Split('&', StringSplitOptions.RemoveEmptyEntries))
			{
				int eq = pair.IndexOf('=');
				string key = WebUtility.UrlDecode(eq < 0 ? pair : pair.Substring(0, eq));
				form[key] = eq < 0 ? "" : WebUtility.UrlDecode(pair.Substring(eq + 1));
			}
		}

		static void ParseMultipart(byte[] body, string type, Call call)
		{
			string boundary = type.Split(';').Select(p => p.Trim()).First(p => p.StartsWith("boundary=")).Substring(9).Trim('"');
			byte[] mark = Encoding.ASCII.GetBytes("--" + boundary);
			int at = IndexOf(body, mark, 0);
			while (at >= 0)
			{
				int start = at + mark.Length;
				if (start + 1 < body.Length && body[start] == '-' && body[start + 1] == '-')
					break;
				int next = IndexOf(body, mark, start);
				if (next < 0)
					break;
				int headEnd = IndexOf(body, Encoding.ASCII.GetBytes("\r\n\r\n"), start);
				string head = Encoding.UTF8.GetString(body, start, headEnd - start);
				int dataEnd = next - 2; // the CRLF before the next boundary
				byte[] data = body.Skip(headEnd + 4).Take(Math.Max(0, dataEnd - headEnd - 4)).ToArray();
				string name = HeadValue(head, "name");
				if (HeadValue(head, "filename") != null)
					call.Files[name] = data;
				else if (name != null)
					call.Form[name] = Encoding.UTF8.GetString(data);
				at = next;
			}
		}

		static string HeadValue(string head, string key)
		{
			foreach (string part in head.Split(new[] { ';', '\r', '\n' }, StringSplitOptions.RemoveEmptyEntries | StringSplitOptions.TrimEntries))
				if (part.StartsWith(key + "="))
					return part.Substring(key.Length + 1).Trim('"');
			return null;
		}

		static int IndexOf(byte[] data, byte[] what, int from)
		{
			for (int i = from; i <= data.Length - what.Length; i++)
			{
				int j = 0;
				while (j < what.Length && data[i + j] == what[j])
					j++;
				if (j == what.Length)
					return i;
			}
			return -1;
		}

		// The client signs "POST<path>?Application-Key=K&Content-Type=T&Timestamp=S&" + its string fields sorted by name, with HMAC-SHA1 and the private key.
		bool Signed(HttpListenerRequest request, Call call)
		{
			if (request.Headers["Application-Key"] != AppKey)
				return false;
			string text = string.Format("POST{0}?Application-Key={1}&Content-Type={2}&Timestamp={3}&", call.Path, AppKey, request.ContentType, request.Headers["Timestamp"]);
			List<string> keys = call.Form.Keys.Where(k => !call.Files.ContainsKey(k)).ToList();
			keys.Sort(string.CompareOrdinal);
			text += string.Join("&", keys.Select(k => k + "=" + call.Form[k]));
			using (HMACSHA1 hmac = new HMACSHA1(Encoding.UTF8.GetBytes(AppPrivateKey)))
				return Convert.ToBase64String(hmac.ComputeHash(Encoding.UTF8.GetBytes(text))) == request.Headers["Signature"];
		}

		// A field encoded as the client's *Encoded requests do: base64 of the value followed by the private key. Null when it isn't.
		public string Decode(string field)
		{
			try
			{
				string text = Encoding.UTF8.GetString(Convert.FromBase64String(field));
				return text.EndsWith(AppPrivateKey) ? text.Substring(0, text.Length - AppPrivateKey.Length) : null;
			}
			catch (FormatException)
			{
				return null;
			}
		}

		// JSON objects are built as ordered name/value lists.
		public static Dictionary<string, object> J(params object[] nameValues)
		{
			Dictionary<string, object> o = new Dictionary<string, object>();
			for (int i = 0; i + 1 < nameValues.Length; i += 2)
				o[(string)nameValues[i]] = nameValues[i + 1];
			return o;
		}

		public static Dictionary<string, object> Ok(params object[] nameValues)
		{
			return J(new object[] { "valid", true, "message", "" }.Concat(nameValues).ToArray());
		}

		public static Dictionary<string, object> Fail(string message)
		{
			return J("valid", false, "message", message);
		}

		// A list response: count, hasMoreResults and the items.
		public static Dictionary<string, object> List<T>(IEnumerable<T> items, bool more = false)
		{
			T[] all = items.ToArray();
			return Ok("count", all.Length, "hasMoreResults", more, "items", all);
		}
	}
}
