using Host;
using ObbeNex.AcrIOReplacement;
using Xunit;

// Most tests swap MAUI's process-wide hooks (dispatcher, Essentials, data folder): they run one after another.
[assembly: CollectionBehavior(DisableTestParallelization = true)]

namespace Tests.WebServerBase
{
	/// <summary>
	/// The tests that use the app's data folder and its process-wide state (login, server data,
	/// call list platform layer) run alone, one after another.
	/// </summary>
	[CollectionDefinition("AppDaten", DisableParallelization = true)]
	public class CAppDatenSammlung
	{
	}

	/// <summary>
	/// Plugs the phone's Essentials into MAUI once per test process and points MFFSFileSystem at
	/// that data folder (the CAppProperties files, documents, the download temp folder).
	/// </summary>
	public static class CAppUmgebung
	{
		static readonly Lazy<string> m_Ordner = new Lazy<string>(() =>
		{
			string Ordner = Directory.CreateTempSubdirectory().FullName;
			CEssentials.Einstecken(new CHostApp { m_Name = "Test", m_Paket = "test" }, Ordner, Ordner);
			MFFSFileSystem.Reset();
			return Ordner;
		});

		public static void Einrichten()
		{
			_ = m_Ordner.Value;
		}
	}
}
