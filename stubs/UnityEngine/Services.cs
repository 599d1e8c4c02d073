// Stand-in for Unity's services (UnityEngine): Debug, Time, Input, Application, Screen,
// PlayerPrefs (kept in a file in the data folder), Resources (files under the shipped Resources
// folder), assets, audio, WWW and WWWForm. Only what the game's scripts call; what needs a screen
// or a speaker prints a line instead.
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Net;
using System.Text;

namespace UnityEngine
{
	public static class Debug
	{
		public static void Log(object message)
		{
			Engine.Print(message == null ? "Null" : message.ToString());
		}

		public static void DrawRay(Vector3 start, Vector3 dir, Color color)
		{
		}
	}

	public static class Time
	{
		public static float time { get { return Engine.time; } }
		public static float deltaTime { get { return Engine.FrameTime; } }
		public static float fixedDeltaTime { get { return Engine.FrameTime; } }
		public static float realtimeSinceStartup { get { return Engine.time; } }
	}

	public enum KeyCode
	{
		Escape = 27
	}

	public static class Input
	{
		public static bool GetKeyDown(KeyCode key)
		{
			return key == KeyCode.Escape && Engine.BackPressed;
		}
	}

	public enum RuntimePlatform
	{
		OSXPlayer = 1,
		WindowsPlayer = 2,
		LinuxPlayer = 13,
		Android = 11
	}

	public enum NetworkReachability
	{
		NotReachable,
		ReachableViaLocalAreaNetwork
	}

	public static class Application
	{
		public static string persistentDataPath;
		public static NetworkReachability internetReachability;

		public static string streamingAssetsPath
		{
			get { return Path.Combine(AppDomain.CurrentDomain.BaseDirectory, "StreamingAssets"); }
		}

		/// <summary>
		/// The platform this really runs on.
		/// </summary>
		public static RuntimePlatform platform
		{
			get
			{
				if (Environment.OSVersion.Platform == PlatformID.Win32NT)
				{
					return RuntimePlatform.WindowsPlayer;
				}
				return Directory.Exists("/System/Library") ? RuntimePlatform.OSXPlayer : RuntimePlatform.LinuxPlayer;
			}
		}

		public static void OpenURL(string url)
		{
			Engine.Print("OpenURL: " + url);
		}

		public static void Quit()
		{
			Engine.Print("Application.Quit");
			Engine.QuitRequested = true;
		}
	}

	/// <summary>
	/// A phone's screen; the player may set other values.
	/// </summary>
	public static class Screen
	{
		public static int width = 1080;
		public static int height = 1920;
		public static float dpi = 480f;
	}

	/// <summary>
	/// Kept in PlayerPrefs.txt in the data folder, one "key, tab, value" line each, written on
	/// every change so that it lasts from one launch to the next.
	/// </summary>
	public static class PlayerPrefs
	{
		static Dictionary<string, string> values;

		static string FilePath { get { return Path.Combine(Application.persistentDataPath, "PlayerPrefs.txt"); } }

		internal static void Reload()
		{
			values = new Dictionary<string, string>();
			if (File.Exists(FilePath))
			{
				foreach (string line in File.ReadAllLines(FilePath))
				{
					string[] parts = line.Split(new[] { '\t' }, 2);
					if (parts.Length == 2)
					{
						values[parts[0]] = parts[1];
					}
				}
			}
		}

		public static int GetInt(string key)
		{
			string v;
			return values.TryGetValue(key, out v) ? int.Parse(v) : 0;
		}

		public static string GetString(string key)
		{
			string v;
			return values.TryGetValue(key, out v) ? v : string.Empty;
		}

		public static void SetInt(string key, int value)
		{
			Set(key, value.ToString());
		}

		public static void SetString(string key, string value)
		{
			Set(key, value);
		}

		static void Set(string key, string value)
		{
			values[key] = value;
			File.WriteAllLines(FilePath, values.Select(p => p.Key + "\t" + p.Value).ToArray());
		}
	}

	/// <summary>
	/// Loads src/Resources/&lt;path&gt;.png as a Texture2D, .txt as a TextAsset, .ttf as a Font; null
	/// when there is no such file.
	/// </summary>
	public static class Resources
	{
		public static Object Load(string path)
		{
			return Load(path, typeof(Texture2D));
		}

		public static Object Load(string path, Type type)
		{
			string file = Path.Combine(AppDomain.CurrentDomain.BaseDirectory, "Resources", path);
			if (type == typeof(Texture2D) && File.Exists(file + ".png"))
			{
				return Texture2D.FromPng(Path.GetFileName(path));
			}
			if (type == typeof(TextAsset) && File.Exists(file + ".txt"))
			{
				return new TextAsset { name = Path.GetFileName(path), text = File.ReadAllText(file + ".txt") };
			}
			if (type == typeof(Font) && File.Exists(file + ".ttf"))
			{
				return new Font { name = Path.GetFileName(path) };
			}
			return null;
		}

		public static void UnloadUnusedAssets()
		{
		}
	}

	public class TextAsset : Object
	{
		public string text;
	}

	public class Font : Object
	{
	}

	public class Material : Object
	{
	}

	public enum FontStyle
	{
		Normal,
		Bold
	}

	public class Texture : Object
	{
		public int width;
		public int height;
	}

	public enum TextureFormat
	{
		RGB24 = 3
	}

	/// <summary>
	/// There is no renderer: ReadPixels leaves the texture blank, and prints Unity's error when it
	/// is called before the end of the frame. EncodeToPNG gives a valid PNG of its size.
	/// </summary>
	public class Texture2D : Texture
	{
		public Texture2D(int width, int height, TextureFormat format, bool mipmap)
		{
			this.width = width;
			this.height = height;
		}

