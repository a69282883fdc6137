/*
 * Evaluates arithmetic formula text with a recursive-descent parser that computes the value while
 * it reads. It can also list the names a formula uses, or rewrite a formula with values in place
 * of names. CBaseFormelIdentifier is a named entry holding a constant, a one-argument function or
 * a two-argument function; look resolves names through the default table, then the instance table,
 * then names collected during a variables-only pass. get_token turns the next characters into
 * BaseFormel_CurrentToken, and expr, term, prim_or_pow and prim consume that token from loosest to
 * tightest binding, each starting on a token that get_token has already read. All parsing state
 * lives in fields, so each public entry point resets them first, and one instance cannot parse two
 * formulas at the same time.
 */
using System;
using System.Collections.Generic;
using System.Text;
using System.Xml.Linq;

namespace ObbeNex.Base.Formel
{
    /// <summary>
    /// Named operand for formulas. Each constructor fills only one of Value, fct1 or fct2; prim
    /// checks fct1 first, then fct2, and otherwise uses Value.
    /// </summary>
    public class CBaseFormelIdentifier
    {
        public delegate Double T_Fct1(Double a1);
        public delegate Double T_Fct2(Double a1,Double a2);

        public String Name;
        public Double Value;
        public T_Fct1 fct1 = null;
        public T_Fct2 fct2 = null;
        /// <summary>
        /// CommonInit runs first because it zeroes Value and clears both delegates; a value set
        /// before it would be lost.
        /// </summary>
        public CBaseFormelIdentifier(String _Name,Double _Value)
        {
            CommonInit(_Name);
            Value = _Value;
        }
        public CBaseFormelIdentifier(String _Name, T_Fct1 _fct1)
        {
            CommonInit(_Name);
            fct1 = _fct1;
        }
        public CBaseFormelIdentifier(String _Name, T_Fct2 _fct2)
        {
            CommonInit(_Name);
            fct2 = _fct2;
        }

        private void CommonInit(String _Name)
        {
            Name = _Name;
            Value = 0;
            fct1 = null;
            fct2 = null;
        }
    }

    /// <summary>
    /// Grammar as the methods below read it: expr is terms joined by plus or minus; term is factors
    /// joined by multiplication, division or an adjacent opening bracket; a factor (prim_or_pow) is
    /// a prim with at most one suffix for power, degree, square or cube; prim is a number, a name,
    /// a unary minus or a bracketed expr.
    /// </summary>
    public class CFormelBerechnungClass
    {
        // Parcer
        private bool USE_X_AS_MUL = true;
        /// <summary>
        /// Token last read by get_token; parser methods inspect it and call get_token to move on.
        /// While it is _ERROR, get_token returns at once, so parsing stops advancing after the
        /// first error.
        /// </summary>
        private token_value BaseFormel_CurrentToken;
        /// <summary>
        /// Value of the last _NUMBER token, set by lese_Zahl.
        /// </summary>
        private double number_value;
        /// <summary>
        /// Text of the last _NAME token; for a braced name the braces are part of it.
        /// </summary>
        private String name_string;
        private String BaseFormel_FormelText;
        /// <summary>
        /// Position of the next unread character in BaseFormel_FormelText.
        /// </summary>
        private int BaseFormel_FormelText_Index;
        private int BaseFormel_FormelText_Laenge;
        /// <summary>
        /// First error message and the text index where it arose. An index of -1 means no error so
        /// far, and later errors never overwrite these.
        /// </summary>
        private String BaseFormelFirstFehler="";
        private int BaseFormelFirstFehlerIndex = -1;
        /// <summary>
        /// When true, look creates unknown names with value 1 instead of returning null; only
        /// GetFormelVariablen sets it.
        /// </summary>
        private bool BaseFormel_ForVariablesOnly;
        /// <summary>
        /// Opening minus closing brackets seen so far, with round and square brackets counted
        /// together. It only detects one closing bracket too many; a missing one is reported by
        /// prim.
        /// </summary>
        private int BaseFormel_KlammerAnzahl;
        CVarFctTabelle FctTabelle = new CVarFctTabelle();
        CFormelBerechnungClassDefaultFctTabelle DefaultFctTabelle = CFormelBerechnungClassDefaultFctTabelle.GetTabelle();
        /// <summary>
        /// While set, get_token returns a leading ',' as FCTARGTRENNUNG instead of starting a
        /// number with it.
        /// </summary>
        CFlag InFCTArgumenten = new CFlag();
        /// <summary>
        /// Names created by look in variables-only mode, in order of first appearance.
        /// </summary>
        private List<CBaseFormelIdentifier> BaseFormel_GefundeneVariablen = new List<CBaseFormelIdentifier>();

