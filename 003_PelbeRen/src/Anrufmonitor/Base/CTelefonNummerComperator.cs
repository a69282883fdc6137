/*
 * Compares stored phone numbers with one search number. The constructor reduces the search term to
 * digits and precomputes variants with its leading zero removed or with one or two zeros added.
 * IstTelefonnummer reduces a candidate the same way and reports Equal when the candidate and any
 * variant contain one another. It reports Similar when only the candidate without its trailing
 * extension matches, and NotEqual otherwise.
 */
using PelbeRen.Base;
using ObbeNex;
using ObbeNex.Base;
using ObbeNex.DocView;
using System;
using System.Collections.Generic;
using System.Linq;
using System.Text;

namespace PelbeRen.Anrufmonitor.Base
{
    public class CTelefonNummerComperator
    {
        public string m_Suchbegriff;

        public string m_SuchbegriffTelefonnummer;
        public string m_SuchbegriffTelefonnummerOhneFuehrendeNull;
        public string m_SuchbegriffTelefonnummerMitFuehrenderNull;
        public string m_SuchbegriffTelefonnummerMit2FuehrendenNullen;

        /// <summary>
        /// For search "0711 123" the base is "0711123" and the variant without zero is "711123";
        /// the with-zero variants stay empty because the base already starts with '0'. For "711123"
        /// the with-zero variants become "0711123" and "00711123". A null search term throws at
        /// Trim.
        /// </summary>
        public CTelefonNummerComperator (string _Suchbegriff)
        {
            m_Suchbegriff = _Suchbegriff;
            m_SuchbegriffTelefonnummer = GetTelefonNummerBase(_Suchbegriff);
            // A base starting with "00", as a '+' number becomes, keeps both zeros.
            if (m_SuchbegriffTelefonnummer.Length>1 && m_SuchbegriffTelefonnummer[0] == '0' && m_SuchbegriffTelefonnummer[1] != '0')
            {
                m_SuchbegriffTelefonnummerOhneFuehrendeNull = m_SuchbegriffTelefonnummer.Substring(1);
            }
            else 
            { 
                m_SuchbegriffTelefonnummerOhneFuehrendeNull = "";
            }

            if (m_SuchbegriffTelefonnummer.Length > 2 && m_SuchbegriffTelefonnummer[0]!='0')
            {
                m_SuchbegriffTelefonnummerMitFuehrenderNull = '0' + m_SuchbegriffTelefonnummer;
                m_SuchbegriffTelefonnummerMit2FuehrendenNullen = "00" + m_SuchbegriffTelefonnummer;
            }
            else 
            { 
                // Empty strings switch these variants off, since FindeTelefonNummer_Indirekt_H
                // returns false for empty input.
                m_SuchbegriffTelefonnummerMitFuehrenderNull = "";
                m_SuchbegriffTelefonnummerMit2FuehrendenNullen = "";
            }
        }

        public enum T_MatchResult
        {
            MatchResult_Equal,
            MatchResult_Similar,
            MatchResult_NotEqual
        }

        private static bool IstKombinationDurchwahl(int Idx1, int Idx2)
        {
            return (Idx1 >= 0 && Idx2 >= 0 && Idx1 < Idx2);
        }
        /// <summary>
        /// Returns the position of the last '-' when a '/' or an earlier '-' comes before it, else
        /// -1. "0711/123-45" and "0711-123-45" give the last dash, while "0711-12345" gives -1
        /// because its only dash is both first and last.
        /// </summary>
        private static int GetDurchwahlIndex(string Text)
        {
            var TelefonNummerBase = new StringBuilder(Text);
            var Index1 = TelefonNummerBase.ToString().IndexOf('/');
            var Index2 = TelefonNummerBase.ToString().IndexOf('-');
            var Index3 = TelefonNummerBase.ToString().LastIndexOf('-');
            if (IstKombinationDurchwahl(Index1, Index3))
            {
                return Index3;
            }
            if (IstKombinationDurchwahl(Index2, Index3))
            {
                return Index3;
            }
            return -1;
        }
        /// <summary>
        /// "0711/123-45" becomes "0711123"; without a recognized extension the result is empty.
        /// </summary>
        private static string MakeTelefonNummerOhneDurchwahl(string Text)
        {
            int Index = GetDurchwahlIndex(Text);
            if (Index < 0)
            {
                return "";
            }
            return GetTelefonNummerBase(Text.Substring(0, Index));
        }

