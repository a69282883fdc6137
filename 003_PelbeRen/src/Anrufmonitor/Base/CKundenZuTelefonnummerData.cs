/*
 * Builds the customer-name text for a matched phone number. At most five match labels are joined
 * by commas, and the total count follows when there are more. When the number was matched
 * indirectly, every label is wrapped in question marks.
 */
using PelbeRen.Kunden.XMLElement;
using System.Text;

namespace PelbeRen.Anrufmonitor.Base
{
    public class CKundenZuTelefonnummerData
    {
        const int MaxCountAnzeigenamen = 5;
        public List<CMatchTelefonResult> ResultArray;
        public string Fehlermeldung;
        private bool bIndirekteRufnummer= false;

        public CKundenZuTelefonnummerData(List<CMatchTelefonResult> _ResultArray, bool _bIndirekteRufnummer)
        {
            ResultArray = _ResultArray;
            bIndirekteRufnummer = _bIndirekteRufnummer;
        }

        /// <summary>
        /// For an indirect number, "Muster" is shown as "?Muster?".
        /// </summary>
        private string GetName(int Index)
        {
            string sResult = ResultArray[Index].GetBezeichnung();
            if (!bIndirekteRufnummer)
            {
                return sResult;
            }
            return "?" + sResult + "?";
        }

        public string GetKundennamen()
        {
            if (ResultArray.Count == 0)
            {
                return "";
            }
            StringBuilder s = new StringBuilder("");
            int I;
            // With seven results, the first five are listed and ", ... (7 insgesamt)" is appended;
            // with three results, only the three labels appear.
            for (I = 0; I < Math.Min(MaxCountAnzeigenamen, ResultArray.Count); I++)
            {
                if (I > 0)
                {
                    s.Append(", ");
                }
                s.Append(GetName(I));
            }
            if (ResultArray.Count > MaxCountAnzeigenamen)
            {
                s.Append(", ... (");
                s.Append(ResultArray.Count);
                s.Append(" insgesamt)");
            }
            return s.ToString();
        }


    }
}