        public CFormelBerechnungClass()
        {
            BaseFormel_ForVariablesOnly = false;
            BaseFormel_KlammerAnzahl = 0;
        }


        #region Systemfunktionen (IsAlpha, IsDigit, IsSpace)
        //--------------------------------------
        static bool isspez(char ch)
        {
            // Extra name characters besides ASCII letters: umlauts, ß and underscore.
            return  ch == 'ä' || ch == 'Ä' || ch == 'ö'
                || ch == 'Ö' || ch == 'ü' || ch == 'Ü'
                || ch == 'ß' || ch == '_';
        }

      static bool isdigit(char ch)
      {
         return  ch >= '0' && ch <= '9';
      }
      static bool isspace(char ch)
      {
          // Space plus the control range from tab to carriage return (tab, line feed, vertical
          // tab, form feed, carriage return).
          if (ch == ' ') return true;
          if (ch >= '\t' && ch <= '\r')
              return true;
          return false;
      }
        static bool isalpha(char ch)
        {
            if (ch >= 'a' && ch <= 'z')
                return true;
            if (ch >= 'A' && ch <= 'Z')
                return true;
            return false;
        }
        #endregion
        #region Parcer
        /// <summary>
        /// Collects the run of ASCII digits at the current index and leaves the index on the first
        /// non-digit; returns an empty string if there are none.
        /// </summary>
        String leseZiffern()
        {
            String Result = "";
            while(BaseFormel_FormelText_Index< BaseFormel_FormelText_Laenge
                && BaseFormel_FormelText[BaseFormel_FormelText_Index]!='\xb2'
                && BaseFormel_FormelText[BaseFormel_FormelText_Index] != '\xb3'
                &&isdigit(BaseFormel_FormelText[BaseFormel_FormelText_Index]))
            {
                Result += BaseFormel_FormelText[BaseFormel_FormelText_Index];
                ++BaseFormel_FormelText_Index;
            }
            return Result;
        }
        private void lese_Zahl()
        {
            bool istHStd = false;
            // get_token has already consumed the first character, which may be a digit, '.' or
            // ','. Stepping back lets leseZiffern read it again, or stop at once if it is a
            // decimal mark.
            --BaseFormel_FormelText_Index;
            Double Zahl;
            String Ziffern1 = leseZiffern();
            String Ziffern2 = "";
            if (BaseFormel_FormelText_Index < BaseFormel_FormelText_Laenge)
            {
                // A character after the integer part: '.' or ',' starts a fraction, and 'h' or 'H'
                // starts minutes.
                if (BaseFormel_FormelText[BaseFormel_FormelText_Index] == ','
                    || BaseFormel_FormelText[BaseFormel_FormelText_Index] == '.'
                    || BaseFormel_FormelText[BaseFormel_FormelText_Index] == 'h'
                    || BaseFormel_FormelText[BaseFormel_FormelText_Index] == 'H')
                {
                    if (BaseFormel_FormelText[BaseFormel_FormelText_Index] == 'h'
                    || BaseFormel_FormelText[BaseFormel_FormelText_Index] == 'H')
                        istHStd = true;

                    ++BaseFormel_FormelText_Index;
                    Ziffern2 = leseZiffern();
                    // Both decimal marks become '.', so "2,5" and "2.5" both give the string
                    // "2.5"; a leading mark as in ",5" gives ".5".
                    if (!istHStd)
                        Ziffern1 = Ziffern1 + "." + Ziffern2;
                }
            }
            // Hours-and-minutes notation: "1h30" gives 1 + 30/60 = 1.5.
            if (istHStd)
            {
                Zahl = CCommon.strtodGlobal(Ziffern1);
                Double Min = CCommon.strtodGlobal(Ziffern2);
                number_value = Zahl + Min / 60;
            }
            else
            {
                Zahl = CCommon.strtodGlobal(Ziffern1);
                number_value = Zahl;
            }
        }

