/*
 * Registers CSpecialAnruflisteFeatures_MAUI as the MSpecialPlattformMAUI implementation only when
 * none is registered yet, so a second activity creation keeps the first registration.
 */
using static PlattformSpecific.Android.CGlobalContextVerwaltung_Android;

namespace MFAnrufliste.Droid.Base;

public class CSpecialAnruflisteFeatures_Android
{
    static public void InitGlobalBeiBedarf()
    {
        if (!MSpecialPlattformMAUI.HasPlattformImplementierung())
        {
            MSpecialPlattformMAUI.InitPlattform(new MFAnrufliste.CSpecialAnruflisteFeatures_MAUI());
        }
    }
}

#pragma warning restore CA1416 // Plattformkompatibilität überprüfen
