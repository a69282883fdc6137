/*
 * Numeric dialog for double values. Its string hook parses the typed text, checks the sign and the
 * optional range, and only then raises OnNewValue with the number. Parsing is a virtual step that
 * subclasses can replace. Cancelling runs the OnCancel action and then allows the close.
 */
namespace ObbeNex.Base;

public class CDialogDoubleInputDirect : CDialogDecimalInputDirect
{
	public event EventHandler<double>										OnNewValue;
	public int																m_AnzahlNachkommastellen	= 2;
	public Action															OnCancel;

	/// <summary>
	/// The range is checked only when both bounds are set, and SetMinMax always sets them together.
	/// </summary>
	double?																	m_MinValue;
	double?																	m_MaxValue;
	bool																	m_bNegativErlaubt;

	public CDialogDoubleInputDirect(string ValueTitle, string CurValue, string Einheit, string _Title = "Wert eingeben", bool bEmbedInCScrollView=false, bool bNegativErlaubt=true)
		: base(ValueTitle, CurValue, Einheit, _Title, bEmbedInCScrollView)
	{
		m_bNegativErlaubt										= bNegativErlaubt;
		OnNewStringValue										= OnNewStringValueFct;
	}

	public void SetMinMax(double min, double max)
	{
		m_MinValue												= min;
		m_MaxValue												= max;
	}

	protected virtual CSuccessResult GetValueFromString(string Text, out double NewValue)
	{
        if(!CCommon.GetValueFromString(Text, out NewValue))
        {
            return CCommon.GetFehler_WertEingabeFehlerhaft();
        }

		return CSuccessResult.OK();
    }

    /// <summary>
    /// The checks run in order: empty text fails as missing, unparsable text as faulty, then the
    /// sign check, then the range check. Any failure returns before OnNewValue, so listeners see
    /// only accepted values. For example, with negatives barred, "-3" parses but fails at the sign
    /// check.
    /// </summary>
    protected virtual CSuccessResult OnNewStringValueFct(string Text)
	{
		if(string.IsNullOrEmpty(Text))
		{
			return CCommon.GetFehler_WertEingabeFehlt();
		}

        CSuccessResult Result										= GetValueFromString(Text, out double NewValue);
		if(!CSuccessResult.Success(Result))
		{
			return Result;
		}

		if(!m_bNegativErlaubt && NewValue < 0)
		{
			return CSuccessResult.Fehler("Der Wert darf nicht negativ sein.");
		}

		if(m_MinValue.HasValue && m_MaxValue.HasValue)
		{
            Result													= CCommon.DDX_Double(NewValue, m_MinValue.Value, m_MaxValue.Value);
			if(!CSuccessResult.Success(Result))
			{
				return Result;
			}
        }

		OnNewValue?.Invoke(this, NewValue);

		return CSuccessResult.OK();
	}

    protected override int AnzahlNachkommastellen()
    {
        return m_AnzahlNachkommastellen;
    }

    public override Task<CSuccessResult> CanCancelDialog()
    {
		OnCancel?.Invoke();
        return Task.FromResult(CSuccessResult.OK());
    }
}
