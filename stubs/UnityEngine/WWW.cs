// Stand-in of the Unity engine: WWW (real HTTP through one shared HttpClient, finished at the next frame) and WWWForm. Not Unity's code.
using System;
using System.Collections;
using System.Collections.Generic;
using System.IO;
using System.Net;
using System.Net.Http;
using System.Net.Http.Headers;
using System.Text;
using System.Threading.Tasks;

namespace UnityEngine
{
	public class WWW
	{
		static readonly HttpClient client = new HttpClient { Timeout = TimeSpan.FromSeconds(30) };
		static readonly List<WWW> pending = new List<WWW>();

		// How many requests have been started so far (Host runs frames while this changes).
		internal static int StartedCount;

		readonly string requestUrl;
		readonly Task<Result> task;
		bool done;
		byte[] body;
		string requestError;
		Texture2D bodyTexture;

		class Result
		{
			public byte[] Body;
			public string Error;
		}

		public WWW(string url)
		{
			requestUrl = url;
			task = Start(url, null, null);
		}

		public WWW(string url, byte[] postData, Hashtable headers)
		{
			requestUrl = url;
			task = Start(url, postData ?? new byte[0], headers);
		}

		public string url { get { return requestUrl; } }

		// Becomes true at the start of the frame after the request was made (see WaitAll).
		public bool isDone { get { return done; } }

		// Null when the answer came with a 2xx status; else "<code> <reason>", or what went wrong.
		public string error { get { return done ? requestError : null; } }

		public string text
		{
			get
			{
				if (!done || body == null)
					return "";
				int skip = body.Length >= 3 && body[0] == 0xEF && body[1] == 0xBB && body[2] == 0xBF ? 3 : 0;
				return Encoding.UTF8.GetString(body, skip, body.Length - skip);
			}
		}

		// A texture loaded from the body when it is a PNG or a JPEG (its size, and the image for EncodeToPNG), else null.
		public Texture2D texture
		{
			get
			{
				int w, h;
				// When the body is neither a PNG nor a JPEG, this stub keeps giving null. Unity
				// instead gives a small question-mark texture.
				if (bodyTexture == null && done && ImageSize(body, out w, out h))
				{
					bodyTexture = new Texture2D(w, h, TextureFormat.ARGB32, false);
					bodyTexture.Load(w, h, body);
				}
				return bodyTexture;
			}
		}

		// Loads the downloaded PNG or JPEG into tex; leaves it as it is when the body is neither.
		public void LoadImageIntoTexture(Texture2D tex)
		{
			if (tex != null && done)
				tex.LoadImage(body);
		}

		public static string EscapeURL(string s)
		{
			return WebUtility.UrlEncode(s);
		}

		public static string UnEscapeURL(string s)
		{
			return WebUtility.UrlDecode(s);
		}

		// Blocks until every request started so far has its answer, then marks them done.
		internal static void WaitAll()
		{
			List<WWW> started;
			lock (pending)
			{
				started = new List<WWW>(pending);
				pending.Clear();
			}
			foreach (WWW w in started)
			{
				Result r = w.task.GetAwaiter().GetResult();
				w.body = r.Body;
				w.requestError = r.Error;
				w.done = true;
			}
		}

		Task<Result> Start(string url, byte[] postData, Hashtable headers)
		{
			StartedCount++;
			Task<Result> t = Task.Run(() => Fetch(url, postData, headers));
			lock (pending)
				pending.Add(this);
			return t;
		}

		static async Task<Result> Fetch(string url, byte[] postData, Hashtable headers)
		{
			Result result = new Result();
			try
			{
				Uri uri = new Uri(url);
				if (uri.IsFile)
				{
					result.Body = await File.ReadAllBytesAsync(uri.LocalPath);
					return result;
				}
				using (HttpRequestMessage request = new HttpRequestMessage(postData == null ? HttpMethod.Get : HttpMethod.Post, uri))
				{
					if (postData != null)
						request.Content = new ByteArrayContent(postData);
					if (headers != null)
					{
						foreach (DictionaryEntry e in headers)
						{
							string name = e.Key.ToString();
							string value = e.Value == null ? "" : e.Value.ToString();
							if (string.Equals(name, "Content-Type", StringComparison.OrdinalIgnoreCase))
							{
								if (request.Content != null)
									request.Content.Headers.ContentType = MediaTypeHeaderValue.Parse(value);
							}
							else if (!string.Equals(name, "Content-Length", StringComparison.OrdinalIgnoreCase))
								request.Headers.TryAddWithoutValidation(name, value);
						}
					}
					using (HttpResponseMessage response = await client.SendAsync(request))
					{
						result.Body = await response.Content.ReadAsByteArrayAsync();
						if (!response.IsSuccessStatusCode)
							result.Error = (int)response.StatusCode + " " + response.ReasonPhrase;
					}
				}
			}
			catch (Exception ex)
			{
				result.Error = ex.Message;
			}
			return result;
		}

