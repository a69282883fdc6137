/*
 * Collects static helpers for a .NET MAUI app. They build buttons, labels, entries, editors and
 * image shortcuts with shared font sizes and colors, parse numbers whether they use a dot or a
 * comma, and format numbers German-style through cached NumberFormatInfo objects. They also
 * validate input into CSuccessResult messages, assemble strings, sort timestamped items and
 * normalize units of measure. There is no instance state; GetNumberFormatInfo lazily fills two
 * static lists, which FormatLocale and every formatting helper above it then read. Validation runs
 * from GetMinMaxValue_* through parsing into DDX_* and the GetFehler_* message builders, and unit
 * handling chains GetMassNummer, GetGeneralisierteMasseinheit and CompareMasseinheit.
 */
using ObbeNex.Base.Formel;
using ObbeNex.Controls;
using System.Globalization;
using Microsoft.Maui.Graphics;

namespace ObbeNex.Base
{
    public class CCommon
    {
        /// <summary>
        /// Dot as the decimal separator with an empty group separator; GetValueFromString tries it
        /// first, so "-2.5" parses here as -2.5.
        /// </summary>
        public static NumberFormatInfo numberFormatInfo_Punkt = new System.Globalization.NumberFormatInfo
        {
            NumberDecimalSeparator = ".",
            NegativeSign = "-",
            NumberNegativePattern = 1,
            NumberGroupSeparator = "",
        };

        /// <summary>
        /// Same as the dot format but with a comma as the decimal separator. GetNumberFormatInfo
        /// also clones it as the template for formats without thousands grouping, so "1234,50" is
        /// produced rather than "1.234,50".
        /// </summary>
        public static NumberFormatInfo numberFormatInfo_Komma = new System.Globalization.NumberFormatInfo
        {
            NumberDecimalSeparator = ",",
            NegativeSign = "-",
            NumberNegativePattern = 1,
            NumberGroupSeparator = "",
        };

        /// <summary>
        /// Runtime culture data for de-DE, used as the clone template when thousands grouping is
        /// wanted and as the last parsing attempt.
        /// </summary>
        public static NumberFormatInfo numberFormatInfo_deDE = new System.Globalization.CultureInfo("de-DE").NumberFormat;

        /// <summary>
        /// Cache of formats without grouping, where the entry at index n has n decimal digits;
        /// GetNumberFormatInfo grows it on demand and never shrinks it.
        /// </summary>
        private static List<System.Globalization.NumberFormatInfo> m_Liste_NumberFormatInfo_OhneTausender = new List<System.Globalization.NumberFormatInfo>();
        /// <summary>
        /// Same cache as the list above, but cloned from the de-DE format, so the numbers include
        /// thousands separators.
        /// </summary>
        private static List<System.Globalization.NumberFormatInfo> m_Liste_NumberFormatInfo_MitTausender = new List<System.Globalization.NumberFormatInfo>();

        public const string StarteMFAnrufliste = "de.belnera.MFAnrufliste.StarteMFAnrufliste";

        /// <summary>
        /// Only a leading sign and a decimal point are allowed. Leading or trailing whitespace,
        /// exponents and thousands separators make parsing fail, so "1.234,5" is rejected by all
        /// three formats in GetValueFromString.
        /// </summary>
        public const NumberStyles NumberStyle = System.Globalization.NumberStyles.AllowLeadingSign | System.Globalization.NumberStyles.AllowDecimalPoint;