        /// <summary>
        /// Matches when either string contains the other, so "711123" matches "0049711123"; null or
        /// empty input never matches.
        /// </summary>
        private static bool FindeTelefonNummer_Indirekt_H(string Nummer1, string Nummer2)
        {
            if (Nummer1 == null || Nummer1 == "")
            {
                return false;
            }
            if (Nummer2 == null || Nummer2 == "")
            {
                return false;
            }

            if (Nummer1.ToString().IndexOf(Nummer2) >= 0)
            { 
                return true;
            }
            if (Nummer2.ToString().IndexOf(Nummer1) >= 0)
            {
                return true;
            }
            return false;
        }

        /// <summary>
        /// The candidate is tested against the search base as it is and, when it starts with a
        /// single '0', without that zero; then it is tested against each precomputed variant.
        /// Example: stored "0711 123" and search "+49 711 123" (base "0049711123") match in the
        /// second step, because "711123" lies inside it.
        /// </summary>
        private bool FindeTelefonNummer_Indirekt(string ZeileNummer)
        {
            if (FindeTelefonNummer_Indirekt_H(ZeileNummer, m_SuchbegriffTelefonnummer))
            {
                return true;
            }

            if (ZeileNummer.Length > 2 && ZeileNummer[0] == '0' && ZeileNummer[1] != '0')
            {
                if (FindeTelefonNummer_Indirekt_H(ZeileNummer.Substring(1), m_SuchbegriffTelefonnummer))
                {
                    return true;
                }
            }

            if (FindeTelefonNummer_Indirekt_H(ZeileNummer, m_SuchbegriffTelefonnummerOhneFuehrendeNull))
            {
                return true;
            }
            if (FindeTelefonNummer_Indirekt_H(ZeileNummer, m_SuchbegriffTelefonnummerMitFuehrenderNull))
            {
                return true;
            }
            if (FindeTelefonNummer_Indirekt_H(ZeileNummer, m_SuchbegriffTelefonnummerMit2FuehrendenNullen))
            {
                return true;
            }

            return false;
        }

        /// <summary>
        /// Null or empty input, or fewer than five digits after reduction, gives NotEqual. The
        /// length floor keeps short digit runs from matching inside longer numbers through the
        /// containment test.
        /// </summary>
        public T_MatchResult IstTelefonnummer(string TelefonNummer)
        {
            if (TelefonNummer == null || TelefonNummer == "")
            {
                return T_MatchResult.MatchResult_NotEqual;
            }
            var TelefonNummerBase = GetTelefonNummerBase(TelefonNummer);
            if (TelefonNummerBase.Length < 5)
            { 
                return T_MatchResult.MatchResult_NotEqual;
            }
            if (FindeTelefonNummer_Indirekt(TelefonNummerBase)) 
            { 
                return T_MatchResult.MatchResult_Equal;
            }

            // Only text with a dash is retried without its extension, and a match found that way
            // is reported as Similar.
            if (TelefonNummer.ToString().IndexOf('-') >= 0)
            {
                TelefonNummerBase = MakeTelefonNummerOhneDurchwahl(TelefonNummer);
                if (TelefonNummerBase.Length >= 3)
                {
                    if (FindeTelefonNummer_Indirekt(TelefonNummerBase))
                    {
                        return T_MatchResult.MatchResult_Similar;
                    }
                }
            }

            return T_MatchResult.MatchResult_NotEqual;
        }

        /// <summary>
        /// Trims, removes the first "(0)" and keeps only ASCII digits. For text starting with '+',
        /// it drops one leading zero and prefixes "00": "+49 (0)711 123" gives "0049711123", and
        /// "0711/123-45" gives "071112345". Text without digits gives "".
        /// </summary>
        private static string GetTelefonNummerBase(string _Text)
        {
            var TelefonNummerBase = new StringBuilder(_Text.Trim());
            if (TelefonNummerBase.Length == 0)
            {
                return "";
            }
            var Index = TelefonNummerBase.ToString().IndexOf("(0)");
            if (Index >= 0)
            {
                TelefonNummerBase.Remove(Index, 3);
            }
            var Result = new StringBuilder();
            for (int I = 0; I < TelefonNummerBase.Length; I++)
            {
                var ch = TelefonNummerBase[I];
                if (ch == '0' || ch == '1' || ch == '2' || ch == '3' || ch == '4' || ch == '5' || ch == '6' || ch == '7' || ch == '8' || ch == '9')
                {
                    Result.Append(ch);
                }
            }
            if (Result.Length == 0)
            {
                return "";
            }
            if (TelefonNummerBase[0] == '+')
            {
                if (Result[0] == '0')
                {
                    Result.Remove(0, 1);
                }
                Result.Insert(0, "00");
            }
            return Result.ToString();
        }


    }
}
