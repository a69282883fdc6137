using ObbeNex.Pages;

namespace ObbeNex.Base
{
    /// <summary>
    /// Einfache Ergebnisklasse für die Rückgabe von Erfolg, Fehlermeldungen und Erfolgsmeldungen.
    /// </summary>
    public class CSuccessResult
    {
        /// <summary>
        /// Gibt an, ob die Operation erfolgreich war.
        /// </summary>
        public bool bSuccess;

        /// <summary>
        /// Enthält eine Fehlermeldung, falls die Operation fehlgeschlagen ist.
        /// </summary>
        public string? Fehlermeldung;

        /// <summary>
        /// Enthält eine Erfolgsmeldung, falls die Operation erfolgreich war.
        /// </summary>
        public string? SuccessMeldung;

        /// <summary>
        /// Konstruktor zum Erstellen eines Success- oder Fehlerobjekts.
        /// </summary>
        public CSuccessResult(bool _bSuccess, string? _Fehlermeldung, string? _SuccessMeldung)
        {
            bSuccess = _bSuccess;
            Fehlermeldung = _Fehlermeldung;
            SuccessMeldung = _SuccessMeldung;
        }

        /// <summary>
        /// Prüft, ob ein Ergebnisobjekt auf Erfolg hinweist.
        /// </summary>
        public static bool Success(CSuccessResult? Result)
        {
            // A null result counts as failure.
            return Result != null && Result.bSuccess;
        }

        /// <summary>
        /// Sucht einen passenden Text für die Benutzeranzeige.
        /// Muss nicht erfolgreich sein
        /// </summary>
        public static string GetFehlermeldung(CSuccessResult? Result)
        {
            // Returns display text even on success, so callers can show it without checking first.
            string FehlerText;
            if (Result != null)
            {
                if (Result.bSuccess)
                {
                    FehlerText = "erfolgreich";
                }
                else
                {
                    FehlerText = Result.Fehlermeldung;
                    if (string.IsNullOrEmpty(FehlerText))
                    {
                        FehlerText = "<unbekannter Fehler>";
                    }
                }
            }
            else
            {
                FehlerText = "<kein Ergebnis>";
            }
            return FehlerText;
        }

        /// <summary>
        /// Zeigt den Text des Ergebnisses in einem Dialog an.
        /// </summary>
        public static async Task ShowFehlermeldung(CSuccessResult? Result, Page page)
        {
            string FehlerText = GetFehlermeldung(Result);
            await page.DisplayAlert("Achtung", FehlerText, "OK");
        }

        /// <summary>
        /// Erzeugt ein Ergebnis für "noch nicht implementierte" Funktionen. 
        /// Sollte in der Version bei Auslieferung nicht mehr vorkommen.
        /// </summary>
        public static CSuccessResult ToDo(string Zusatz = "")
        {
            return new CSuccessResult(false, "ToDo " + Zusatz, null);
        }

        /// <summary>
        /// Erfolgreiches Ergebnis, optional mit Erfolgsmeldung.
        /// </summary>
        public static CSuccessResult OK(string? _SuccessMeldung = null)
        {
            // Success carries an empty error text instead of null.
            return new CSuccessResult(true, "", _SuccessMeldung);
        }

        /// <summary>
        /// Fehlerergebnis mit gegebener Fehlermeldung.
        /// </summary>
        public static CSuccessResult Fehler(string Text)
        {
            return new CSuccessResult(false, Text, null);
        }

        /// <summary>
        /// Fehlerergebnis mit formatierter Fehlermeldung.
        /// </summary>
        public static CSuccessResult Fehler(string format, params object[] args)
        {
            // Throws FormatException if the format does not fit the arguments.
            return Fehler(string.Format(format, args));
        }

        /// <summary>
        /// Fehlerergebnis auf Basis einer Exception.
        /// </summary>
        public static CSuccessResult Fehler(string Text, Exception e)
        {
            return Fehler(Text + "\n" + e.Message);
        }

        public static async Task ShowSuccessToast(CSuccessResult? result, PageBaseWithProgress Parent)
        {
            // Nothing is shown for failures or for a success without a message.
            if (!Success(result))
            {
                return;
            }
            if (string.IsNullOrEmpty(result.SuccessMeldung))
            {
                return;
            }
            await Parent.DisplayAlert("Information", result.SuccessMeldung, "OK");
        }
    }
}