        // Texte der Buttons in der Anwendung
        public const string m_strCancelIcon = "links.png";
        public const string m_strCancelIconBlueOnWhite = "abbrechen_blueonwhite.png";
        public const string m_strSchliessenIcon = "links.png";
        public const string m_strLastIcon = "links.png";
        public const string m_strNextIcon = "rechts.png";
        public const string m_strFertigIcon = "ok.png";
        public const string m_strFertigIconBlueOnWhite = "Ok_blue.png";
        public const string m_strSuchenIconNebenEingabezeile = "suchen_2.png";
        public const string m_strSuchenIconFuerWerkzeugleiste = "suchen.png";
        public const string m_strMenuIcon = "menu.png";
        public const string m_strBearbeitenIcon = "options.png";
        public const string m_strBearbeitenIconWhite = "options_white.png";
        public const string m_strSaveIcon = "speichern.png";
        public const string m_strTabFilterIcon = "Filter.png";
        public const string m_strTabDatenIcon = "daten.png";
        public const string m_strTabUeberblickIcon = "uebersicht.png";
        public const string m_strMonat = "monat.png";
        public const string m_strNeuesDokumentIcon = "neu.png";
        public const string m_DefaultTextKeineDaten = "Keine Daten gefunden";
        public const string m_strZoomInIcon = "zoom_in.png";
        public const string m_strZoomOutIcon = "zoom_out.png";
        public const string m_strBemassungIcon = "bemassung.png";
        public const string m_strBemassungAllIcon = "bemassung_all.png";
        public const string m_strGPS = "gps.png";
        public const string m_strGPSBlueOnWhite = "gps_blue.png";
        public const string m_strAktualisierenBlueOnWhite = "aktualisieren_blueonwhite.png";
        public const string m_strAktualisierenWhiteOnTransparent = "aktualisieren_whiteontransparent.png";
        public const string m_strEmptyIcon = "empty.png";
        public const string m_strPhotoWhite = "foto_white.png";
        public const string m_strMicrophoneWhite = "microphone_white.png"; 
        public const string m_strMusic = "ic_music.png";
        public const string m_strFarbeWaehlen = "ic_choose_color.png";
        public const string m_strPen = "ic_edit.png";
        public const string m_strEraser = "ic_eraser.png";
        public const string m_strPenUnterschrift = "signature.png";
        public const string m_strIconCrop = "CropIconWhite.png";
        public const string m_strIconResize = "ResizeWhite.png";
        public const string m_strIMailAntworten = "ic_imailantw.png";
        public const string m_strIMailWeiterleiten = "ic_imailweiter.png";
        public const string m_strIMailGesendetUndBereitsGelesen = "ic_imailgesendethaberueck.png";
        public const string m_strIMailGesendetUndNochNichtGelesen = "ic_imailgesendetwarteaufrueck.png";
        public const string m_strIMailGelesen = "ic_imailgelesen.png";
        public const string m_strIMailUngelesen = "ic_imailungelesennormal.png";
        public const string m_strHabeDateianhang = "ic_dateianhang.png";
        public const string m_strNeu = "plus.png";
        public const string m_strAlle = "alle.png";
        public const string m_strIch = "ich.png";
        public const string m_strHeute = "Heute.png";
        public const string m_strDelete = "trash.png";
        public const string m_strWarnungWeissesDreieck = "warnung_weiss.png";
        public const string m_strWarnungBlauesDreieck = "warnung.png";
        public const string m_strDirectoryIcon = "directory.png";
        public const string m_strKeyboardIcon = "tastatur.png";
        public const string m_strScrollingIcon = "scrollrad.png";
        public const string m_strNoFilter = "NoFilter.png";
        public const string m_strGallerie = "gallerie.png";
        public const string m_strText = "Text.png";
        public const string m_strSkizze = "skizze.png";
        public const string m_strMoveIcon = "move_main.png";
        /// <summary>
        /// These two values, like the "no data" and "all" texts nearby, are plain display texts
        /// rather than image file names.
        /// </summary>
        public const string m_strInternBeteiligte = "Interne";
        public const string m_strExternBeteiligte = "Externe";
        public const string m_strUndo = "undo.png";
        public const string m_strKey = "key.png";
        public const string m_strWinkel = "winkel.png";
        public const string m_strWinkelHorizVert = "winkel_horiz_vert.png";
        public const string m_strRechterWinkel = "winkel_rechtw.png";
        /// <summary>
        /// Both this constant and the next one name the same image file.
        /// </summary>
        public const string m_strImageConfiguration = "img_convul.png";
        public const string m_strImageConvultion = "img_convul.png";
        public const string m_strInformation = "information.png";
        public const string m_Auge_Schwarz_An = "auge_schwarz_an.png";
        public const string m_Auge_Schwarz_Aus = "auge_schwarz_aus.png";
        public const string m_Auge_Weiss_An = "auge_weiß_an.png";
        public const string m_Auge_Weiss_Aus = "auge_weiß_aus.png";
        public const string m_strWichtigeInformationAnAnwenderIcon = "Glocke.png";
        public const string m_strFilmKlappe = "Film.png";
        public const string DefaultFilterText_Alles = "Alles";


        /// <summary>
        /// Recomputed on every read by CProgrammKonfigurationBase.GetAnzeigeGroesse from the base
        /// value 16; the result is not cached here.
        /// </summary>
        public static int DefaultCtrlFontSize
        {
            get { return CProgrammKonfigurationBase.GetAnzeigeGroesse(16); }
        }

        public static int DefaultIconSize
        {
            // Same pattern as the font size, with 48 as the base value; CreateTextLabelButton uses
            // it as the label height.
            get { return CProgrammKonfigurationBase.GetAnzeigeGroesse(48); }
        }

        public static int DefaultListViewIconSize
        {
            // Eighty percent of the control font size, truncated; a font size of 16 gives 12.8,
            // which becomes 12.
            get { return (int)(0.8 * DefaultCtrlFontSize); }
        }

        /// <summary>
        /// Indexed by GetMassNummer minus one, so the order must match the numbers 1 to 8 returned
        /// there: 1 gives "m", 2 gives "m²", and 8 gives "Eim".
        /// </summary>
        static List<string> EinheitenStringArray = new List<string>
        {
            "m",
            "m²",
            "m³",
            "Std",
            "Stk",
            "kg",
            "Tag",
            "Eim"
        };

        public static string m_strNonBreakingSpace
        {
            // Unicode code point 160, the no-break space, built on each read.
            get { return char.ConvertFromUtf32(160); }
        }


        // Effekt ähnlich wie beim Button-Klick
        public static async Task ShowPress(View vw)
        {
            // The anchor is moved just off center before scaling, and it stays changed on the view
            // after the animation ends.
            vw.AnchorX = 0.48;
            vw.AnchorY = 0.48;
            // Schrumpfen
            await vw.ScaleTo(0.8, 50, Easing.Linear);
            // Shrink, pause and regrow take about 200 ms together, and callers that await this
            // method, such as CreateTapGesture, run their action only afterwards.
            await Task.Delay(100);
            // Wieder aufblasen
            await vw.ScaleTo(1, 50, Easing.Linear);
        }

