/*
 * Registers the absences data updates with the generic direct-update flow. The file list update is
 * created first and handed to the file content update, and both are appended to the caller's list
 * in that order. The data state info is the shared current instance.
 */
using System.Collections.Generic;
using PelbeRen.Base;
using PelbeRen.Datenaktualisierung;
using ObbeNex.Base;
using WebServerBase.Assistenten;
using WebServerBase.Datenaktualisierung;

namespace PelbeRen.Abwesenheiten.Datenaktualisierung;

public class CAktualisierungDirect_Abwesenheiten : PelbeRen.Datenaktualisierung.CAktualisierungDirect
{
    public CAktualisierungDirect_Abwesenheiten()
    {

    }
    public static  void AddTo ( CAssistentSchritt_DatenaktualisierungBase AssistentSchritt,List<CDatenaktualisierungBase> Liste)
    {
        var d=new CDatenaktualisierung_Dateiliste_Abwesenheiten ( AssistentSchritt);
        // The content update is given d, which ties it to this file list update.
        var c=new CDatenaktualisierung_DateiContent_Abwesenheiten (AssistentSchritt, d );
        Liste.Add(d);
        Liste.Add(c);
    }
    protected override void AddAktualisierungen   (CAssistentSchritt_DatenaktualisierungBase AssistentSchritt,List<CDatenaktualisierungBase> Liste)
    {
        AddTo(AssistentSchritt,Liste);
    }
    protected override CInfoUeberDatenstandBase GetInfoUeberDatenstand(  )
    {
        return CInfoUeberDatenstand.Current;
    }
}
