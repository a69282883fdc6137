/*
 * Variant of the double dialog that accepts arithmetic expressions. It replaces the keypad with a
 * formula keypad, evaluates the text with CCommon.strtodFormel and rounds the result to the
 * dialog's decimal places. On the first show it adds a row of operator and parenthesis keys below
 * the base controls.
 */
using ObbeNex.Controls;
namespace ObbeNex.Base;

public class CDialogDoubleInputDirectFormel : CDialogDoubleInputDirect
{ 
	public CDialogDoubleInputDirectFormel(string ValueTitle, string CurValue, string Einheit, string _Title = "Wert eingeben", bool bEmbedInCScrollView=false)
		: base(ValueTitle, CurValue, Einheit, _Title, bEmbedInCScrollView)
	{
		m_TastaturGrid											= new CTastaturGridCtrlFormel(this, ValueTitle, Einheit, CurValue);
	}

	protected override CSuccessResult GetValueFromString(string Text, out double NewValue)
	{
        bool FormelOK 											= CCommon.strtodFormel(Text, out NewValue, out string GetuerkteStelle);
		if(!FormelOK)
			return CCommon.GetFehler_WertEingabeFehlerhaft(ZusatzFehler: GetuerkteStelle);

		// Rounds NewValue in place to AnzahlNachkommastellen() places, which is 2 unless
		// m_AnzahlNachkommastellen was changed.
		CRunden.RundeAufNachkommastellen(ref NewValue, AnzahlNachkommastellen());
		return CSuccessResult.OK();
	}

    public override void OnShow()
    {
		m_bSupportVorzeichen									= false;
		// Read before base.OnShow, which sets m_bControlsAdded on the first show. Reading it
		// afterwards would always skip the extra row.
		bool bSchonAufgebaut									= m_bControlsAdded;
        base.OnShow();
		if(bSchonAufgebaut)
			return;

        // Key height is three times the font size; for example, 14 gives 42.
        int RowHeight											= 3 * CCommon.DefaultCtrlFontSize;
        CGrid ZusatzAuswahl										= new CGrid { VerticalOptions = LayoutOptions.Start , HorizontalOptions = LayoutOptions.FillAndExpand };
        ZusatzAuswahl.AddRowDefinition(new RowDefinition { Height = RowHeight });

        List<string> Values										= ["+", "-", "*", "/", "^", "(", ")"];
		int Spalte												= 0;
		int Zeile												= 0;
        foreach(string key in Values)
        {
			// Each key gets one equal-width column, so the seven keys share the row evenly.
			ZusatzAuswahl.AddColumnDefinition(new ColumnDefinition { Width = GridLength.Star });
            Button btnKey										= m_TastaturGrid.CreateZusatzButton(key);
            btnKey.HeightRequest								= RowHeight;
            btnKey.HorizontalOptions							= LayoutOptions.FillAndExpand;
			ZusatzAuswahl.Add(btnKey, Spalte++, Zeile);
        }
		Zeile++;

		ZusatzAuswahl.AddRowDefinition(new RowDefinition { Height = GridLength.Star });
		ZusatzAuswahl.Add(CCommon.CreateTextLabel(" "), 0, Zeile);

        Add(ZusatzAuswahl);
	}
}

public class CTastaturGridCtrlFormel : CDialogDecimalInputDirect.CTastaturGridCtrl
{
	public CTastaturGridCtrlFormel(CDialogDecimalInputDirect _Parent, string _ValueTitle, string _Einheit, string CurValue)
		: base(_Parent, _ValueTitle, _Einheit, CurValue)
	{
		m_bTastaturUnten= true;
	}

	/// <summary>
	/// Only the C key goes through the base check. Every other key, operators included, is accepted
	/// as it is.
	/// </summary>
	protected override bool CanPressKey(string OldText, string Key, int AnzahlNK)
	{
		if(Key == "C")
			return base.CanPressKey(OldText, Key, AnzahlNK);

		return true;
	}
}