        // Hinzufügen einer Tap-geste
        public static void AddTapGesture(View vw, Action execute, Func<bool> IsCurrentlyEnabled=null)
        {
            // Register das Ereignis mit einem Command ....
            vw.GestureRecognizers.Add(CreateTapGesture(vw, execute, IsCurrentlyEnabled));
        }

        /// <summary>
        /// Builds the recognizer but does not attach it; vw serves only as the target of the press
        /// animation. The enabled check runs on each tap rather than at creation, so a predicate
        /// that returns false makes the tap do nothing, with no animation.
        /// </summary>
        public static TapGestureRecognizer CreateTapGesture(View vw, Action execute, Func<bool> IsCurrentlyEnabled = null)
        {
            return new TapGestureRecognizer
            {
                Command = new Command(async () =>
                {
                    // A null predicate means the tap is always handled.
                    if ((IsCurrentlyEnabled == null) || (IsCurrentlyEnabled.Invoke()))
                    {
                        await ShowPress(vw);
                        // execute may be null, in which case only the animation plays.
                        execute?.Invoke();
                    }
                })
            };
        }

        // Button erstellen
        public static Button CreateButton(string ctrlText, Action cmd=null)
        {
            // The command is attached only when an action is given, so a button created without
            // one does nothing when pressed.
            Button x = new Button()
            {
                Text = ctrlText,
                FontSize = DefaultCtrlFontSize,
                TextColor = MFColors.m_BtnText,
                BackgroundColor = MFColors.m_BtnBk,
            };
            if (cmd != null)
            {
                x.Command = new Command(cmd);
            }
            return x;
        }

        // ShortcutImage erstellen
        public static CShortcutImage CreateShortcutImage(string _ImgRes, Action cmd)
        {
            // A null action becomes a null Command rather than a command that does nothing, then
            // the Command overload does the work.
            return CreateShortcutImage(_ImgRes, cmd==null?null:new Command(cmd));
        }

        public static CShortcutImage CreateShortcutImage(ImageSource _ImgRes, Action cmd)
        {
            return CreateShortcutImage(_ImgRes, cmd == null ? null : new Command(cmd));
        }

        public static CShortcutImage CreateShortcutImage(string _ImgRes, Command cmd=null)
        {
            // This overload passes the file name to SetShortcutImage, while the ImageSource
            // overload sets Source directly.
            CShortcutImage x = new CShortcutImage()
            {
                BackgroundColor = MFColors.m_MFBlau,
            };
            x.SetShortcutImage(_ImgRes);
            x.Command = cmd;
            return x;
        }

        public static CShortcutImage CreateShortcutImage(ImageSource _ImgRes, Command cmd = null)
        {
            CShortcutImage x = new CShortcutImage()
            {
                BackgroundColor = MFColors.m_MFBlau,
                Source = _ImgRes,
                Command = cmd
            };
            return x;
        }

        /// <summary>
        /// Linear scan; Text is added only if CCompare.CompareNoCase finds no existing entry equal
        /// to it, which keeps the list free of entries differing only by case.
        /// </summary>
        public static void AddIfNotExist_IgnoreCase(List<string> Array, string Text)
        {
            foreach (string s in Array)
            {
                if (CCompare.CompareNoCase(s, Text) == 0)
                {
                    return;
                }
            }
            Array.Add(Text);
        }

        // Label erstellen
        public static CLabel CreateLabel(string ctrlText = "")
        {
            // A bold variant of CreateTextLabel with the same size and colors.
            CLabel lbl = CreateTextLabel(ctrlText);
            lbl.FontAttributes = FontAttributes.Bold;
            return lbl;
        }

        // Label erstellen
        public static CLabel CreateTextLabel(string ctrlText = "")
        {
            CLabel lbl = new CLabel
            {
                Text = ctrlText,
                FontSize = (double)DefaultCtrlFontSize,
                TextColor = MFColors.m_ColorForeground,
                BackgroundColor = MFColors.m_ColorWindowBackground
            };
            return lbl;
        }

        // Label erstellen
        public static CLabel CreateTextLabel(CFormattedString ctrlText)
        {
            CLabel lbl = new CLabel
            {
                FormattedText = ctrlText.m_FormattedString,
                FontSize = (double)DefaultCtrlFontSize,
                TextColor = MFColors.m_ColorForeground,
                BackgroundColor = MFColors.m_ColorWindowBackground
            };
            return lbl;
        }

        // Label erstellen
        public static LabelButton CreateTextLabelButton(string ctrlText = "", Action cmd = null)
        {
            // The height comes from the icon size and the text is centered vertically, so a row of
            // these lines up with shortcut images.
            LabelButton lbl = new LabelButton
            {
                Text = ctrlText,
                FontSize = (double)DefaultCtrlFontSize,
                TextColor = MFColors.m_ColorForeground,
                BackgroundColor = MFColors.m_ColorWindowBackground,
                HeightRequest = DefaultIconSize,
                VerticalOptions = LayoutOptions.FillAndExpand,
                VerticalTextAlignment = TextAlignment.Center,
            };
            if (cmd != null)
            {
                lbl.Command = new Command(cmd);
            }
            return lbl;
        }


