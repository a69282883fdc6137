/*
 * Declares an internal class whose only member is an empty constructor.
 */
namespace ObbeNex.Base;

internal class CDialogStringPickerItem
{
	public CDialogStringPickerItem()
	{
	}
}
