/*
 * Starts an HttpListener on a free loopback port and serves it on a background task that records
 * each request's path and body under a lock and answers with the queued reply texts in order, or
 * with an empty body once they run out. Tests read m_Anfragen after awaiting the client call.
 * Dispose closes the listener, which makes the pending GetContextAsync throw and ends the loop.
 */
using System.Net;
using System.Net.Sockets;
using System.Text;

namespace Tests.WebServerBase
{
	/// <summary>
	/// A listener on 127.0.0.1 that records each request the client sends (path and body bytes)
	/// and answers it with the next of the given reply texts.
	/// </summary>
	sealed class CMitschnittServer : IDisposable
	{
		readonly HttpListener m_Listener = new HttpListener();
		readonly Queue<string> m_Antworten;
		public readonly List<(string Pfad, byte[] Inhalt)> m_Anfragen = new List<(string, byte[])>();
		public readonly string m_BasisUrl;

		public CMitschnittServer(params string[] Antworten)
		{
			// Port 0 lets the OS pick a free port, which is read back and released so the
			// HttpListener prefix can use it.
			var Frei = new TcpListener(IPAddress.Loopback, 0);
			Frei.Start();
			int Port = ((IPEndPoint)Frei.LocalEndpoint).Port;
			Frei.Stop();
			m_BasisUrl = $"http://127.0.0.1:{Port}/mf/";
			m_Antworten = new Queue<string>(Antworten);
			m_Listener.Prefixes.Add(m_BasisUrl);
			m_Listener.Start();
			_ = Task.Run(Bedienen);
		}

		async Task Bedienen()
		{
			while (true)
			{
				HttpListenerContext Kontext;
				try { Kontext = await m_Listener.GetContextAsync(); }
				catch (Exception) { return; }
				var Inhalt = new MemoryStream();
				Kontext.Request.InputStream.CopyTo(Inhalt);
				string Antwort;
				lock (m_Anfragen)
				{
					m_Anfragen.Add((Kontext.Request.Url.AbsolutePath, Inhalt.ToArray()));
					Antwort = m_Antworten.Count > 0 ? m_Antworten.Dequeue() : "";
				}
				byte[] Bytes = Encoding.UTF8.GetBytes(Antwort);
				Kontext.Response.ContentType = "text/xml; charset=utf-8";
				Kontext.Response.OutputStream.Write(Bytes);
				Kontext.Response.Close();
			}
		}

		public void Dispose()
		{
			m_Listener.Close();
		}
	}
}