        public static CMyEntry CreateEntry(string ctrlText = "")
        {
            // The placeholder uses the same color as the text.
            CMyEntry ctrl = new CMyEntry
            {
                Text = ctrlText,
                FontSize = DefaultCtrlFontSize,
                TextColor = MFColors.m_ColorForeground,
                PlaceholderColor = MFColors.m_ColorForeground,
                BackgroundColor = MFColors.m_ColorWindowBackground,
            };
            ctrl.HorizontalOptions = LayoutOptions.FillAndExpand;
            return ctrl;
        }

        public static Editor CreateEditor(string ctrlText = "")
        {
            Editor ctrl = new Editor();
            ctrl.Text = ctrlText;
            ctrl.FontSize = CCommon.DefaultCtrlFontSize;
            ctrl.TextColor = MFColors.m_ColorForeground;
            ctrl.BackgroundColor = MFColors.m_ColorWindowBackground;
            ctrl.HorizontalOptions = LayoutOptions.FillAndExpand;
            ctrl.VerticalOptions = LayoutOptions.FillAndExpand;
            return ctrl;
        }

        public static CMyEditorMantel CreateMyEditor(string ctrlText = "")
        {
            // The wrapper is returned, but every property is set on the inner view obtained
            // through GetView().
            CMyEditorMantel ctrl = new CMyEditorMantel();
            ctrl.GetView().Text = ctrlText;
            ctrl.GetView().FontSize = CCommon.DefaultCtrlFontSize;
            ctrl.GetView().TextColor = MFColors.m_ColorForeground;
            ctrl.GetView().BackgroundColor = MFColors.m_ColorWindowBackground;
            ctrl.GetView().HorizontalOptions = LayoutOptions.FillAndExpand;
            ctrl.GetView().VerticalOptions = LayoutOptions.FillAndExpand;
            return ctrl;
        }

        // Erstes Vorkommen von Text in String finden; -1 wenn nicht vorhanden
        public static int stristr(string strA, string strB)
        {
            // Culture-aware and case-insensitive; an empty strB yields 0, so Contains reports true
            // for it.
            return strA.IndexOf(strB, StringComparison.CurrentCultureIgnoreCase);
        }

        public static bool Contains(string strA, string strB)
        {
            return stristr(strA, strB) >= 0;
        }

        /// <summary>
        /// Unlike the two-string overload, this checks for an entry equal to the whole of Text, not
        /// a substring; bIgnoreCase only picks between the two current-culture comparisons.
        /// </summary>
        public static bool Contains(List<string> strArray, string Text, bool bIgnoreCase=true)
        {
            foreach (string x in strArray)
            {
                if (x.Equals(Text, bIgnoreCase?StringComparison.CurrentCultureIgnoreCase:StringComparison.CurrentCulture))
                {
                    return true;
                }
            }
            return false;
        }

        // Convert
        // Egal ob Punkt oder Komma, man bekommt die Zahl unabhängig von den lokalen Einstellungen
        public static bool GetValueFromString(string Val, out double v)
        {
            // Attempts run in a fixed order, dot before comma, so the first format that accepts
            // the whole string decides; "1,5" fails the dot format and parses as 1.5 with the
            // comma format.
            if (double.TryParse(Val, CCommon.NumberStyle, numberFormatInfo_Punkt, out v)) return true;
            if (double.TryParse(Val, CCommon.NumberStyle, numberFormatInfo_Komma, out v)) return true;
            if (double.TryParse(Val, CCommon.NumberStyle, numberFormatInfo_deDE, out v)) return true;
            // On failure v is reset to 0, so callers reading the out value get zero rather than a
            // partial result.
            v = 0;
            return false;
        }

        public static double strtodGlobal(string Val, out bool Fehler)
        {
            // Returns 0 both for "0" and for unparsable text, so only Fehler tells the two apart.
            return (Fehler = !GetValueFromString(Val, out var v)) ? 0 : v;
        }

        public static double strtodGlobal(string Val)
        {
            return strtodGlobal(Val, out var _);
        }

        public static bool strtodFormel(string Text, out double Result, out string Fehlermeldung)
        {
            // A new CFormelBerechnungClass is created on each call, so no state carries over
            // between calls.
            CFormelBerechnungClass frml = new CFormelBerechnungClass();
            return frml.strtodFormel(Text, out Result, out Fehlermeldung);
        }

        public static double strtodFormel(string Text)
        {
            CFormelBerechnungClass frml = new CFormelBerechnungClass();
            return frml.strtodFormel(Text);
        }

        // Centralize Error Messages
        private static CSuccessResult GetFehler_WertNichtZwischenMinMax(string strMinVal, string strMaxVal, string ZusatzTitel = "")
        {
            // Builds the range message; with ZusatzTitel "Breite", Min 0 and Max 100 it reads:
            // Bitte geben Sie einen Wert "Breite" zwischen 0 und 100 ein.
            string title = "Bitte geben Sie einen Wert";
            if (!string.IsNullOrWhiteSpace(ZusatzTitel))
            {
                title += " \"" + ZusatzTitel + "\"";
            }
            title += string.Format(" zwischen {0} und {1} ein.", strMinVal, strMaxVal);
            return CSuccessResult.Fehler(title);
        }

