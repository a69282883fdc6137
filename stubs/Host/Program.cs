// Phone stand-in (stubs/Host): the program's start: the phone, or (with "--app NAME") one app's process.
namespace Host
{
	/// <summary>
	/// Start of the phone stand-in: "[APP] [--geraet FOLDER]" is the phone (CTelefon), starting APP
	/// from the launcher when given; the phone starts itself again with "--app NAME --geraet FOLDER"
	/// for each app process (CAppProzess). "--geraet FOLDER" sets the device folder (apps' data, call
	/// log, calendar, clipboard, position; default ./Geraet).
	/// </summary>
	public static class CHostStart
	{
		public static int Main(string[] args)
		{
			string App = null;
			string StartApp = null;
			string Geraet = Environment.GetEnvironmentVariable("HOST_GERAET") ?? Path.Combine(Environment.CurrentDirectory, "Geraet");
			for (int I = 0; I < args.Length; I++)
			{
				if (args[I] == "--app" && I + 1 < args.Length)
					App = args[++I];
				else if (args[I] == "--geraet" && I + 1 < args.Length)
					Geraet = args[++I];
				else if (!args[I].StartsWith("--"))
					StartApp = args[I];
			}
			return App != null ? CAppProzess.Main(App, Geraet) : CTelefon.Main(Geraet, StartApp);
		}
	}
}
