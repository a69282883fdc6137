/*
 * Holds one named access value inside a rubric. The abstract base adds itself to its parent's
 * tuple list when constructed. The generic class keeps the value in a CAppProperty that the Bool,
 * Int and String subclasses create, keyed by the rubric's internal name plus the tuple's internal
 * name and given a fixed default. Reads, writes, default resets and the string conversion used for
 * XML all go through that property.
 */
using ObbeNex.Base;
using ObbeNex.Data;
using ObbeNex.XMLHelper;

namespace WebServerBase.Zugriffsrechte;

public abstract class CZugangsInformationTupelBase : XmlElementDataValue
{
    public CInternalExternalName m_InternalExternalName;
    public abstract void InitFrom(CZugangsInformationTupelBase _Other);
    public abstract string GetUeberblickValue();
    public abstract void SetToDefault();
    /// <summary>
    /// Joins the parent's list during construction, so its list position follows the order of
    /// constructor calls in the rubric.
    /// </summary>
    public CZugangsInformationTupelBase(CZugangsInformationBase _Parent, CInternalExternalName _XMLName) : base(_XMLName.m_Internal)
    {
        m_InternalExternalName = _XMLName;
        _Parent.AddTupel(this);
    }

    public virtual bool IsVisibleForUser() { return true; }

    public string GetUeberblick()
    {
        return string.Format("{0}: {1}\n", m_InternalExternalName.m_External, GetUeberblickValue());
    }
}

public class CZugangsInformationTupel_Bool : CZugangsInformationTupel<CAppPropertyBool, bool>
{
    /// <summary>
    /// For example, rubric "Dokument" and tuple "HabePreise" give the key "DokumentHabePreise".
    /// bDefault is false unless a caller passes a value, as HabeZeitbedarf passes true.
    /// </summary>
    public CZugangsInformationTupel_Bool(CAppProperties _Main, CZugangsInformationBase _Parent, CInternalExternalName _XMLName, bool bDefault=false) :
        base(_Parent, _XMLName, new(_Main, _Parent.m_Rubrik.m_Internal + _XMLName.m_Internal, bDefault))
    {

    }

    /// <summary>
    /// Supplies "ja"/"nein" for the overview only; XML still uses the property's GetValueAsString.
    /// </summary>
    public override string GetUeberblickValue()
    {
        if (m_Value == false)
        {
            return "nein";
        }
        return "ja";
    }

    public void InitFrom(bool Other)
    {
        m_Value = Other;
    }
}

public class CZugangsInformationTupel_Int : CZugangsInformationTupel<CAppPropertyInteger, int>
{
    public CZugangsInformationTupel_Int(CAppProperties _Main, CZugangsInformationBase _Parent, CInternalExternalName _XMLName) :
        base(_Parent, _XMLName, new(_Main, _Parent.m_Rubrik.m_Internal + _XMLName.m_Internal, 0))
    {
    }
}

public class CZugangsInformationTupel_String : CZugangsInformationTupel<CAppPropertyString, string>
{
    public CZugangsInformationTupel_String(CAppProperties _Main, CZugangsInformationBase _Parent,  CInternalExternalName _XMLName) :
        base(_Parent, _XMLName, new(_Main, _Parent.m_Rubrik.m_Internal + _XMLName.m_Internal, ""))
    {
    }

    public void InitFrom(string OtherValue)
    {
        m_Value = OtherValue;
    }
}

public class CZugangsInformationTupel<TProp,TValue> : CZugangsInformationTupelBase where TProp : CAppProperty<TValue>
{
    private TProp m_PropValue;
    /// <summary>
    /// Without a property, reads return default(TValue) and writes are dropped.
    /// </summary>
    public TValue m_Value
    {
        get 
        { 
            if(m_PropValue == null)
            {
                return default(TValue);
            }
            return m_PropValue.m_Value;
        }
        set 
        {
            if (m_PropValue != null)
            {
                m_PropValue.m_Value = value;
            }
        }
    }

    public CZugangsInformationTupel(CZugangsInformationBase _Parent, CInternalExternalName _XMLName, TProp _Prop) : base(_Parent, _XMLName)
    {
        m_PropValue = _Prop;
    }

    public override string GetUeberblickValue()
    {
        return m_PropValue.GetValueAsString();
    }

    /// <summary>
    /// Copies only from a tuple of the same generic type; any other tuple leaves this value
    /// unchanged.
    /// </summary>
    public override void InitFrom(CZugangsInformationTupelBase _Other)
    {
        if(_Other is CZugangsInformationTupel<TProp,TValue> Entry)
        {
            m_Value = Entry.m_Value;
        }
    }

    protected override string GetValueAsString()
    {
        return m_PropValue.GetValueAsString();
    }

    /// <summary>
    /// MainVersion is not used. A rejected string returns an error that names the property key and
    /// the raw text.
    /// </summary>
    protected override CSuccessResult SetValueFromString(int MainVersion, string Val)
    {
        if (false == m_PropValue.SetValueFromString(Val))
        {
            return CSuccessResult.Fehler("inkompatibler Parameter Zuweisung {0} = {1}", m_PropValue.m_Key, Val);
        }
        return CSuccessResult.OK();
    }

    public override void SetToDefault()
    {
        m_PropValue.SetValueToDefault();
    }
}