        public static CSuccessResult DDX_Double(double Val, double MinVal, double MaxVal, string ZusatzTitel = "")
        {
            // Both bounds are inclusive, so Val equal to MinVal or MaxVal passes; the bounds are
            // printed with current-culture formatting.
            if ((Val < MinVal) || (Val > MaxVal))
            {
                return GetFehler_WertNichtZwischenMinMax(string.Format("{0}", MinVal), string.Format("{0}", MaxVal), ZusatzTitel);
            }
            return CSuccessResult.OK();
        }

        public static CSuccessResult DDX_Int(int Val, int MinVal, int MaxVal, string ZusatzTitel = "")
        {
            if ((Val < MinVal) || (Val > MaxVal))
            {
                return GetFehler_WertNichtZwischenMinMax(string.Format("{0}", MinVal), string.Format("{0}", MaxVal), ZusatzTitel);
            }
            return CSuccessResult.OK();
        }

        public static CSuccessResult DDV_Masseinheit(string Masseinheit)
        {
            if (string.IsNullOrEmpty(Masseinheit))
            {
                return GetFehler_WertEingabeFehlt("\"Maßeinheit\"");
            }
            // Only the first character is checked; "2m" or ",5" are rejected, while "m2" passes.
            char c = Masseinheit[0];
            if (((c >= '0') && (c <= '9')) || (c == '.') || (c == ','))
            {
                return CSuccessResult.Fehler(string.Format("\"{0}\" ist keine Maßeinheit.", Masseinheit));
            }
            return CSuccessResult.OK();
        }

        // Centralize Error Messages
        public static CSuccessResult GetFehler_WertEingabeFehlt(string ZusatzTitel = "")
        {
            string title = "Bitte geben Sie einen Wert";
            if (!string.IsNullOrWhiteSpace(ZusatzTitel))
            {
                title += " \"" + ZusatzTitel + "\"";
            }
            title += " ein.";
            return CSuccessResult.Fehler(title);
        }

        public static CSuccessResult GetFehler_WertEingabeFehlerhaft(string ZusatzTitel = "", string ZusatzFehler = "")
        {
            // ZusatzFehler is added on its own line whenever it is not empty, even if it is only
            // whitespace.
            string title = "Der Wert";
            if (!string.IsNullOrWhiteSpace(ZusatzTitel))
            {
                title += " \"" + ZusatzTitel + "\"";
            }
            title += " enthält ungültige Zeichen.";
            if (!string.IsNullOrEmpty(ZusatzFehler))
            {
                title += "\n";
                title += ZusatzFehler;
            }
            return CSuccessResult.Fehler(title);
        }

        public static CSuccessResult GetMinMaxValue_Double(string strVal, double MinVal, double MaxVal, out double Result, string ZusatzTitel="")
        {
            // Checks run in order: missing input, then unparsable input, then the range. When only
            // the range fails, Result still holds the parsed value.
            Result = 0;
            if (string.IsNullOrWhiteSpace(strVal))
            {
                return GetFehler_WertEingabeFehlt(ZusatzTitel);
            }
            if (!GetValueFromString(strVal, out Result))
            {
                return GetFehler_WertEingabeFehlerhaft(ZusatzTitel);
            }
            return DDX_Double(Result, MinVal, MaxVal, ZusatzTitel);
        }

        public static CSuccessResult GetMinMaxValue_Int(string strVal, int MinVal, int MaxVal, out int Result, string ZusatzTitel = "")
        {
            Result = 0;
            if (string.IsNullOrWhiteSpace(strVal))
            {
                return GetFehler_WertEingabeFehlt(ZusatzTitel);
            }
            // Unlike the double variant, integers are parsed with int.TryParse using the current
            // culture, not the dot or comma formats.
            if (!int.TryParse(strVal, out Result))
            {
                return GetFehler_WertEingabeFehlerhaft(ZusatzTitel);
            }
            return DDX_Int(Result, MinVal, MaxVal, ZusatzTitel);

        }

        // Convert Color to Hex
        public static string GetColorAsHexString(Color Value)
        {
            // Channels are scaled from 0..1 to 0..255 and truncated; 0.5 gives 127, which becomes
            // "7F".
            int r = (int)(Value.Red * 255);
            int g = (int)(Value.Green * 255);
            int b = (int)(Value.Blue * 255);
            int a = (int)(Value.Alpha * 255);

            string strFormat = "{0:X2}{1:X2}{2:X2}{3:X2}";

            // The order is alpha, red, green, blue with no leading '#'; opaque red gives
            // "FFFF0000".
            var strHex = string.Format(strFormat, a, r, g, b);

            return strHex;
        }

        public static void AddValue(System.Text.StringBuilder sb, string Title, string Value, string Einheit="")
        {
            // A blank value drops the whole line, title included. Otherwise the output is "Title:
            // Value Einheit" followed by a newline, for example "Länge: 2,50 m\n".
            if (string.IsNullOrWhiteSpace(Value)) return;

            if (!string.IsNullOrWhiteSpace(Title))
            {
                sb.Append(Title);
                sb.Append(": ");
            }
            sb.Append(Value);
            if (!string.IsNullOrWhiteSpace(Einheit))
            {
                sb.Append(" ");
                sb.Append(Einheit);
            }
            sb.Append("\n");
        }

