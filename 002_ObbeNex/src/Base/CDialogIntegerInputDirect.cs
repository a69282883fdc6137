/*
 * Integer input dialog. The typed text must parse with int.TryParse, or a faulty-input error is
 * returned; accepted values are raised through OnNewValue.
 */
namespace ObbeNex.Base;

public class CDialogIntegerInputDirect : CDialogDecimalInputDirect
{
	public event EventHandler<int>											OnNewValue;

	public CDialogIntegerInputDirect(string ValueTitle, string CurValue, string Einheit, string _Title = "Wert eingeben", bool bEmbedInCScrollView=false)
		: base(ValueTitle, CurValue, Einheit, _Title, bEmbedInCScrollView)
	{
		OnNewStringValue										= OnNewStringValueFct;
	}

	private CSuccessResult OnNewStringValueFct(string Text)
	{
		// Empty text fails here too, as do values beyond the int range such as 3000000000.
		if(!int.TryParse(Text, out int NewValue))
        {
            return CCommon.GetFehler_WertEingabeFehlerhaft();
        }

		OnNewValue?.Invoke(this, NewValue);
		return CSuccessResult.OK();
	}

	protected override int AnzahlNachkommastellen()
    {
        return 0;
    }
}
