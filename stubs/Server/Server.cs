// A plain stand-in for the web servers the game calls (the analytics collector, the news list and
// the other-app list), which can't be had here. It listens on 127.0.0.1 only and serves every host
// locally: the game's HTTP client reaches it as a proxy (http_proxy=http://127.0.0.1:8089), so the
// request line carries an absolute URI; a plain path with a Host header works too. It never
// connects anywhere else.
//   POST: prints one line with the decoded form fields, answers 200 with an empty body.
//   GET:  answers the file www/<host>/<path> beside Server.csproj, or 404.
// Usage: mono Server.exe [port] [wwwFolder]
using System;
using System.IO;
using System.Net;
using System.Net.Sockets;
using System.Text;

static class Server
{
	static string s_Root;

	static int Main(string[] args)
	{
		int port = args.Length > 0 ? int.Parse(args[0]) : 8089;
		s_Root = args.Length > 1 ? Path.GetFullPath(args[1]) : FindRoot();
		var listener = new TcpListener(IPAddress.Loopback, port);
		listener.Start();
		Console.WriteLine("Server listening on 127.0.0.1:" + port + ", serving " + s_Root);
		Console.Out.Flush();
		while (true)
		{
			TcpClient client = listener.AcceptTcpClient();
			System.Threading.ThreadPool.QueueUserWorkItem(_ => Handle(client));
		}
	}

	// www beside Server.csproj, walking up from the executable; else ./stubs/Server/www.
	static string FindRoot()
	{
		for (var dir = new DirectoryInfo(AppDomain.CurrentDomain.BaseDirectory); dir != null; dir = dir.Parent)
		{
			if (File.Exists(Path.Combine(dir.FullName, "Server.csproj"))) return Path.Combine(dir.FullName, "www");
		}
		return Path.GetFullPath(Path.Combine("stubs", "Server", "www"));
	}

	static void Handle(TcpClient client)
	{
		try
		{
			using (client)
			using (NetworkStream stream = client.GetStream())
			{
				stream.ReadTimeout = 10000;
				string[] request = ReadLine(stream).Split(' ');
				string host = null;
				int length = 0;
				for (string line = ReadLine(stream); line.Length > 0; line = ReadLine(stream))
				{
					int colon = line.IndexOf(':');
					if (colon < 0) continue;
					string name = line.Substring(0, colon).Trim().ToLowerInvariant(), value = line.Substring(colon + 1).Trim();
					if (name == "host") host = value;
					else if (name == "content-length") int.TryParse(value, out length);
				}
				if (request.Length < 2) { Answer(stream, 400, "text/plain", new byte[0]); return; }
				string method = request[0].ToUpperInvariant(), target = request[1];
				if (target.StartsWith("http://", StringComparison.OrdinalIgnoreCase))
				{
					int slash = target.IndexOf('/', 7);
					host = slash < 0 ? target.Substring(7) : target.Substring(7, slash - 7);
					target = slash < 0 ? "/" : target.Substring(slash);
				}
				host = (host ?? "localhost").Split(':')[0].ToLowerInvariant();
				string path = Uri.UnescapeDataString(target.Split('?', '#')[0]);
				byte[] body = new byte[Math.Max(0, length)];
				for (int read = 0, n; read < body.Length; read += n)
				{
					if ((n = stream.Read(body, read, body.Length - read)) <= 0) break;
				}
				if (method == "POST")
				{
					Log("POST " + host + path + " " + DecodeForm(Encoding.UTF8.GetString(body)));
					Answer(stream, 200, "text/plain", new byte[0]);
				}
				else if (method == "GET")
				{
					string file = Path.Combine(s_Root, host, path.TrimStart('/'));
					bool found = !path.Contains("..") && !host.Contains("..") && host.IndexOfAny(new[] { '/', '\\' }) < 0 && File.Exists(file);
					Log(method + " " + host + path + (found ? " 200" : " 404"));
					if (found) Answer(stream, 200, ContentType(file), File.ReadAllBytes(file));
					else Answer(stream, 404, "text/plain", Encoding.ASCII.GetBytes("Not Found\n"));
				}
				else Answer(stream, 405, "text/plain", new byte[0]);
			}
		}
		catch (Exception e)
		{
			Log("error: " + e.Message);
		}
	}

	// One header line, ASCII, without its CR LF; empty at the end of the stream.
	static string ReadLine(Stream stream)
	{
		var line = new StringBuilder();
		for (int b = stream.ReadByte(); b >= 0 && b != '\n'; b = stream.ReadByte())
		{
			if (b != '\r') line.Append((char)b);
			if (line.Length > 16384) throw new IOException("header line too long");
		}
		return line.ToString();
	}

	static string DecodeForm(string form)
	{
		var fields = new StringBuilder();
		foreach (string pair in form.Split('&'))
		{
			if (pair.Length == 0) continue;
			if (fields.Length > 0) fields.Append(' ');
			fields.Append(Uri.UnescapeDataString(pair.Replace('+', ' ')));
		}
		return fields.ToString();
	}

	static string ContentType(string file)
	{
		switch (Path.GetExtension(file).ToLowerInvariant())
		{
			case ".png": return "image/png";
			default: return "text/plain; charset=utf-8";
		}
	}

	static void Answer(Stream stream, int status, string type, byte[] body)
	{
		string reason = status == 200 ? "OK" : status == 404 ? "Not Found" : status == 405 ? "Method Not Allowed" : "Bad Request";
		string head = "HTTP/1.1 " + status + " " + reason + "\r\nContent-Type: " + type + "\r\nContent-Length: " + body.Length + "\r\nConnection: close\r\n\r\n";
		byte[] bytes = Encoding.ASCII.GetBytes(head);
		stream.Write(bytes, 0, bytes.Length);
		stream.Write(body, 0, body.Length);
		stream.Flush();
	}

	static readonly object s_Lock = new object();

	static void Log(string line)
	{
		lock (s_Lock)
		{
			Console.WriteLine(line);
			Console.Out.Flush();
		}
	}
}