        public static string GetDoubleValue(double Value, int AnzahlNachkommastellen)
        {
            // Comma as the decimal separator with no thousands grouping, so 1234.5 with 2 digits
            // gives "1234,50".
            return FormatLocale(Value, AnzahlNachkommastellen, false);
        }

        public static void AddValue(System.Text.StringBuilder sb, string Title, int Value, string Einheit = "")
        {
            AddValue(sb, Title, string.Format("{0}", Value), Einheit);
        }

        public static void AddValue(System.Text.StringBuilder sb, string Title, double Value, int AnzahlNK, string Einheit = "")
        {
            AddValue(sb, Title, GetDoubleValue(Value, AnzahlNK), Einheit);
        }

        // Icon für Optionenbutton
        public static CShortcutImage CreateOptionButton()
        {
            // The cast picks the Command overload; a bare null would be ambiguous between the
            // Action and Command overloads.
            CShortcutImage taskbarbutton = CreateShortcutImage(
                CBackgroundForegroundDesignModeItem.IstDarkmode()?m_strBearbeitenIconWhite:m_strBearbeitenIcon, (Command)null);
            taskbarbutton.BackgroundColor = Color.FromRgba(1, 1, 1, 0.5);
            // The size is fixed at 48 by 24 and, unlike DefaultIconSize, is not scaled by the
            // configuration.
            taskbarbutton.WidthRequest = 48;
            taskbarbutton.HeightRequest = 24;
            taskbarbutton.HorizontalOptions = LayoutOptions.End;
            taskbarbutton.VerticalOptions = LayoutOptions.Center;
            return taskbarbutton;
        }

        // Diese Funktion liefert einen NumberFormatInfo mit AnzahlNachkommastellen evtl. unter Einbeziehung des Tausenderseparators
        private static NumberFormatInfo GetNumberFormatInfo(int AnzahlNachkommastellen, bool TausenderGruppierung)
        {
            // The two caches are shared static lists, so a format created here is reused by every
            // later call with the same digit count and grouping choice.
            List<System.Globalization.NumberFormatInfo> cDecs = TausenderGruppierung?m_Liste_NumberFormatInfo_MitTausender:m_Liste_NumberFormatInfo_OhneTausender;
            if (AnzahlNachkommastellen<0)
            {
                // A negative digit count falls back to 6 decimal places.
                AnzahlNachkommastellen = 6;
            }
            if (AnzahlNachkommastellen < cDecs.Count)
            {
            }
            else
            {
                // Alle Formate bis einschließlich AnzahlNachkommastellen erzeugen
                NumberFormatInfo numberFormatInfo = TausenderGruppierung?numberFormatInfo_deDE:numberFormatInfo_Komma;
                // Fills every missing index up to the requested one; asking for 3 on an empty
                // cache adds clones with 0, 1, 2 and 3 decimal digits, each set to its own index.
                while (AnzahlNachkommastellen >= cDecs.Count)
                {
                    var n = (NumberFormatInfo)numberFormatInfo.Clone();
                    n.NumberDecimalDigits = cDecs.Count;
                    cDecs.Add(n);
                }
            }
            var s = cDecs[AnzahlNachkommastellen];
            return s;
        }


        public static string FormatLocale(double Value, int AnzahlNachkommastellen, bool TausenderGruppierung = true)
        {
            // The "N" format applies the cached digit count and group separator; 1234.5 with 2
            // digits gives "1.234,50" with grouping and "1234,50" without it.
            return Value.ToString("N", GetNumberFormatInfo(AnzahlNachkommastellen, TausenderGruppierung));
        }

        public static string FormatLocale_OhneNullenAmEnde(double Value, int AnzahlNachkommastellen, bool TausenderGruppierung = true)
        {
            var W = FormatLocale(Value, AnzahlNachkommastellen, TausenderGruppierung);
            var Dezimaltrenner = GetNumberFormatInfo(AnzahlNachkommastellen, TausenderGruppierung).NumberDecimalSeparator;
            // Trimming happens only when a decimal separator is present. Without this check an
            // integer result such as "10" would be trimmed to "1"; with it, "12,50" becomes "12,5"
            // and "12,00" becomes "12".
            if (W.Contains(Dezimaltrenner))
            {
                return W.TrimEnd('0').TrimEnd(Dezimaltrenner.ToCharArray());
            }
            return W;
        }

        // altbekannte Concat-Funktionen
        public static string Concat(IEnumerable<string> Texte, string Trenner)
        {
            System.Text.StringBuilder sb = new System.Text.StringBuilder();
            foreach (string s in Texte)
            {
                // Null or whitespace entries are skipped entirely, and the separator goes only
                // between kept entries; "a", "", "b" with ", " gives "a, b".
                if (!string.IsNullOrWhiteSpace(s))
                {
                    if (sb.Length > 0)
                    {
                        sb.Append(Trenner);
                    }
                    sb.Append(s);
                }
            }
            return sb.ToString();
        }

        public static string Concat(string Trenner, params string[] Texte)
        {
            return Concat(Texte, Trenner);
        }

