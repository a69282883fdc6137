// Phone stand-in (stubs/Host): the program's start: the phone, or (with "--app NAME") one app's process.
namespace Host
{
	/// <summary>
	/// Start of the phone stand-in. Without arguments it is the phone (CTelefon); the phone starts
	/// itself again with "--app NAME --geraet FOLDER" for each app process (CAppProzess).
	/// "--geraet FOLDER" sets the device folder (apps' data, clipboard, position; default ./Geraet).
	/// </summary>
	public static class CHostStart
	{
		public static int Main(string[] args)
		{
			string App = null;
			string Geraet = Environment.GetEnvironmentVariable("HOST_GERAET") ?? Path.Combine(Environment.CurrentDirectory, "Geraet");
			for (int I = 0; I < args.Length - 1; I++)
			{
				if (args[I] == "--app")
					App = args[I + 1];
				else if (args[I] == "--geraet")
					Geraet = args[I + 1];
			}
			return App != null ? CAppProzess.Main(App, Geraet) : CTelefon.Main(Geraet);
		}
	}
}
