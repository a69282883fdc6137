/*
 * A drawing path made of a color and a list of SkiaSharp points, each held in an XML element
 * wrapper so that m_Color and m_Points read and write straight through to the stored data. The
 * constructors fix the element names ("DOP", "P", "C") and a blue default color. The copy
 * constructor takes the coordinate mode from the source before calling CopyFrom, which then copies
 * each point. UpdateComponentsForLoadOrSave registers the color element and then the points
 * element for loading and saving. IsEqual compares the colors and then the points one by one.
 */
using Microsoft.Maui.Graphics;
using ObbeNex.XMLHelper;
using SkiaSharp;

namespace ObbeNex.Base;

public class CDrawingObjectPath : XmlElementComplexData
{
    private XmlElementDataValueColor m_XmlColor;

    public Microsoft.Maui.Graphics.Color m_Color
    {
        get { return m_XmlColor.Value; }
        set { m_XmlColor.Value = value; }
    }

    public CDrawingObjectPathPoints m_XmlPoints;

    public List<SKPoint> m_Points
    {
        get { return m_XmlPoints.m_Points; }
        set { m_XmlPoints.m_Points = value; }
    }

    public CDrawingObjectPath(bool _bRealeKoordinaten) : base("DOP")
    {
        m_XmlPoints = new CDrawingObjectPathPoints(_bRealeKoordinaten, "P");
        m_XmlColor = new XmlElementDataValueColor("C",Colors.Blue);
    }

    public CDrawingObjectPath() : this(false) { }

    /// <summary>
    /// The coordinate mode must match the source here, because CopyFrom asserts that both paths use
    /// the same mode.
    /// </summary>
    public CDrawingObjectPath(CDrawingObjectPath Other) : this(Other.m_XmlPoints.m_bRealeKoordinaten)
    {
        CopyFrom(Other);
    }

    public void CopyFrom(CDrawingObjectPath Other)
    {
        if (this == Other)
            return;

        // Copying is only meant between paths with the same m_bRealeKoordinaten setting, since
        // CopyFrom changes the points and the color but never the mode.
        CObject.ASSERT(m_XmlPoints.m_bRealeKoordinaten == Other.m_XmlPoints.m_bRealeKoordinaten);

        m_Color = Other.m_Color;
        // The target list is emptied and refilled with new SKPoint values, so the result has
        // exactly the source's points in the same order.
        m_Points.Clear();

        foreach (var p in Other.m_Points)
        {
            m_Points.Add(new SKPoint(p.X, p.Y));
        }
    }

    public bool AddPoint(SKPoint pt)
    {
        m_Points.Add(pt);
        return true;
    }

    /// <summary>
    /// The same two elements are registered for both load and save, and bSave and Version do not
    /// change which ones.
    /// </summary>
    protected override void UpdateComponentsForLoadOrSave(bool bSave, Int32 Version)
    {
        AddXmlElement(m_XmlColor);
        AddXmlElement(m_XmlPoints);
    }

    public bool IsEqual(CDrawingObjectPath Other)
    {
        if (this == Other)
            return true;

        // The colors are compared first, so two paths with different colors are unequal even when
        // all their points match.
        if(CCompare.Compare(m_XmlColor,Other.m_XmlColor)!=0)
            return false;

        List<SKPoint> m1 = m_XmlPoints.m_Points;
        List<SKPoint> m2 = Other.m_XmlPoints.m_Points;

        // Paths with different point counts are unequal before any coordinate is looked at.
        if (m1.Count != m2.Count)
            return false;

        for (int i = 0; i < m1.Count; i++)
        {
            var p1 = m1[i];
            var p2 = m2[i];
            // Coordinates are compared as doubles with a tolerance of 0.0001, so X values 1.00001
            // and 1.00005 count as equal, while 1.0 and 1.001 do not.
            if (CCompare.Compare((double)p1.X, (double)p2.X, 0.0001) != 0)
                return false;
            if (CCompare.Compare((double)p1.Y, (double)p2.Y, 0.0001) != 0)  
                return false;
       
        }


        return true;
    }
}