        public static bool EndsWith(System.Text.StringBuilder sb, string Text)
        {
            // Converts the whole builder to a string on each call, so the cost grows with the
            // builder length.
            return sb.ToString().EndsWith(Text);
        }

        public static void AppendText(System.Text.StringBuilder sb, string Text, string Trenner = "\n")
        {
            if (string.IsNullOrWhiteSpace(Text))
            {
                return;
            }
            if (sb.Length > 0)
            {
                // The separator is added only if the builder does not already end with it, so
                // appending "x" to "abc\n" gives "abc\nx" rather than a blank line in between.
                if (sb.Length >= Trenner.Length)
                {
                    if (!EndsWith(sb, Trenner))
                    {
                        sb.Append(Trenner);
                    }
                }
                else
                {
                    sb.Append(Trenner);
                }
            }
            sb.Append(Text);
        }

        public static void SetNewLineText(System.Text.StringBuilder Text, string NL)
        {
            // The order matters: converting "\r\n" first keeps it from turning into two line
            // breaks when lone "\r" is handled, and only then are all "\n" replaced by NL.
            Text.Replace("\r\n", "\n");
            Text.Replace("\r", "\n");
            Text.Replace("\n", NL);
        }

        public static string GetDoubleArrayAlsTextliste(List<double> Values, int AnzahlNK, string Trenner, string Endung, bool bOhneNullenAmEnde = false)
        {
            var texte = new List<string>();
            foreach (var val in Values)
            {
                // Each value is formatted without grouping and gets Endung appended; [1.5, 2] with
                // 2 digits, Trenner "; " and Endung " m" gives "1,50 m; 2,00 m", or "1,5 m; 2 m"
                // with bOhneNullenAmEnde.
                texte.Add(bOhneNullenAmEnde ? FormatLocale_OhneNullenAmEnde(val, AnzahlNK, false) + Endung : FormatLocale(val, AnzahlNK, false) + Endung);
            }
            return Concat(texte, Trenner);
        }

        public static CSuccessResult GetPart(string strVal, ref int Start, int Length, out int Value)
        {
            // Reads a fixed-width integer at Start and moves Start past it only on success, so
            // calls can be chained; "123456" with Start 2 and Length 2 yields 34 and Start 4. A
            // field that runs past the end of the string fails without throwing.
            if (((Start + Length) <= strVal.Length) && int.TryParse(strVal.Substring(Start, Length), out Value))
            {
                Start += Length;
                return CSuccessResult.OK();
            }
            Value = 0;
            return CSuccessResult.Fehler("Zeichenkette {0} hat ab {1} nicht {2} Ziffern", strVal, Start, Length);
        }

        private static int SortiereAltJung_Comperator<CITEMTYPE>(CITEMTYPE lhs, CITEMTYPE rhs) where CITEMTYPE : IItemMitZeitstempel
        {
            // Compares timestamps in ascending order, oldest first.
            return lhs.GetZeitstempel().CompareTo(rhs.GetZeitstempel());
        }

        private static int Sortiere_DatumAbsteigend_ZeitAufsteigend_Comperator<CITEMTYPE>(CITEMTYPE _lhs, CITEMTYPE _rhs) where CITEMTYPE : IItemMitZeitstempel
        {
            var lhs = _lhs.GetZeitstempel();
            var rhs = _rhs.GetZeitstempel();
            var cDLHS = new T_Datum(); cDLHS.InitFrom(lhs);
            var cDRHS = new T_Datum(); cDRHS.InitFrom(rhs);
            // The date comparison is negated so that dates sort in reverse. The time comparison is
            // used only when the two dates compare equal, and it keeps its own order.
            var CompareErgDatum = cDLHS.Compare(cDRHS);
            if (CompareErgDatum != 0)
            {
                return -CompareErgDatum;
            }
            var cTLHS = new T_Zeit(); cTLHS.InitFrom(lhs);
            var cTRHS = new T_Zeit(); cTRHS.InitFrom(rhs);
            return cTLHS.Compare(cTRHS);
        }

        public static void SortiereJungAlt<CITEMTYPE>(List<CITEMTYPE> DataArray) where CITEMTYPE : IItemMitZeitstempel
        {
            if (DataArray != null)
            {
                SortiereAltJung(DataArray);
                // Sorts oldest first and then reverses the list; because List.Sort is unstable,
                // items with equal timestamps keep no guaranteed relative order.
                DataArray.Reverse();
            }
        }

        public static void SortiereAltJung<CITEMTYPE>(List<CITEMTYPE> DataArray) where CITEMTYPE : IItemMitZeitstempel
        {
            if (DataArray != null)
            {
                DataArray.Sort((a, b) => SortiereAltJung_Comperator(a, b));
            }
        }

        public static void SortiereJungAltUndEntferneAelteste<CITEMTYPE>(List<CITEMTYPE> DataArray, int MaxCountArray) where CITEMTYPE : IItemMitZeitstempel
        {
            SortiereJungAlt(DataArray);
            // Removes from the end of the list, which after sorting holds the oldest items; 5
            // items with MaxCountArray 3 lose the two oldest.
            while (DataArray.Count > MaxCountArray)
            {
                DataArray.RemoveAt(DataArray.Count - 1);
            }
        }

