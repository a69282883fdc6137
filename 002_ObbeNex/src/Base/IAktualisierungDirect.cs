/*
 * Contract for an update job that can be started with an optional progress page, checked for
 * readiness, and asked for item counts.
 */
using ObbeNex.Pages;

namespace ObbeNex.Base;

public interface IAktualisierungDirect
{
    Task Starten(PageBaseWithProgress? Parent, bool _bResetAll, bool _bIgnoreMeteredOderAusgeschaltet);

    bool KannAktualisieren();

    void GetCount(out int CountGesamt, out int CountMetered, out int CountgenerellAusgeschaltet);
}
