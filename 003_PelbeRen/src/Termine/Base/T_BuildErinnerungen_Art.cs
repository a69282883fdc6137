/*
 * Chooses whether to build only the next reminder or all reminders.
 */
namespace PelbeRen.Termine.Base
{
	public enum T_BuildErinnerungen_Art
	{
		OnlyNext,
		All
	}
}
