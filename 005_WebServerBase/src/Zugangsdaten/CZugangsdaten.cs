/*
 * Keeps the app's connection settings: connection type, two URLs with certificate fingerprints, a
 * login and a password. They are stored as app properties under short keys. A single instance is
 * created lazily and loaded on first use, and every static accessor reads through it.
 * IstInitialisiert reports which basic setting is still missing before a connection is attempted.
 */
using System;
using ObbeNex.Data;
using ObbeNex.Base;

namespace WebServerBase.Zugangsdaten
{
  public class CZugangsdaten : CAppProperties
  {
    private CAppPropertyInteger m_PropVerbindungsTyp;
    private CAppPropertyString m_PropUrl1;
    private CAppPropertyString m_PropUrl2;
    private CAppPropertyString m_PropUrl1ZertifikatFingerprint;
    private CAppPropertyString m_PropUrl2ZertifikatFingerprint;
    private CAppPropertyString m_PropLogin;
    private CAppPropertyString m_PropPassword;

    /// <summary>
    /// The enum is persisted as its integer value under key "T".
    /// </summary>
    public T_VerbindungsTyp m_VerbindungsTyp { get { return (T_VerbindungsTyp)(m_PropVerbindungsTyp.m_Value); } set { m_PropVerbindungsTyp.m_Value = (int)value; } }
    public string m_Url1 {  get { return m_PropUrl1.m_Value; } set { m_PropUrl1.m_Value = value; } }
    public string m_Url2 { get { return m_PropUrl2.m_Value; } set { m_PropUrl2.m_Value = value; } }
    public string m_Url1ZertifikatFingerprint {  get { return m_PropUrl1ZertifikatFingerprint.m_Value; } set { m_PropUrl1ZertifikatFingerprint.m_Value = value; } }
    public string m_Url2ZertifikatFingerprint { get { return m_PropUrl2ZertifikatFingerprint.m_Value; } set { m_PropUrl2ZertifikatFingerprint.m_Value = value; } }
    public string m_Login { get { return m_PropLogin.m_Value; } set { m_PropLogin.m_Value = value; } }
    public string m_Password { get { return m_PropPassword.m_Value; } set { m_PropPassword.m_Value = value; } }

    public static bool IstVerbindungsTypMobilKonverter { get { return GetVerbindungsTyp() == T_VerbindungsTyp.MobilKonverter; } }
    public static bool IstVerbindungsTypWebServer { get { return GetVerbindungsTyp() == T_VerbindungsTyp.WebServer; } }

    /// <summary>
    /// The Lazy&lt;T&gt; created from a factory runs CreateCurrent once even under concurrent
    /// access, so the stored values are loaded only on first use of Current.
    /// </summary>
    private static Lazy<CZugangsdaten> _Current = new Lazy<CZugangsdaten>(CreateCurrent);

    public static CZugangsdaten Current { get { return _Current.Value; } }

    private static CZugangsdaten CreateCurrent()
    {
      CZugangsdaten ergebnis = new CZugangsdaten();
      ergebnis.LoadNow();
      return ergebnis;
    }

    public static T_VerbindungsTyp GetVerbindungsTyp()
    {
      return Current.m_VerbindungsTyp;
    }

    public static string GetURL1()
    {
      return Current.m_Url1;
    }

    public static string GetURL2()
    {
      return Current.m_Url2;
    }

    public static string GetURL1ZertifikatFingerprint()
    {
      return Current.m_Url1ZertifikatFingerprint;
    }

    public static string GetURL2ZertifikatFingerprint()
    {
      return Current.m_Url2ZertifikatFingerprint;
    }

    public static string GetLogin()
    {
      return Current.m_Login;
    }

    public static string GetPassword()
    {
      return Current.m_Password;
    }

    /// <summary>
    /// Private, so CreateCurrent is the only place an instance is made. The property objects
    /// register themselves with this instance under their keys and defaults.
    /// </summary>
    private CZugangsdaten() : base("ZgnData")
    {
      m_PropVerbindungsTyp = new CAppPropertyInteger(this, "T", 0);
      m_PropUrl1 = new CAppPropertyString(this, "U1", "");
      m_PropUrl2 = new CAppPropertyString(this, "U2", "");
      m_PropUrl1ZertifikatFingerprint = new CAppPropertyString(this, "U1ZF", "");
      m_PropUrl2ZertifikatFingerprint = new CAppPropertyString(this, "U2ZF", "");
      m_PropLogin = new CAppPropertyString(this, "Usr", "");
      m_PropPassword = new CAppPropertyString(this, "Pwd", "");
    }

    /// <summary>
    /// An unknown type fails first. A web-server connection also needs URL1, while other types pass
    /// even with an empty URL.
    /// </summary>
    public static CSuccessResult IstInitialisiert()
    {
      if (GetVerbindungsTyp() == T_VerbindungsTyp.Unbekannt)
        return CSuccessResult.Fehler("Bitte zunächst Verbindungstyp konfigurieren.");
      if ( IstVerbindungsTypWebServer && string.IsNullOrEmpty( GetURL1() ) )
        return CSuccessResult.Fehler("Es wurde die URL zum Daten-Server noch nicht initialisiert.");

      return CSuccessResult.OK();
    }
  }
}
