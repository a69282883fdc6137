/*
 * A list element of drawing paths. New items made through CreateNew get the list's coordinate
 * mode, while CopyFrom rebuilds the list as separate copies of the other list's paths.
 * CopyFromViaXml accepts only another list of this type.
 */
using ObbeNex.XMLHelper;

namespace ObbeNex.Base;

public class CXmlElementDrawingObjectPathList : XmlElementValueList_ComplexData<CDrawingObjectPath>
{
    private Boolean m_bRealeKoordinaten;

    /// <summary>
    /// The parameterless form uses true for the coordinate mode, unlike the named form, which
    /// defaults to false.
    /// </summary>
    public CXmlElementDrawingObjectPathList() : this("", "", true)
    {
    }

    public CXmlElementDrawingObjectPathList(string _ListArrayName, string _ListElemName = "", Boolean _bRealeKoordinaten = false)
        : base(_ListArrayName, _ListElemName)
    {
        m_bRealeKoordinaten = _bRealeKoordinaten;
    }

    public void CopyFrom(CXmlElementDrawingObjectPathList Other)
    {
        GetList().Clear();

        foreach (var tmp in Other.GetList())
        {
            // The copy constructor takes each path's mode from the source path, not from this
            // list's m_bRealeKoordinaten.
            GetList().Add(new CDrawingObjectPath(tmp));
        }
    }

    public override Boolean CopyFromViaXml(XmlElementDataBase _Other, Int32 MainVersion = 1)
    {
        CXmlElementDrawingObjectPathList Other = _Other as CXmlElementDrawingObjectPathList;
        // A source of any other type is rejected with false, and this list is left unchanged.
        if (Other == null)
            return false;

        CopyFrom(Other);
        return true;
    }

    protected override CDrawingObjectPath CreateNew()
    {
        return new CDrawingObjectPath(m_bRealeKoordinaten);
    }
}