        /// <summary>
        /// Resolves a name, matching when CCompare.CompareNoCase returns 0. The default table is
        /// searched before FctTabelle, so a default entry hides one of the same name. Outside
        /// variables-only mode an unknown name yields null.
        /// </summary>
        private CBaseFormelIdentifier? look(String p)
        {
            foreach(CBaseFormelIdentifier One in DefaultFctTabelle)
            {
				if (CCompare.CompareNoCase(One.Name, p) == 0)
					return One;
            }


            foreach (CBaseFormelIdentifier One in FctTabelle)
            {
                if (CCompare.CompareNoCase(One.Name, p) == 0)
                    return One;
            }
            // In variables-only mode each unknown name is recorded once with value 1 so evaluation
            // can go on; a repeated name finds the same entry again.
            if (BaseFormel_ForVariablesOnly)
            {
                foreach (CBaseFormelIdentifier One in BaseFormel_GefundeneVariablen)
                {
                    if (CCompare.CompareNoCase(One.Name, p) == 0)
                        return One;
                }
                CBaseFormelIdentifier p1 = new CBaseFormelIdentifier(p,1);
                BaseFormel_GefundeneVariablen.Add(p1);
                return p1;
            }
            return null;
        }
        /// <summary>
        /// Puts the parser into the error state and returns 0, so callers can write return
        /// error(...). Only the first message and index are kept; the index is where the scanner
        /// stands, usually just past the offending token.
        /// </summary>
        private double error(String e)
        {
            BaseFormel_CurrentToken = token_value._ERROR;
            if(string.IsNullOrEmpty(BaseFormelFirstFehler))
            {
                BaseFormelFirstFehler = e;
                BaseFormelFirstFehlerIndex = BaseFormel_FormelText_Index;
            }
            return 0;
        }
        /// <summary>
        /// Empty when there is no error. Otherwise gives the message, a blank line, and the formula
        /// text split at the error index with a line "&lt;&lt;hier&gt;&gt;" between the two parts.
        /// </summary>
        public String GetFormelFehlermeldung()
        {
            StringBuilder Result = new StringBuilder();
            if (BaseFormelFirstFehlerIndex >= 0)
            {
                Result.Append(BaseFormelFirstFehler);
                Result.Append(":\n\n");
                Result.Append(BaseFormel_FormelText.Substring(0, BaseFormelFirstFehlerIndex));
                Result.Append("\n<<hier>>\n");
                Result.Append(BaseFormel_FormelText.Substring(BaseFormelFirstFehlerIndex));
            }
            return Result.ToString();
        }
        /// <summary>
        /// Returns the next non-whitespace character, except that a tab is returned so get_token
        /// can end the formula on it as on ';'. Returns (char)0 at the end of the text.
        /// </summary>
        char get_tokenZeichen()
        {
            char cw;
            do
            {
                if (BaseFormel_FormelText_Index >= BaseFormel_FormelText_Laenge)
                    return (char)0;

                cw = BaseFormel_FormelText[BaseFormel_FormelText_Index++];
            } while (cw != '\t' && isspace(cw));
            // With USE_X_AS_MUL on, x or X becomes '*', so "2x3" reads as 2*3. Only this first
            // character is mapped, so a name cannot begin with x or X, while an x inside a name
            // such as "max" is kept because the name loop reads the text directly.
            if (USE_X_AS_MUL)
            {
                if (cw == 'x' || cw == 'X')
                    cw = '*';
            }
            return cw;
        }

