// A stand-in for the asset server and bug-report endpoint that the project talks to and that is not in the tree.
// It listens on 127.0.0.1 only and answers, under the root folder (Basic auth on every request when a user is set,
// 401 otherwise):
//   GET  /any/path/file          the file under root (N.unity3d.manifest, N.xml, N.png, N.unity3d...), 404 otherwise.
//   POST with a form field "dir" (ResourceViewer's listing; "recursive" optional): lists folder dir, taken under the
//        POSTed path (or its parent when that path is not a folder), one entry a line: "/name" for a folder, then
//        "name.unity3d" for each bundle; recursive gives every bundle below as "sub/name.unity3d" and no folders.
//        A folder that is not there gives "Error: unable to open directory for reading.".
//   POST without "dir" (BugReport's form): stored as a new folder under the reports folder, the fields in
//        fields.txt ("name: value" a line) and each posted file under its file name; 404 if no reports folder.
// Forms may be multipart/form-data or application/x-www-form-urlencoded.
using System;
using System.Collections.Generic;
using System.IO;
using System.Net;
using System.Net.Sockets;
using System.Text;
using System.Text.RegularExpressions;
using System.Threading;
using System.Threading.Tasks;

namespace AssetServer
{
	public class Server
	{
		class Part
		{
			public string name, file;
			public byte[] data;
		}

		HttpListener listener;
		string root, user, password, reports;
		int reportCount;

		public bool quiet;
		public int Port { get; private set; }
		public string Url { get { return "http://127.0.0.1:" + Port; } }

		// Port 0 picks a free loopback port.
		public void Start(string root, int port, string user = null, string password = null, string reportsFolder = null)
		{
			this.root = Path.GetFullPath(root);
			this.user = string.IsNullOrEmpty(user) ? null : user;
			this.password = password ?? "";
			reports = reportsFolder == null ? null : Path.GetFullPath(reportsFolder);
			if (port == 0) {
				TcpListener probe = new TcpListener(IPAddress.Loopback, 0);
				probe.Start();
				port = ((IPEndPoint)probe.LocalEndpoint).Port;
				probe.Stop();
			}
			listener = new HttpListener();
			listener.Prefixes.Add("http://127.0.0.1:" + port + "/");
			listener.Start();
			Port = port;
			Task.Run(Loop);
		}

		public void Stop()
		{
			if (listener != null) listener.Close();
			listener = null;
		}

		async Task Loop()
		{
			HttpListener l = listener;
			while (l.IsListening) {
				HttpListenerContext c;
				try { c = await l.GetContextAsync(); } catch (Exception) { return; }
				_ = Task.Run(() => Handle(c));
			}
		}

		static byte[] Text(string s) { return Encoding.UTF8.GetBytes(s); }

		void Handle(HttpListenerContext c)
		{
			HttpListenerRequest req = c.Request;
			string type = "text/plain; charset=utf-8";
			byte[] reply;
			int status = 200;
			try {
				if (!Authorized(req.Headers["Authorization"])) {
					status = 401;
					reply = Text("401 Unauthorized");
					c.Response.AddHeader("WWW-Authenticate", "Basic realm=\"assets\"");
				}
				else if (req.HttpMethod == "POST") {
					MemoryStream body = new MemoryStream();
					req.InputStream.CopyTo(body);
					List<Part> form = ParseForm(body.ToArray(), req.ContentType ?? "");
					Part dir = form.Find(p => p.name == "dir");
					if (dir != null) reply = Text(List(req.Url.AbsolutePath, Encoding.UTF8.GetString(dir.data), form.Exists(p => p.name == "recursive" && Encoding.UTF8.GetString(p.data) == "true")));
					else if (reports == null) { status = 404; reply = Text("404 Not Found"); }
					else reply = Text(Store(form));
				}
				else {
					string path = Local(req.Url.AbsolutePath);
					if (path != null && File.Exists(path)) {
						reply = File.ReadAllBytes(path);
						type = path.EndsWith(".png") ? "image/png" : path.EndsWith(".xml") ? "text/xml" : path.EndsWith(".manifest") ? type : "application/octet-stream";
					}
					else { status = 404; reply = Text("404 Not Found"); }
				}
			}
			catch (Exception e) { status = 500; reply = Text("500 " + e.Message); }
			try {
				c.Response.StatusCode = status;
				c.Response.ContentType = type;
				c.Response.ContentLength64 = reply.Length;
				c.Response.OutputStream.Write(reply, 0, reply.Length);
				c.Response.Close();
			}
			catch (Exception) { }
			if (!quiet) Console.WriteLine(req.HttpMethod + " " + req.Url.AbsolutePath + " " + status);
		}

