using System.Net;
using System.Text;

namespace Tests.Server
{
	/// <summary>
	/// Passes the app's requests on to stubs/Server from a free loopback port of its own. While
	/// m_Anhalten is set, a request whose body holds it (e.g. "cmd=XamIMailGetNew") gets no answer, as
	/// from a server still working on it; such requests stay open until the relay is disposed.
	/// </summary>
	sealed class CServerRelais : IDisposable
	{
		public readonly int m_Port;
		public volatile string m_Anhalten;
		readonly string m_Ziel;
		readonly HttpListener m_Listener = new HttpListener();
		readonly HttpClient m_Client = new HttpClient(new HttpClientHandler { AllowAutoRedirect = false, UseProxy = false });

		public CServerRelais(int ServerPort)
		{
			m_Ziel = "http://127.0.0.1:" + ServerPort;
			m_Port = CServerLauf.FreierPort();
			m_Listener.Prefixes.Add($"http://127.0.0.1:{m_Port}/");
			m_Listener.Start();
			Task.Run(async () =>
			{
				while (m_Listener.IsListening)
				{
					HttpListenerContext Kontext = await m_Listener.GetContextAsync();
					_ = Task.Run(() => Weiterleiten(Kontext));
				}
			});
		}

		async Task Weiterleiten(HttpListenerContext Kontext)
		{
			var Inhalt = new MemoryStream();
			await Kontext.Request.InputStream.CopyToAsync(Inhalt);
			string Anhalten = m_Anhalten;
			if (Anhalten != null && Encoding.UTF8.GetString(Inhalt.ToArray()).Contains(Anhalten))
				return;
			var Anfrage = new HttpRequestMessage(new HttpMethod(Kontext.Request.HttpMethod), m_Ziel + Kontext.Request.RawUrl);
			if (Kontext.Request.HasEntityBody)
			{
				Anfrage.Content = new ByteArrayContent(Inhalt.ToArray());
				if (Kontext.Request.ContentType != null)
					Anfrage.Content.Headers.TryAddWithoutValidation("Content-Type", Kontext.Request.ContentType);
			}
			using HttpResponseMessage Antwort = await m_Client.SendAsync(Anfrage);
			byte[] Daten = await Antwort.Content.ReadAsByteArrayAsync();
			Kontext.Response.StatusCode = (int)Antwort.StatusCode;
			Kontext.Response.ContentType = Antwort.Content.Headers.ContentType?.ToString();
			Kontext.Response.ContentLength64 = Daten.Length;
			await Kontext.Response.OutputStream.WriteAsync(Daten);
			Kontext.Response.Close();
		}

		public void Dispose()
		{
			m_Listener.Close();
			m_Client.Dispose();
		}
	}
}