        public static void Sortiere_DatumAbsteigend_ZeitAufsteigend<CITEMTYPE>(List<CITEMTYPE> DataArray) where CITEMTYPE : IItemMitZeitstempel
        {
            if (DataArray != null)
            {
                DataArray.Sort((a, b) => Sortiere_DatumAbsteigend_ZeitAufsteigend_Comperator(a, b));
            }
        }

        public static Image CreateSmallImageForListView()
        {
            return new Image
            {
                WidthRequest = DefaultListViewIconSize,
                HeightRequest = DefaultListViewIconSize,
                Aspect = Aspect.AspectFit
            };
        }

        public static string GetFirstOrOtherIfEmpty(string A, string B)
        {
            if (!string.IsNullOrEmpty(A))
                return A;
            return B;
        }

        public static void SortedAdd<T>(List<T> List, T Item, IComparer<T> Comparer)
        {
            // The list must already be sorted by the same comparer. When no equal item exists,
            // ~index is the insertion point; when one exists, the new item goes in at the found
            // position, before that match.
            int index = List.BinarySearch(Item, Comparer);
            if (index < 0)
                List.Insert(~index, Item);
            else
                List.Insert(index, Item);
        }

        public static Microsoft.Maui.Graphics.Color ContrastColor(Microsoft.Maui.Graphics.Color color)
        {
            int d = 0;

            // Counting the perceptive luminance - human eye favors green color... 
            double a = (0.299 * color.Red + 0.587 * color.Green + 0.114 * color.Blue);

            if (a > 0.5)
                d = 0; // bright colors - black font
            else
                d = 255; // dark colors - white font

            return Microsoft.Maui.Graphics.Color.FromRgb(d, d, d);
        }

        public static int GetMassNummer(string _Mass)
        {
            // Input is trimmed and compared case-insensitively, so " QM " maps to 2; any spelling
            // not listed falls through to 9.
            string Mass = _Mass.Trim();
            if (CCompare.CompareNoCase(Mass, "m") == 0) return 1;
            if (CCompare.CompareNoCase(Mass, "lfm") == 0) return 1;
            if (CCompare.CompareNoCase(Mass, "lfdm") == 0) return 1;
            if (CCompare.CompareNoCase(Mass, "stgm") == 0) return 1;
            if (CCompare.CompareNoCase(Mass, "mtr") == 0) return 1;
            if (CCompare.CompareNoCase(Mass, "m1") == 0) return 1;
            if (CCompare.CompareNoCase(Mass, "m2") == 0) return 2;
            if (CCompare.CompareNoCase(Mass, "m²") == 0) return 2;
            if (CCompare.CompareNoCase(Mass, "qm") == 0) return 2;
            if (CCompare.CompareNoCase(Mass, "m3") == 0) return 3;
            if (CCompare.CompareNoCase(Mass, "m³") == 0) return 3;
            if (CCompare.CompareNoCase(Mass, "cbm") == 0) return 3;
            if (CCompare.CompareNoCase(Mass, "std") == 0) return 4;
            if (CCompare.CompareNoCase(Mass, "h") == 0) return 4;
            if (CCompare.CompareNoCase(Mass, "stck") == 0) return 5;
            if (CCompare.CompareNoCase(Mass, "stck.") == 0) return 5;
            if (CCompare.CompareNoCase(Mass, "stk") == 0) return 5;
            if (CCompare.CompareNoCase(Mass, "stk.") == 0) return 5;
            if (CCompare.CompareNoCase(Mass, "st") == 0) return 5;
            if (CCompare.CompareNoCase(Mass, "st.") == 0) return 5;
            if (CCompare.CompareNoCase(Mass, "stück") == 0) return 5;
            if (CCompare.CompareNoCase(Mass, "stueck") == 0) return 5;
            if (CCompare.CompareNoCase(Mass, "kg") == 0) return 6;
            if (CCompare.CompareNoCase(Mass, "tag") == 0) return 7;
            if (CCompare.CompareNoCase(Mass, "d") == 0) return 7;
            if (CCompare.CompareNoCase(Mass, "eim") == 0) return 8;
            return 9;
        }

        public static string GetGeneralisierteMasseinheit(string Einheit)
        {
            int Nummer = GetMassNummer(Einheit);
            // Unknown units come back unchanged and untrimmed; known ones map through
            // EinheitenStringArray, so "qm" gives 2, then index 1, and returns "m²", while "h"
            // returns "Std".
            if (Nummer == 9) return Einheit;
            Nummer--;
            if ((Nummer >= 0) && (Nummer < EinheitenStringArray.Count))
            {
                return EinheitenStringArray[Nummer];
            }
            return Einheit;
        }

        /// <summary>
        /// Für die Prüfung, ob Umrechnungen möglich sind. CompareNoCase wie bei anderen Vergleichen
        /// </summary>
        public static int CompareMasseinheit(string _Einheit1, string _Einheit2)
        {
            // Für die Prüfung, ob Umrechnungen möglich sind.
            string Einheit1 = GetGeneralisierteMasseinheit(_Einheit1);
            // Both sides are generalized first, so "lfm" and "M" both become "m" and compare as
            // equal.
            string Einheit2 = GetGeneralisierteMasseinheit(_Einheit2);
            return CCompare.CompareNoCase(Einheit1, Einheit2);
        }
    }
}
