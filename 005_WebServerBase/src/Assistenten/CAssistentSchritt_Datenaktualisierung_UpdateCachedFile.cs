/*
 * A wizard step that refreshes one cached web server document without access rights. It adds a
 * single CDatenaktualisierung_UpdateCachedFile, built from the stored document name and cache
 * type, to the task list and keeps a reference to it for subclasses.
 */
using ObbeNex.AssistentBase;
using ObbeNex.Base;
using ObbeNex.Controls;
using System;
using System.Collections.Generic;
using Microsoft.Maui.Devices;
using WebServerBase.Datenaktualisierung;
using System.Threading.Tasks;

namespace WebServerBase.Assistenten
{
public class CAssistentSchritt_Datenaktualisierung_UpdateCachedFile : CAssistentSchritt_Datenaktualisierung
{
  protected CDatenaktualisierung_UpdateCachedFile m_Datenaktualisierung_UpdateCachedFile;
  protected string m_Dokument;
  protected string m_CacheType;

  /// <summary>
  /// Zugriff auf die Datei "_Dokument" im WebServer
  /// </summary>
  public CAssistentSchritt_Datenaktualisierung_UpdateCachedFile(string _Dokument, string _CacheType, CAssistentMainPage _Parent) : base(_Parent, "Aktualisiere Datei")
  {
    m_Dokument = _Dokument;
    m_CacheType = _CacheType;
  }

  /// <summary>
  /// ohne Zugangsrecht
  /// </summary>
  public override bool MitZugangsrecht()
  {
    return false;
  }

  /// <summary>
  /// Baut die Task-Liste auf
  /// </summary>
  protected override void AppendAktualisierungen(List<CDatenaktualisierungBase> Array)
  {
    Array.Add(m_Datenaktualisierung_UpdateCachedFile = new CDatenaktualisierung_UpdateCachedFile(m_Dokument, m_CacheType, this));
  }
}
}
