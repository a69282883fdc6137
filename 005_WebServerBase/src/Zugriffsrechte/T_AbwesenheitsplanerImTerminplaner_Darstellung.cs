/*
 * Four display settings valued 0 to 3, plus longer names that are aliases of the same values, so
 * either name compares equal and selects the same switch case.
 */
using Microsoft.Maui.Graphics;
using ObbeNex;

namespace WebServerBase.Zugriffsrechte
{
    public enum T_AbwesenheitsplanerImTerminplaner_Darstellung
    {
        Keine = 0,
        AlleEigene = 1,
        WennImPlanerAnzeigen = 2,
        Alle = 3,
        // Names the appointment planner uses; aliases of the values above.
        NichtImTerminplanerAnzeigen = Keine,
        AbsenzenNurBeiBetroffenerPersonImTerminplanerAnzeigen = AlleEigene,
        AbsenzenNachEinstellungAnzeigen = WennImPlanerAnzeigen,
        AlleAbsenzenInTerminplanerAnzeigen = Alle
    }
}
