// Stands in for the publisher's web server: a small static file server on 127.0.0.1 that
// answers GET and POST requests with the files of a folder (www/ by default).
using System;
using System.IO;
using System.Net;
using System.Net.Sockets;
using System.Text;
using System.Threading;

public static class Server
{
	// Binds to 127.0.0.1 only; port 0 picks a free port, read it from listener.LocalEndpoint.
	public static TcpListener Start(string folder, int port)
	{
		TcpListener listener = new TcpListener(IPAddress.Loopback, port);
		listener.Start();
		string root = Path.GetFullPath(folder);
		Thread thread = new Thread(() => AcceptLoop(listener, root));
		thread.IsBackground = true;
		thread.Start();
		return listener;
	}

	static void Main(string[] args)
	{
		int port = args.Length > 0 ? int.Parse(args[0]) : 8080;
		string folder = args.Length > 1 ? args[1] : AppDomain.CurrentDomain.BaseDirectory + "www";
		TcpListener listener = Start(folder, port);
		int actual = ((IPEndPoint)listener.LocalEndpoint).Port;
		Console.WriteLine("Server: serving " + Path.GetFullPath(folder) + " on http://127.0.0.1:" + actual + "/");
		Thread.Sleep(Timeout.Infinite);
	}

	static void AcceptLoop(TcpListener listener, string root)
	{
		while (true)
		{
			TcpClient client;
			try
			{
				client = listener.AcceptTcpClient();
			}
			catch (Exception)
			{
				return; // listener stopped
			}
			ThreadPool.QueueUserWorkItem(_ => Handle(client, root));
		}
	}

	static void Handle(TcpClient client, string root)
	{
		try
		{
			using (client)
			{
				NetworkStream stream = client.GetStream();
				stream.ReadTimeout = 10000;
				string requestLine = ReadLine(stream);
				if (string.IsNullOrEmpty(requestLine))
				{
					return;
				}
				int contentLength = 0;
				string line;
				while (!string.IsNullOrEmpty(line = ReadLine(stream)))
				{
					int colon = line.IndexOf(':');
					if (colon > 0 && line.Substring(0, colon).Trim().Equals("Content-Length", StringComparison.OrdinalIgnoreCase))
					{
						int.TryParse(line.Substring(colon + 1).Trim(), out contentLength);
					}
				}
				byte[] skip = new byte[4096];
				while (contentLength > 0)
				{
					int n = stream.Read(skip, 0, Math.Min(skip.Length, contentLength));
					if (n <= 0)
					{
						break;
					}
					contentLength -= n;
				}

				string[] parts = requestLine.Split(' ');
				string file = parts.Length > 1 ? MapPath(root, parts[1]) : null;
				if (file != null && File.Exists(file))
				{
					byte[] body = File.ReadAllBytes(file);
					string type = file.EndsWith(".png", StringComparison.OrdinalIgnoreCase) ? "image/png" : "text/plain";
					Send(stream, "200 OK", type, body);
				}
				else
				{
					Send(stream, "404 Not Found", "text/plain", Encoding.ASCII.GetBytes("Not Found"));
				}
			}
		}
		catch (Exception e)
		{
			Console.WriteLine("Server: " + e.Message);
		}
	}

	// "/a.php?x=1" or "http://host/a.php?x=1" -> full path under root, or null when it leaves root.
	static string MapPath(string root, string target)
	{
		int scheme = target.IndexOf("://");
		if (scheme >= 0)
		{
			int slash = target.IndexOf('/', scheme + 3);
			target = slash >= 0 ? target.Substring(slash) : "/";
		}
		int query = target.IndexOfAny(new char[] { '?', '#' });
		if (query >= 0)
		{
			target = target.Substring(0, query);
		}
		string path = Uri.UnescapeDataString(target).TrimStart('/');
		if (path.Length == 0)
		{
			return null;
		}
		string full = Path.GetFullPath(Path.Combine(root, path));
		string prefix = root.EndsWith(Path.DirectorySeparatorChar.ToString()) ? root : root + Path.DirectorySeparatorChar;
		return full.StartsWith(prefix, StringComparison.Ordinal) ? full : null;
	}

	static void Send(NetworkStream stream, string status, string type, byte[] body)
	{
		string head = "HTTP/1.1 " + status + "\r\nContent-Type: " + type + "\r\nContent-Length: " + body.Length + "\r\nConnection: close\r\n\r\n";
		byte[] headBytes = Encoding.ASCII.GetBytes(head);
		stream.Write(headBytes, 0, headBytes.Length);
		stream.Write(body, 0, body.Length);
		stream.Flush();
	}

	// Reads one line ending in LF (a CR before it is dropped); null at end of stream.
	static string ReadLine(NetworkStream stream)
	{
		StringBuilder sb = new StringBuilder();
		while (true)
		{
			int b = stream.ReadByte();
			if (b < 0)
			{
				return sb.Length > 0 ? sb.ToString() : null;
			}
			if (b == '\n')
			{
				break;
			}
			if (b != '\r')
			{
				sb.Append((char)b);
			}
		}
		return sb.ToString();
	}
}
