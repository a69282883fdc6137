// Stand-in for the maker's data server ("Webserver" of the Zugangsdaten): a console program that
// listens on 127.0.0.1 and answers the client's POST requests from a data folder.
//   dotnet run --project stubs/Server -- <data folder> [port]
// POST <any base>/MobilSchnittstelle.html[.MFDataFormat]  -> command "cmd" (CKommandos)
// POST <any base>/dl/<path>                                -> raw file for a link it handed out
using System.Net;
using System.Text;

namespace MFServer;

/// <summary>
/// Entry point: HTTP listener and routing of one request.
/// </summary>
static class Program
{
	static readonly object m_Sperre = new object();

	static int Main(string[] args)
	{
		if (args.Length < 1)
		{
			Console.Error.WriteLine("Aufruf: dotnet run --project stubs/Server -- <Datenordner> [Port]");
			return 1;
		}
		string Ordner = args[0];
		int Port = args.Length > 1 ? int.Parse(args[1]) : 8085;
		if (!Directory.Exists(Ordner))
		{
			Console.Error.WriteLine("Datenordner fehlt: " + Ordner);
			return 1;
		}
		var Kommandos = new CKommandos(new CDaten(Ordner));

		var Listener = new HttpListener();
		Listener.Prefixes.Add($"http://127.0.0.1:{Port}/");
		Listener.Start();
		Console.WriteLine($"MF Datenserver (Stand-in), Daten: {Path.GetFullPath(Ordner)}");
		Console.WriteLine($"URL für Zugangsdaten: http://127.0.0.1:{Port}/mf");
		Console.Out.Flush();

		while (true)
		{
			var Context = Listener.GetContext();
			Task.Run(() => Bearbeite(Context, Kommandos));
		}
	}

	static void Bearbeite(HttpListenerContext Context, CKommandos Kommandos)
	{
		try
		{
			var Anfrage = CAnfrage.Lese(Context.Request);
			string Pfad = Uri.UnescapeDataString(Context.Request.Url.AbsolutePath);
			byte[] Antwort;
			string ContentType;
			// One request at a time: uploads rewrite files that other requests read.
			lock (m_Sperre)
			{
				if (Pfad.EndsWith("/MobilSchnittstelle.html", StringComparison.OrdinalIgnoreCase)
					|| Pfad.EndsWith("/MobilSchnittstelle.html.MFDataFormat", StringComparison.OrdinalIgnoreCase))
				{
					Antwort = Encoding.UTF8.GetBytes(Kommandos.Ausfuehren(Anfrage));
					ContentType = "text/xml; charset=utf-8";
					Console.WriteLine($"{DateTime.Now:HH:mm:ss} {Anfrage.Get("cmd")} {Anfrage.Get("user")}");
				}
				else
				{
					Antwort = Kommandos.RohDatei(Pfad, Anfrage, out ContentType);
					Console.WriteLine($"{DateTime.Now:HH:mm:ss} Datei {Pfad} {(Antwort == null ? "fehlt" : Antwort.Length + " Bytes")}");
				}
			}
			if (Antwort == null)
			{
				Context.Response.StatusCode = 404;
				Context.Response.Close();
				return;
			}
			Context.Response.StatusCode = 200;
			Context.Response.ContentType = ContentType;
			Context.Response.ContentLength64 = Antwort.Length;
			Context.Response.OutputStream.Write(Antwort, 0, Antwort.Length);
			Context.Response.Close();
		}
		catch (Exception ex)
		{
			Console.WriteLine("Fehler: " + ex);
			try
			{
				Context.Response.StatusCode = 500;
				Context.Response.Close();
			}
			catch
			{
			}
		}
	}
}