        private token_value get_token()
        {
            // After an error the token stays _ERROR, which makes every loop in expr and term fall
            // into its default case and return.
            if (BaseFormel_CurrentToken == token_value._ERROR)
                return BaseFormel_CurrentToken;

            char w = get_tokenZeichen();
            if (w == 0)
            {
                BaseFormel_CurrentToken = token_value._END;
                return BaseFormel_CurrentToken;
            }

            // Must come before the number case below, which also accepts ','.
            if (InFCTArgumenten.GetFlag() && w == ',')
            {
                BaseFormel_CurrentToken = token_value.FCTARGTRENNUNG;
                return BaseFormel_CurrentToken;
            }

            // °, ² and ³ are returned as the token value cast from the character itself;
            // prim_or_pow handles them as suffixes.
            switch (w)
            {
                case '°':
                case '²':
                case '³':
                    return BaseFormel_CurrentToken = (token_value)w;
            }
            switch (w)
            {
                default:
                    // A name starts with a letter, umlaut, ß or underscore and goes on with those
                    // or digits, so "a2" is one name.
                    if (isalpha(w) || isspez(w))
                    {
                        name_string = "";
                        name_string += w;
                        while (BaseFormel_FormelText_Index < BaseFormel_FormelText_Laenge)
                        {
                            char wnext = BaseFormel_FormelText[BaseFormel_FormelText_Index];

                            if (wnext == '°' || wnext == '²' || wnext == '³')
                                break;

                            bool isAlpha = isalpha(wnext);
                            bool isDigit = isdigit(wnext);
                            bool isSpez = isspez(wnext);

                            if (!isAlpha && !isDigit && !isSpez)
                                break;

                            name_string += wnext;
                            ++BaseFormel_FormelText_Index;
                        }
                        BaseFormel_CurrentToken = token_value._NAME;
                        return BaseFormel_CurrentToken;
                    }
                    // Any other character, such as '#', is an error.
                    error("unbekanntes Zeichen(\"" + w + "\")");
                    BaseFormel_CurrentToken = token_value._ERROR;
                    return BaseFormel_CurrentToken;

                // ';' and a tab end the formula just as the end of the text does.
                case ';':
                case '\t':
                    return BaseFormel_CurrentToken = token_value._END;

                case '(':
                case '[':
                case ')':
                case ']':
                case '*': case '/': case '+': case '-': case '^': case ':':
                    switch (w)
                    {
                        case '(':
                        case '[':
                            BaseFormel_KlammerAnzahl++;
                            break;
                        case ')':
                        case ']':
                            BaseFormel_KlammerAnzahl--;
                            break;
                    }
                    // Only an excess closing bracket is caught here, as in "2)". Both kinds share
                    // one count, so "(2]" passes here and then fails in prim with ") erwartet".
                    if(BaseFormel_KlammerAnzahl<0)
                    {
                        error("schließende Klammer ohne öffnende");
                        BaseFormel_CurrentToken = token_value._ERROR;
                        return BaseFormel_CurrentToken;
                    }
                    return BaseFormel_CurrentToken = (token_value)w;

                // A braced name takes every character up to the next '}', spaces included, and
                // keeps both braces, so "{a b}" is looked up as that whole string.
                case '{':
                    name_string = "";
                    name_string += w;

                    while (BaseFormel_FormelText_Index < BaseFormel_FormelText_Laenge && BaseFormel_FormelText[BaseFormel_FormelText_Index] != '}')
                    {
                        name_string += BaseFormel_FormelText[BaseFormel_FormelText_Index++];
                    }
                    if (BaseFormel_FormelText_Index >= BaseFormel_FormelText_Laenge || BaseFormel_FormelText[BaseFormel_FormelText_Index] != '}')
                    {
                        error("Sondername endet nicht mit '}'");
                        BaseFormel_CurrentToken = token_value._ERROR;
                        return BaseFormel_CurrentToken;
                    }
                    name_string += BaseFormel_FormelText[BaseFormel_FormelText_Index++];
                    BaseFormel_CurrentToken = token_value._NAME;
                    return BaseFormel_CurrentToken;
                // A number may start with a digit or a decimal mark; lese_Zahl reads the rest.
                case '0':
                case '1':
                case '2':
                case '3':
                case '4':
                case '5':
                case '6':
                case '7':
                case '8':
                case '9':
                case '.':
                case ',':
                    lese_Zahl();
                    return BaseFormel_CurrentToken = token_value._NUMBER;
            }
        }
        /// <summary>
        /// Reads one operand starting at the current token and leaves the token after it as
        /// current.
        /// </summary>
        private double prim()
        {
            double Result;
            switch (BaseFormel_CurrentToken)
            {
                case token_value._NUMBER:
                    Result = number_value;
                    get_token();
                    return Result;

                case token_value._NAME:
                    get_token();
                    CBaseFormelIdentifier? v = look(name_string);
                    if (v == null)
                        return error("Undefinierter Name");
                    else
                    {
                        // A one-argument function takes a single factor from prim_or_pow, so it
                        // needs no brackets, and a suffix that prim_or_pow reads belongs to the
                        // argument, not to the function result.
                        if (v.fct1 != null)
                        {
                            return v.fct1(prim_or_pow());
                        }
                        else if (v.fct2 != null)
                        {
                            // Set before the arguments are read, so the ',' between them is
                            // scanned as FCTARGTRENNUNG. The call needs exactly two expressions
                            // inside round brackets.
                            InFCTArgumenten.SetFlag();

                            if (BaseFormel_CurrentToken != (token_value)'(')
                                return error("( erwartet");
                            get_token();
                            Double d1 = expr();

                            if (BaseFormel_CurrentToken != token_value.FCTARGTRENNUNG)
                                return error(", erwartet");
                            get_token();
                            Double d2 = expr();

                            if (BaseFormel_CurrentToken != (token_value)')')
                                return error(") erwartet");
                            get_token();
                            InFCTArgumenten.ReleaseFlag();
                            return v.fct2(d1, d2);
                        }
                        else
                            return v.Value;
                    }
                // Unary minus negates a whole factor from prim_or_pow, so any suffix is applied
                // before the sign.
                case token_value.MINUS:
                    get_token();
                    return -prim_or_pow();

                // Round and square brackets each group an expr and must be closed by the same
                // kind.
                case (token_value)'(':
                    get_token();
                    Result = expr();
                    if (BaseFormel_CurrentToken != (token_value)')')
                        return error(") erwartet");
                    get_token();
                    return Result;

                case (token_value)'[':
                    get_token();
                    Result = expr();
                    if (BaseFormel_CurrentToken != (token_value)']')
                        return error("] erwartet");
                    get_token();
                    return Result;

                // Reached when an operand is missing, as in "2+" at the end or a formula that
                // starts with '*'.
                case token_value._END:
                    return error("Zahl erwartet");
                default:
                    return error("Zahl erwartet");
            }
        }

