/*
 * Tracks when data was last refreshed for one source. Three persisted app properties, keyed by
 * m_MainKey plus a suffix and owned by the parent, hold the time of the last attempt, the time of
 * the last successful attempt and the last error text. SetNow records each attempt's outcome, and
 * GetInfo renders a status text from the same three values. Both lock on the instance, so GetInfo
 * never reads an attempt that is only partly recorded. Access rights come from a supplied
 * delegate.
 */
using PlattformSpecific;
using System;
using System.Linq;
using System.Text;

namespace ObbeNex.Base
{
    public class CDatenstandInfo : PlattformSpecific.Base.IDatenstandInfo
    {
        public string m_Title;
        public string m_MainKey;
        private T_HasZugriffsRechtFct m_bHasZugriffsRechtFct;
        private Data.CAppPropertyDateTime m_LastTryZeitstempel;
        public Data.CAppPropertyDateTime m_LastSuccessfulTryZeitstempel;
        private Data.CAppPropertyString LastTryResultString;
        public CInfoUeberDatenstandBase m_Parent;

        /// <summary>
        /// Without a delegate the access right is false; otherwise the delegate runs on every read,
        /// so the result can change between reads.
        /// </summary>
        public bool m_bHasZugriffsRecht { get { return m_bHasZugriffsRechtFct != null && m_bHasZugriffsRechtFct(); } }

        public CDatenstandInfo(string _Title, CInfoUeberDatenstandBase _Parent, string _MainKey, T_HasZugriffsRechtFct _bHasZugriffsRechtFct)
        {
            m_Parent = _Parent;
            m_bHasZugriffsRechtFct = _bHasZugriffsRechtFct;
            m_Title = _Title;
            m_MainKey = _MainKey;
            m_LastTryZeitstempel = new Data.CAppPropertyDateTime(_Parent, m_MainKey + "_LTZ");
            m_LastSuccessfulTryZeitstempel = new Data.CAppPropertyDateTime(_Parent, m_MainKey + "_LSTZ");
            LastTryResultString = new Data.CAppPropertyString(_Parent, m_MainKey + "_LTRS", "");
        }

        public bool IsValid_LastSuccessfulTry()
        {
            return m_LastSuccessfulTryZeitstempel.m_Value.IsValid();
        }

        public T_Datum GetLastSuccessfulTryDatum()
        {
            return m_LastSuccessfulTryZeitstempel.m_Value.m_Datum;
        }

        public T_Zeit GetLastSuccessfulTryZeit()
        {
            return m_LastSuccessfulTryZeitstempel.m_Value.m_Zeit;
        }

        public String GetLastSuccessfulTryContent()
        {
            return m_LastSuccessfulTryZeitstempel.GetContentString();
        }

        public void SetNow(CSuccessResult Result)
        {
            lock (this)
            {
                // The attempt time moves on every call, while the success time moves only on
                // success. An empty result string therefore means the last attempt succeeded.
                m_LastTryZeitstempel.SetNow();
                if (CSuccessResult.Success(Result))
                {
                    m_LastSuccessfulTryZeitstempel.SetNow();
                    LastTryResultString.m_Value = "";
                }
                else
                {
                    LastTryResultString.m_Value = CSuccessResult.GetFehlermeldung(Result);
                }
            }

        }

        public string GetInfo()
        {
            lock (this)
            {
                System.Text.StringBuilder sb = new System.Text.StringBuilder();

                sb.Append("letzte erfolgreiche Aktualisierung: ");
                sb.Append(m_LastSuccessfulTryZeitstempel.GetContentString());

                // The last-attempt time and error text appear only when the most recent attempt
                // failed, because a success clears the error text.
                if (!string.IsNullOrEmpty(LastTryResultString.m_Value))
                {
                    sb.Append("\nletzter Aktualisierungsversuch: ");
                    sb.Append(m_LastTryZeitstempel.GetContentString());
                    sb.Append("\n");
                    sb.Append(LastTryResultString.m_Value);
                }

                return sb.ToString();
            }

        }


    }

}
