using ObbeNex.Base;
using ObbeNex.Pages;
using ObbeNex.Download;
using Microsoft.Maui.ApplicationModel;
using Microsoft.Maui.Controls;
using Microsoft.Maui.Devices;
using Microsoft.Maui.Networking;
using WebServerBase.Zugriffsrechte;

namespace WebServerBase.Datenaktualisierung
{
    /// <summary>
    /// FirstValue and LastValue alias Never and NotMetered, giving the range for iterating over
    /// settings.
    /// </summary>
    public enum T_DatenaktualisierungNetworkTyp
    {
        Never, Always, NotMetered,
        FirstValue = 0, LastValue = 2,
    }

    /// <summary>
    /// Order matters if states are compared or stored as numbers; append new states at the end.
    /// </summary>
    public enum T_DatenaktualisierungStatus
    {
        WarteAufStart,
        InArbeit,
        ZugangsRechtFehlt,
        BeendetDaMetered,
        BeendetDaAusgeschaltet,
        Fehler,
        Abgeschlossen,
        Cancelled
    }
}