        /// <summary>
        /// Applies at most one suffix to a prim. POW recurses on its right side, so chained powers
        /// group from the right. GRAD multiplies by π/180 (180 becomes π), ZWEIERPOTENZ squares and
        /// DREIERPOTENZ cubes.
        /// </summary>
        private double prim_or_pow()
        {
            double Left = prim();
            if (BaseFormel_CurrentToken == token_value.POW)
            {

                get_token();
                double Right = prim_or_pow();
                return Math.Pow(Left, Right);

            }
            else if (BaseFormel_CurrentToken == token_value.GRAD)
            {
                get_token();
                return Left * Math.PI / 180;
            }
            else if (BaseFormel_CurrentToken == token_value.ZWEIERPOTENZ)
            {
                get_token();
                return Left * Left;
            }
            else if (BaseFormel_CurrentToken == token_value.DREIERPOTENZ)
            {
                get_token();
                return Left * Left*Left;
            }
            return Left;

        }



        /// <summary>
        /// Multiplies and divides factors from left to right, so 8/2/2 gives 2.
        /// </summary>
        private double term()
        {
            double Left = prim_or_pow();

            for (; ; )
            {
                switch (BaseFormel_CurrentToken)
                {
                    case token_value.MUL:
                    case token_value.MUL1:
                    case token_value.MUL2:
                        get_token();
                        Left *= prim_or_pow();
                        break;
                    // An opening bracket right after a factor means multiplication. get_token is
                    // not called because prim must see the bracket itself, so "2(3+4)" gives 14.
                    case token_value.OEFFNENRUNDEKLAMMER:
                    case token_value.OEFFNENECKIGEKLAMMER:
                        {
                            Left *= prim_or_pow();
                            break;
                        }

                    case token_value.DIV:
                    case token_value.DIV1:
                        {
                            get_token();
                            double d = prim_or_pow();
                            // A zero divisor ends with an error instead of yielding infinity.
                            if (d == 0)
                                return error("Division durch Null");
                            Left /= d;
                            break;
                        }
                    default:
                        return Left;
                }

            }

        }

