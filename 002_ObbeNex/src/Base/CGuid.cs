/*
 * Wraps a System.Guid, which starts as Guid.Empty so that IsNull is true until Create, CopyFrom or
 * a successful parse.
 */
namespace ObbeNex.Base;

public class CGuid
{
    protected System.Guid m_Guid;

    public CGuid()
    {
        m_Guid = Guid.Empty;        
    }


    public static CGuid CreateNewGuid()
    {
        CGuid ret = new CGuid();
        ret.Create();
        return ret;
    }
    
    public Boolean IsNull()
    {
        return (m_Guid.CompareTo(Guid.Empty) == 0);
    }

    public Boolean IsEqual(CGuid Other)
    {
        return (m_Guid.CompareTo(Other.m_Guid) == 0);
    }

    public void CopyFrom(CGuid Other)
    {
        m_Guid = Other.m_Guid;  
    }

    public Boolean GUIDFromString(String _strText)
    {
        // Dashes are removed before parsing, so both hyphenated and plain 32-digit forms are
        // accepted. On failure the stored value stays unchanged.
        var result = Guid.TryParse(_strText.Replace("-", String.Empty), out var g);

        if (result == false)
            return false;
        m_Guid = g;
        return true;
    }

    public string StringFromGUID()
    {
        // The "D" format gives the hyphenated lowercase form, so a value parsed without dashes
        // comes back with them.
        var guidAsString = m_Guid.ToString("D");
        return guidAsString;
    }
    public override string ToString()
    {
        return StringFromGUID();
    }

    public void Create()
    {
        m_Guid = Guid.NewGuid();
    }

}