		bool Authorized(string header)
		{
			if (user == null) return true;
			if (header == null || !header.StartsWith("Basic ")) return false;
			try { return Encoding.UTF8.GetString(Convert.FromBase64String(header.Substring(6).Trim())) == user + ":" + password; }
			catch (FormatException) { return false; }
		}

		// The file or folder under root that a URL path (or a listing dir) names; null if it would leave root.
		string Local(string urlPath, string under = null)
		{
			string path = under ?? root;
			foreach (string s in Uri.UnescapeDataString(urlPath).Split('/', '\\')) {
				if (s == "..") return null;
				if (s != "" && s != ".") path = Path.Combine(path, s);
			}
			return path;
		}

		string List(string urlPath, string dir, bool recursive)
		{
			string at = Local(urlPath);
			if (at != null && !Directory.Exists(at)) at = Path.GetDirectoryName(at);
			string folder = at == null || !at.StartsWith(root) ? null : Local(dir, at);
			if (folder == null || !Directory.Exists(folder)) return "Error: unable to open directory for reading.";
			StringBuilder b = new StringBuilder();
			if (!recursive) {
				List<string> dirs = new List<string>(Directory.GetDirectories(folder));
				dirs.Sort(StringComparer.Ordinal);
				foreach (string d in dirs) b.Append("/" + Path.GetFileName(d) + "\n");
			}
			List<string> files = new List<string>(Directory.GetFiles(folder, "*.unity3d", recursive ? SearchOption.AllDirectories : SearchOption.TopDirectoryOnly));
			files.Sort(StringComparer.Ordinal);
			foreach (string f in files) b.Append(Path.GetRelativePath(folder, f).Replace('\\', '/') + "\n");
			return b.ToString();
		}

		string Store(List<Part> form)
		{
			string folder = Path.Combine(reports, DateTime.Now.ToString("yyyyMMdd_HHmmss_fff") + "_" + Interlocked.Increment(ref reportCount));
			Directory.CreateDirectory(folder);
			StringBuilder fields = new StringBuilder();
			foreach (Part p in form) {
				if (p.file == null) fields.Append(p.name + ": " + Encoding.UTF8.GetString(p.data).Replace("\r", "\\r").Replace("\n", "\\n") + "\n");
				else File.WriteAllBytes(Path.Combine(folder, Path.GetFileName(p.file) is string n && n != "" ? n : p.name), p.data);
			}
			File.WriteAllText(Path.Combine(folder, "fields.txt"), fields.ToString());
			return "OK " + Path.GetFileName(folder);
		}

		static List<Part> ParseForm(byte[] body, string contentType)
		{
			List<Part> parts = new List<Part>();
			Match m = Regex.Match(contentType, "boundary=\"?([^\";]+)");
			if (!m.Success) {
				foreach (string pair in Encoding.UTF8.GetString(body).Split('&', StringSplitOptions.RemoveEmptyEntries)) {
					string[] kv = pair.Split('=', 2);
					Func<string, string> un = s => Uri.UnescapeDataString(s.Replace('+', ' '));
					parts.Add(new Part { name = un(kv[0]), data = Text(kv.Length > 1 ? un(kv[1]) : "") });
				}
				return parts;
			}
			byte[] delim = Encoding.ASCII.GetBytes("--" + m.Groups[1].Value);
			int pos = IndexOf(body, delim, 0);
			while (pos >= 0) {
				int start = pos + delim.Length;
				int next = IndexOf(body, delim, start);
				int headEnd = IndexOf(body, Encoding.ASCII.GetBytes("\r\n\r\n"), start);
				if (next < 0 || headEnd < 0 || headEnd > next) break;
				string head = Encoding.UTF8.GetString(body, start, headEnd - start);
				int from = headEnd + 4, to = Math.Max(from, next - 2);
				parts.Add(new Part { name = Attr(head, "name"), file = Attr(head, "filename"), data = body[from..to] });
				pos = next;
			}
			return parts;
		}

		static string Attr(string head, string key)
		{
			Match m = Regex.Match(head, "[; ]" + key + "=\"([^\"]*)\"");
			return m.Success ? m.Groups[1].Value : null;
		}

		static int IndexOf(byte[] data, byte[] what, int from)
		{
			int i = from <= data.Length ? data.AsSpan(from).IndexOf(what) : -1;
			return i < 0 ? -1 : from + i;
		}
	}
}
