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
        // Default names used by the area list; aliases of the three stored values above.
        LoginNoEncrypt = Always, LoginMitPassword = Always, NoLogin = NotMetered,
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
        Cancelled,
        // Other names for the states above (same values, so comparisons and switches stay right).
        Erfolgreich = Abgeschlossen,
        Error = Fehler,
        Ready = WarteAufStart,
        OutdatedNoErrorMessage = ZugangsRechtFehlt
    }
}
