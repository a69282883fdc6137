/*
 * Supplies the rows a wheel picker shows: each CWheelPickerData subclass maps an index from 0 to
 * GetMaxCount()-1 to display text, and CWheelPicker passes that data and a start index to its
 * carousel-based base. Integer data formats the start value plus the index, hours and minutes use
 * two-digit text, months use long month names, and years span a window around the current year.
 * CWheelPickerViewItem is one row that highlights itself while it is the parent's CurrentItem.
 */
namespace ObbeNex.Controls;

using Microsoft.Maui.Controls.Shapes;
using ObbeNex.Base;
using Trace = System.Diagnostics.Trace;

#nullable enable

public abstract class CWheelPickerData
{
    public abstract int GetMaxCount();
    public abstract string GetText(int Index);

    public virtual int GetZusatzZeilenAnzahlAussen()
    {
        return 1;
    }
}
public class CWheelPickerData_Int : CWheelPickerData
{
    protected int m_nCount;
    protected int m_StartWert;
    protected string m_Format;

    public CWheelPickerData_Int(int _nCount, string _Format, int _StartWert = 0)
    {
        m_nCount = _nCount;
        m_StartWert = _StartWert;
        m_Format = _Format;
    }
    public override int GetMaxCount()
    {
        return m_nCount;
    }
    public override string GetText(int Index)
    {
        // Example: a start of 0 with format "00" turns index 5 into "05".
        return (Index + m_StartWert).ToString(m_Format);
    }
}

public class CWheelPickerData_HourMinute : CWheelPickerData_Int
{
    public CWheelPickerData_HourMinute(int _Count) : base(_Count, "00", 0)
    {

    }

    public override int GetZusatzZeilenAnzahlAussen()
    {
        return 2;
    }
}

public class CWheelPickerData_Hour : CWheelPickerData_HourMinute
{
    public CWheelPickerData_Hour() : base(24)
    {
    }
}

public class CWheelPickerData_Minute : CWheelPickerData_HourMinute
{
    public CWheelPickerData_Minute() : base(60)
    {
    }
}
public class CWheelPickerData_Month : CWheelPickerData
{
    public CWheelPickerData_Month()
    {
    }
    public override int GetMaxCount()
    {
        return 12;
    }
    public override string GetText(int Index)
    {
        // Index 0 maps to month 1.
        return T_Datum.GetMonatAlsLangtext(Index + 1);
    }
}
public class CWheelPickerData_Year : CWheelPickerData_Int
{
    const int Bereich = 100;
    /// <summary>
    /// Lists 201 years, from the current year minus 100 to the current year plus 100, so index 100
    /// is the current year; the first year is handed back through the ref parameter.
    /// </summary>
    public CWheelPickerData_Year(ref int ErstesJahrInListe)
        : base(1 + 2 * Bereich, "0000", T_Datum.Now.Jahr - Bereich)
    {
        ErstesJahrInListe = m_StartWert;
    }
}
public class CWheelPicker : CWheelPicker_CarouselView
{
    public CWheelPicker(int _nCurIndex, CWheelPickerData _Data) : base(_nCurIndex, _Data)
    {
    }
}

internal class CWheelPickerViewItem : CSimpleListEntry
{
    public double m_BorderThickness
    {
        get
        {
            return GetBorderThickness();
        }
    }
    CWheelPicker_CarouselView m_Parent;
    internal int m_Index;

    internal CWheelPickerViewItem(CWheelPicker_CarouselView _Parent, int _Index)
    {
        m_Parent = _Parent;
        m_Index = _Index;
    }

    protected override string? GetText()
    {
        return m_Parent.m_Data.GetText(m_Index);
    }
    /// <summary>
    /// The current row gets blue text and a border of 2; other rows use the default text colour and
    /// no border.
    /// </summary>
    protected override Microsoft.Maui.Graphics.Color GetTextColor()
    {
        if (m_Parent.CurrentItem == this)
        {
            return MFColors.m_MFBlau;
        }
        return base.GetTextColor();
    }
    private double GetBorderThickness()
    {
        if (m_Parent.CurrentItem == this)
        {
            return 2;
        }
        return 0;
    }
    /// <summary>
    /// Both values are computed on read, so this must run whenever the parent's current item
    /// changes; the names passed must match the bound property names.
    /// </summary>
    internal void InvokePropertyChange()
    {
        InvokePropertyChange("m_TextColor");
        InvokePropertyChange("m_BorderThickness");
    }
}