		internal static Texture2D FromPng(string name)
		{
			Texture2D t = new Texture2D(0, 0, TextureFormat.RGB24, false);
			t.name = name;
			return t;
		}

		public void ReadPixels(Rect source, int destX, int destY, bool recalculateMipMaps = true)
		{
			if (!Engine.drawing)
			{
				Engine.Print("ReadPixels was called to read pixels from system frame buffer, while not inside drawing frame.");
			}
		}

		public void Apply()
		{
		}

		public byte[] EncodeToPNG()
		{
			MemoryStream png = new MemoryStream();
			png.Write(new byte[] { 137, 80, 78, 71, 13, 10, 26, 10 }, 0, 8);
			MemoryStream header = new MemoryStream();
			WriteInt(header, (uint)width);
			WriteInt(header, (uint)height);
			header.Write(new byte[] { 8, 2, 0, 0, 0 }, 0, 5);
			Chunk(png, "IHDR", header.ToArray());
			byte[] raw = new byte[(width * 3 + 1) * height];
			MemoryStream z = new MemoryStream();
			z.WriteByte(0x78);
			z.WriteByte(0x01);
			using (System.IO.Compression.DeflateStream d = new System.IO.Compression.DeflateStream(z, System.IO.Compression.CompressionMode.Compress, true))
			{
				d.Write(raw, 0, raw.Length);
			}
			uint a = 1, b = 0;
			foreach (byte x in raw)
			{
				a = (a + x) % 65521;
				b = (b + a) % 65521;
			}
			WriteInt(z, (b << 16) | a);
			Chunk(png, "IDAT", z.ToArray());
			Chunk(png, "IEND", new byte[0]);
			return png.ToArray();
		}

		static void WriteInt(Stream s, uint v)
		{
			s.Write(new[] { (byte)(v >> 24), (byte)(v >> 16), (byte)(v >> 8), (byte)v }, 0, 4);
		}

		static void Chunk(Stream s, string type, byte[] data)
		{
			byte[] body = Encoding.ASCII.GetBytes(type).Concat(data).ToArray();
			uint crc = 0xFFFFFFFF;
			foreach (byte x in body)
			{
				crc ^= x;
				for (int k = 0; k < 8; k++)
				{
					crc = (crc & 1) != 0 ? 0xEDB88320 ^ (crc >> 1) : crc >> 1;
				}
			}
			WriteInt(s, (uint)data.Length);
			s.Write(body, 0, body.Length);
			WriteInt(s, crc ^ 0xFFFFFFFF);
		}
	}

	public class AudioClip : Object
	{
	}

	public static class AudioListener
	{
		public static bool pause;
		public static float volume = 1f;
	}

	/// <summary>
	/// PlayOneShot prints the clip's name unless the listener is paused.
	/// </summary>
	public class AudioSource : Behaviour
	{
		public void PlayOneShot(AudioClip clip)
		{
			if (!AudioListener.pause)
			{
				Engine.Print("Sound: " + (clip == null ? "none" : clip.name));
			}
		}
	}

	public class WWWForm
	{
		readonly List<KeyValuePair<string, string>> fields = new List<KeyValuePair<string, string>>();
		readonly List<KeyValuePair<string, byte[]>> files = new List<KeyValuePair<string, byte[]>>();

		public void AddField(string fieldName, string value)
		{
			fields.Add(new KeyValuePair<string, string>(fieldName, value));
		}

		public void AddBinaryData(string fieldName, byte[] contents, string fileName)
		{
			files.Add(new KeyValuePair<string, byte[]>(fieldName, contents));
		}

		/// <summary>
		/// The form url-encoded; binary parts are sent as their size, since nothing here reads them.
		/// </summary>
		public byte[] data
		{
			get
			{
				IEnumerable<string> parts = fields.Select(f => Uri.EscapeDataString(f.Key) + "=" + Uri.EscapeDataString(f.Value))
					.Concat(files.Select(f => Uri.EscapeDataString(f.Key) + "=" + f.Value.Length + "+bytes"));
				return Encoding.UTF8.GetBytes(string.Join("&", parts));
			}
		}
	}

	/// <summary>
	/// A local path or file:// URL is read from disk at once; an http URL is fetched at once with
	/// the runtime's web client, which follows the http_proxy setting; POST when a form is given.
	/// </summary>
	public class WWW
	{
		public readonly string url;
		public byte[] bytes;
		public string error;

		public WWW(string url) : this(url, null)
		{
		}

		public WWW(string url, WWWForm form)
		{
			this.url = url;
			try
			{
				if (!url.Contains("://") || url.StartsWith("file://"))
				{
					bytes = File.ReadAllBytes(url.StartsWith("file://") ? url.Substring(7) : url);
					return;
				}
				HttpWebRequest request = (HttpWebRequest)WebRequest.Create(url);
				request.Timeout = 10000;
				if (form != null)
				{
					byte[] body = form.data;
					request.Method = "POST";
					request.ContentType = "application/x-www-form-urlencoded";
					request.ContentLength = body.Length;
					using (Stream s = request.GetRequestStream())
					{
						s.Write(body, 0, body.Length);
					}
				}
				using (WebResponse response = request.GetResponse())
				using (MemoryStream m = new MemoryStream())
				{
					response.GetResponseStream().CopyTo(m);
					bytes = m.ToArray();
				}
			}
			catch (Exception e)
			{
				error = e.Message;
				bytes = new byte[0];
			}
		}

		public bool isDone { get { return true; } }
		public string text { get { return Encoding.UTF8.GetString(bytes); } }
		public Texture2D texture { get { return Texture2D.FromPng(url); } }
	}
}