        /// <summary>
        /// Adds and subtracts terms from left to right. It returns at any token it does not handle,
        /// such as a closing bracket, a separator or _END, and leaves that token to the caller.
        /// </summary>
        private double expr()
        {
            double Left = term();
            for (; ; )
            {
                switch (BaseFormel_CurrentToken)
                {

                    case token_value.PLUS:
                        get_token();
                        Left += term();
                        break;

                    case token_value.MINUS:
                        get_token();
                        Left -= term();
                        break;

                    // A name or number right after a complete term is an error, as in "2 3".
                    case token_value._NAME:
                    case token_value._NUMBER:
                        error("+ oder - erwartet");
                        return 0;

                    default:
                        return Left;

                }
            }
        }
        #endregion

        /// <summary>
        /// Berechnet aus der Formel F einen double-Wert (zu Untersuchungszwecken kommt ungerundet 
        /// zurück).
        /// Im Fehler-Fall enthält FehlerIndex den Index des ersten Fehlers.
        /// Variablen im Formel-Text werden mit 1 einmalig in die globalen Bibliothek eingetragen.
        /// Wenn FormelVariablen true ist, wird nur die Formel untersucht -> es wird nichts eingetragen
        /// Es sind Funktionen möglich: exp, sin,cos,tan,arcsin,arccos,arctan,sinh,cosh,tanh
        /// ln, log,sqr,sqrt,abs,ceil,floor
        /// </summary>
        /// <param name="F"></param>
        /// <param name="Result"></param>
        /// <param name="FehlerIndex"></param>
        /// <returns></returns>
        public double GetFormel(string F,out int FehlerIndex,out String Fehlermeldung)
        {
            double Result = 0;
            BaseFormel_FormelText_Index = 0;
            BaseFormel_FormelText = F;
            BaseFormel_FormelText_Laenge = F.Length;
            // Any token other than _ERROR works here; it keeps the guard in get_token from
            // blocking on a failure left by an earlier call.
            BaseFormel_CurrentToken = token_value._NAME;
            BaseFormelFirstFehler = "";
            BaseFormelFirstFehlerIndex = -1;
            BaseFormel_ForVariablesOnly = false;
            BaseFormel_KlammerAnzahl = 0;
            // Reads the first token; an empty formula, or one whose first character is rejected,
            // leaves the result at 0.
            get_token();
            if (BaseFormel_CurrentToken != token_value._END && BaseFormel_CurrentToken != token_value._ERROR)
            {
                Result = expr();
            }
            // FehlerIndex is -1 on success. In this mode a name found in neither table is an
            // error. Parts already computed still count, so for "2+y" with y in no table, expr
            // adds the 0 from error to 2 and returns 2.
            FehlerIndex = BaseFormelFirstFehlerIndex;
            Fehlermeldung = GetFormelFehlermeldung();

            return Result;
        }


        /// <summary>
        /// Liefert für Formel F in Variablen die enthaltenen Namen zurück.
        /// im Fehlerfall gibt FehlerIndex den Index des ersten Fehlers zurück
        /// Formel analysieren, aber nichts berechnen
        /// </summary>
        /// <param name="Formel"></param>
        /// <param name="name_string"></param>
        /// <returns>true wenn keine Fehler</returns>

        public bool GetFormelVariablen(string F, out int FehlerIndex, List<String> Variablen, out String Fehlermeldung)
        {

            BaseFormel_FormelText_Index = 0;
            BaseFormel_FormelText = F;
            BaseFormel_FormelText_Laenge = F.Length;
            BaseFormel_CurrentToken = token_value._NAME;
            BaseFormelFirstFehler = "";
            BaseFormelFirstFehlerIndex = -1;
            // Variables-only mode makes look accept any unknown name, so the formula is evaluated
            // with each such name at 1 and the value is discarded.
            BaseFormel_ForVariablesOnly = true;
            BaseFormel_KlammerAnzahl = 0;
            BaseFormel_GefundeneVariablen.Clear();
            get_token();
            if (BaseFormel_CurrentToken != token_value._END && BaseFormel_CurrentToken != token_value._ERROR)
            {
                expr();
            }
            FehlerIndex = BaseFormelFirstFehlerIndex;
            Fehlermeldung = GetFormelFehlermeldung();
            // Variablen is cleared and then filled with the collected names in order of first
            // appearance. Table names are not included, and names that differ only in case appear
            // once, spelled as first seen.
            Variablen.Clear();
            for (int ix = 0; ix < BaseFormel_GefundeneVariablen.Count; ++ix)
            {
                CBaseFormelIdentifier One = BaseFormel_GefundeneVariablen[ix];
                Variablen.Add(One.Name);
            }

            // True only when no error was recorded.
            return FehlerIndex < 0;
        }

