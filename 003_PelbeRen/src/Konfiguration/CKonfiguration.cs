/*
 * Provides one lazily created configuration object, loaded on first access, holding the default
 * file names for the Posten and Material documents. The static properties read and write through
 * that shared instance. When a stored name is null or empty, the getter returns the matching
 * document class's default file name instead.
 */
using PelbeRen.Material.DocView;
using PelbeRen.Posten.DocView;
using ObbeNex.Data;

namespace PelbeRen.Konfiguration
{
  public class CKonfiguration : CAppProperties
  {

    /// <summary>
    /// Lazy defers construction and LoadNow until the first read of Current, so loading from the
    /// store happens once per process.
    /// </summary>
    private static Lazy<CKonfiguration> _Current = new Lazy<CKonfiguration>(createCSKonfiguration);
    public static CKonfiguration Current => _Current.Value;
    private static CKonfiguration createCSKonfiguration()
    {
      CKonfiguration csKonfiguration = new CKonfiguration();
      csKonfiguration.LoadNow();
      return csKonfiguration;
    }
    private CAppPropertyString m_PropStdDateiPosten;
    private CAppPropertyString m_PropStdDateiMaterial;
    public static String m_StdDateiPosten
    {
      get
      {
        if (!String.IsNullOrEmpty(Current.m_PropStdDateiPosten.m_Value))
        {
          return Current.m_PropStdDateiPosten.m_Value;
        }
        return CPostenDoc.DefaultDateiname;
      }
      set
      {
        Current.m_PropStdDateiPosten.m_Value = value;
      }
    }
    public static String m_StdDateiMaterial
    {
      get
      {
        if (!String.IsNullOrEmpty(Current.m_PropStdDateiMaterial.m_Value))
        {
          return Current.m_PropStdDateiMaterial.m_Value;
        }
        return CMaterialDoc.DefaultDateiname;
      }
      set
      {
        Current.m_PropStdDateiMaterial.m_Value = value;
      }
    }

    /// <summary>
    /// Both keys start as empty strings, so the static getters return the document defaults until a
    /// name has been set.
    /// </summary>
    private CKonfiguration() : base("config")
    {
      m_PropStdDateiPosten = new CAppPropertyString(this, "SDP", "");
      m_PropStdDateiMaterial = new CAppPropertyString(this, "SDM", "");
    }

  }



}
