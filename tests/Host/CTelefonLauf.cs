using System.Diagnostics;
using System.Text;

namespace Tests.Host
{
	/// <summary>
	/// Runs the phone stand-in as the README starts it ("Host.dll [APP] --geraet FOLDER"), types the
	/// commands, closes the input and returns everything it printed.
	/// </summary>
	public static class CTelefonLauf
	{
		public static string Ausfuehren(string GeraetOrdner, string App, params string[] Befehle)
		{
			var Start = new ProcessStartInfo("dotnet")
			{
				RedirectStandardInput = true,
				RedirectStandardOutput = true,
				RedirectStandardError = true,
				UseShellExecute = false,
			};
			Start.ArgumentList.Add(Path.Combine(AppContext.BaseDirectory, "Host.dll"));
			if (App != null)
				Start.ArgumentList.Add(App);
			Start.ArgumentList.Add("--geraet");
			Start.ArgumentList.Add(GeraetOrdner);
			var Ausgabe = new StringBuilder();
			using var P = new Process { StartInfo = Start };
			P.OutputDataReceived += (s, e) => { if (e.Data != null) lock (Ausgabe) Ausgabe.AppendLine(e.Data); };
			P.ErrorDataReceived += (s, e) => { if (e.Data != null) lock (Ausgabe) Ausgabe.AppendLine(e.Data); };
			P.Start();
			P.BeginOutputReadLine();
			P.BeginErrorReadLine();
			foreach (string B in Befehle)
				P.StandardInput.WriteLine(B);
			P.StandardInput.Close();
			if (!P.WaitForExit(180000))
			{
				P.Kill(true);
				Ausgabe.AppendLine("!! timed out");
			}
			P.WaitForExit();
			lock (Ausgabe)
				return Ausgabe.ToString();
		}
	}
}