		internal static bool ImageSize(byte[] data, out int width, out int height)
		{
			return PngSize(data, out width, out height) || JpegSize(data, out width, out height);
		}

		// Height and width from the first start-of-frame segment (SOF0-SOF15 but DHT C4, JPG C8, DAC CC) after the SOI marker.
		static bool JpegSize(byte[] data, out int width, out int height)
		{
			width = height = 0;
			if (data == null || data.Length < 4 || data[0] != 0xFF || data[1] != 0xD8)
				return false;
			int i = 2;
			while (i + 3 < data.Length)
			{
				if (data[i] != 0xFF)
					return false;
				byte marker = data[i + 1];
				if (marker == 0xFF)
				{
					i++;
					continue;
				}
				if (marker == 0x01 || (marker >= 0xD0 && marker <= 0xD9))
				{
					i += 2;
					continue;
				}
				int length = (data[i + 2] << 8) | data[i + 3];
				if (marker >= 0xC0 && marker <= 0xCF && marker != 0xC4 && marker != 0xC8 && marker != 0xCC)
				{
					if (i + 8 >= data.Length)
						return false;
					height = (data[i + 5] << 8) | data[i + 6];
					width = (data[i + 7] << 8) | data[i + 8];
					return width > 0 && height > 0;
				}
				i += 2 + length;
			}
			return false;
		}

		// Width and height from the IHDR chunk, which follows the 8-byte PNG signature.
		static bool PngSize(byte[] data, out int width, out int height)
		{
			width = height = 0;
			byte[] signature = { 0x89, 0x50, 0x4E, 0x47, 0x0D, 0x0A, 0x1A, 0x0A };
			if (data == null || data.Length < 24)
				return false;
			for (int i = 0; i < signature.Length; i++)
				if (data[i] != signature[i])
					return false;
			width = (data[16] << 24) | (data[17] << 16) | (data[18] << 8) | data[19];
			height = (data[20] << 24) | (data[21] << 16) | (data[22] << 8) | data[23];
			return width > 0 && height > 0;
		}
	}

	public class WWWForm
	{
		readonly List<KeyValuePair<string, string>> fields = new List<KeyValuePair<string, string>>();
		readonly List<BinaryField> files = new List<BinaryField>();
		readonly string boundary = "----UnityWWWForm" + Guid.NewGuid().ToString("N");

		class BinaryField
		{
			public string Name;
			public byte[] Contents;
			public string FileName;
			public string MimeType;
		}

		public WWWForm()
		{
		}

		public void AddField(string fieldName, string value)
		{
			fields.Add(new KeyValuePair<string, string>(fieldName, value ?? ""));
		}

		public void AddBinaryData(string fieldName, byte[] contents, string fileName, string mimeType)
		{
			files.Add(new BinaryField
			{
				Name = fieldName,
				Contents = contents ?? new byte[0],
				FileName = string.IsNullOrEmpty(fileName) ? fieldName : fileName,
				MimeType = string.IsNullOrEmpty(mimeType) ? "application/octet-stream" : mimeType
			});
		}

		// Content-Type of data: multipart when binary data was added, else url-encoded.
		public Hashtable headers
		{
			get
			{
				Hashtable h = new Hashtable();
				if (files.Count > 0)
					h["Content-Type"] = "multipart/form-data; boundary=" + boundary;
				else
					h["Content-Type"] = "application/x-www-form-urlencoded";
				return h;
			}
		}

		public byte[] data
		{
			get
			{
				if (files.Count == 0)
				{
					List<string> pairs = new List<string>();
					foreach (KeyValuePair<string, string> f in fields)
						pairs.Add(WWW.EscapeURL(f.Key) + "=" + WWW.EscapeURL(f.Value));
					return Encoding.UTF8.GetBytes(string.Join("&", pairs.ToArray()));
				}
				MemoryStream ms = new MemoryStream();
				foreach (KeyValuePair<string, string> f in fields)
				{
					Write(ms, "--" + boundary + "\r\n");
					Write(ms, "Content-Disposition: form-data; name=\"" + f.Key + "\"\r\n");
					Write(ms, "Content-Type: text/plain; charset=utf-8\r\n\r\n");
					Write(ms, f.Value);
					Write(ms, "\r\n");
				}
				foreach (BinaryField b in files)
				{
					Write(ms, "--" + boundary + "\r\n");
					Write(ms, "Content-Disposition: form-data; name=\"" + b.Name + "\"; filename=\"" + b.FileName + "\"\r\n");
					Write(ms, "Content-Type: " + b.MimeType + "\r\n\r\n");
					ms.Write(b.Contents, 0, b.Contents.Length);
					Write(ms, "\r\n");
				}
				Write(ms, "--" + boundary + "--\r\n");
				return ms.ToArray();
			}
		}

		static void Write(MemoryStream ms, string s)
		{
			byte[] b = Encoding.UTF8.GetBytes(s);
			ms.Write(b, 0, b.Length);
		}
	}
}