        /// <summary>
        /// Rebuilds the formula text token by token. Table names are kept, names found in Variablen
        /// with CCompare.CompareNoCase are replaced by the Werte entry at the same index, and
        /// numbers are reformatted; both use CCommon.FormatLocale with AnzahlNK. Whitespace is
        /// dropped, and the multiplication and division variants are written as '*' and '/', so
        /// "2x3" becomes the formatted 2, '*', then the formatted 3.
        /// </summary>
        public string WandleVariablen(String F, List<String> Variablen, List<Double> Werte, int AnzahlNK)
        {
            BaseFormel_ForVariablesOnly = false;
            BaseFormel_CurrentToken = token_value._NAME;
            BaseFormel_FormelText_Index = 0;
            BaseFormel_FormelText = F;
            BaseFormel_FormelText_Laenge = F.Length;
            String Result = "";
            bool FctFlagGesetzt = false;

            // Runs until _END or _ERROR; on an error the text built so far is returned.
            do
            {
                get_token();
                switch (BaseFormel_CurrentToken)
                {
                    case token_value._NAME:
                        if (look(name_string) != null)
                        {
                            // For a two-argument function with the flag not yet set, the flag is
                            // set so that its argument commas come back as FCTARGTRENNUNG and are
                            // written as ','. FctFlagGesetzt records that this call must release
                            // it at the end.
                            if (look(name_string)?.fct2 != null && !InFCTArgumenten.GetFlag())
                            {
                                InFCTArgumenten.SetFlag();
                                FctFlagGesetzt = true;
                            }
                            Result += name_string;
                            break;
                        }
                        // A name that is in neither the tables nor Variablen adds nothing to the
                        // result.
                        for (int ix = 0; ix < Variablen.Count; ++ix)
                        {
                            if (CCompare.CompareNoCase(Variablen[ix], name_string) == 0)
                            {
                                Result += CCommon.FormatLocale(Werte[ix], AnzahlNK, true);
                                break;
                            }
                        }
                        break;
                    case token_value._NUMBER:
                        Result += CCommon.FormatLocale(number_value, AnzahlNK, true);
                        break;
                    case token_value.PLUS:
                        Result += '+';
                        break;
                    case token_value.MINUS:
                        Result += '-';
                        break;
                    case token_value.MUL:
                    case token_value.MUL2:
                    case token_value.MUL1:
                        Result += '*';
                        break;
                    case token_value.DIV:
                    case token_value.DIV1:
                        Result += '/';
                        break;

                    case token_value.POW:
                        Result += '^';
                        break;

                    case token_value.FCTARGTRENNUNG:
                        Result += ',';
                        break;

                    case token_value.OEFFNENRUNDEKLAMMER:
                    case token_value.SCHLIESSENRUNDEKLAMMER:
                    case token_value.OEFFNENECKIGEKLAMMER:
                    case token_value.SCHLIESSENECKIGEKLAMMER:
                    case token_value.GRAD:
                    case token_value.ZWEIERPOTENZ:
                    case token_value.DREIERPOTENZ:
                        Result += (char)BaseFormel_CurrentToken;
                        break;
                }
            } while (BaseFormel_CurrentToken != token_value._END && BaseFormel_CurrentToken != token_value._ERROR);
            if (FctFlagGesetzt)
                InFCTArgumenten.ReleaseFlag();
            return Result;
        }



        /// <summary>
        /// True when GetFormel recorded no error; Result holds GetFormel's value even when it is
        /// false.
        /// </summary>
        public bool strtodFormel(String Text, out double Result, out String Fehlermeldung)
        {
            int Fehlerindex;
            Result = GetFormel(Text, out Fehlerindex,out Fehlermeldung);
            return Fehlerindex < 0;
        }
        /// <summary>
        /// Returns 0 for any formula with an error, so 0 does not tell a failure apart from a
        /// formula whose value is 0.
        /// </summary>
        public double strtodFormel(String Text)
        {
            double Result;
            String Fehlermeldung;
            if (strtodFormel(Text, out Result, out Fehlermeldung))
                return Result;
            return 0;
        }
    }
}
