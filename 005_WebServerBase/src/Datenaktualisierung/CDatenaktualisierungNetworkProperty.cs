/*
 * Stores a network condition for data updates as an integer app property and converts between that
 * integer, the enum and German display text. Typ reads the stored integer back through
 * FromInteger, so a stored value outside the accepted range comes out as Never. Each instance also
 * carries a title, a category and an optional callback that decides whether access is granted.
 */
using ObbeNex.Data;
using System;

namespace WebServerBase.Datenaktualisierung
{
    public class CDatenaktualisierungNetworkProperty : CAppPropertyInteger
    {

        /// <summary>
        /// Shared instances, one for each of the three conditions, with no parent, an empty key and
        /// an access callback that returns true.
        /// </summary>
        public static CDatenaktualisierungNetworkProperty Always = new CDatenaktualisierungNetworkProperty(null, "", "", "", T_DatenaktualisierungNetworkTyp.Always, () => { return true; });
        public static CDatenaktualisierungNetworkProperty Never = new CDatenaktualisierungNetworkProperty(null, "", "", "", T_DatenaktualisierungNetworkTyp.Never, () => { return true; });
        public static CDatenaktualisierungNetworkProperty NotMetered = new CDatenaktualisierungNetworkProperty(null, "", "", "", T_DatenaktualisierungNetworkTyp.NotMetered, () => { return true; });

        public String m_Title;
        public String m_Kategorie;
        public T_DatenaktualisierungNetworkTyp Typ
        {
            get
            {
                return FromInteger(m_Value);
            }
        }

        public delegate Boolean T_HasZugriffsRechtFct();
        public T_HasZugriffsRechtFct m_HasZugriffsRechtFct;
        /// <summary>
        /// Without a callback, access counts as denied.
        /// </summary>
        public Boolean m_bHasZugriffsRecht { get { return m_HasZugriffsRechtFct != null ? m_HasZugriffsRechtFct() : false; }}

        public CDatenaktualisierungNetworkProperty(ObbeNex.Data.CAppProperties _Parent, string _Kategorie, string _Title, string _Key, T_DatenaktualisierungNetworkTyp _Default, T_HasZugriffsRechtFct _HasZugriffsRechtFct)
            : base(_Parent, _Key, ToInteger(_Default))
        {
            m_Title = _Title;
            m_Kategorie = _Kategorie;
            m_HasZugriffsRechtFct = _HasZugriffsRechtFct;
        }


        public static int ToInteger(T_DatenaktualisierungNetworkTyp Value)
        {
            return (int)Value;
        }

        public static string ToString(T_DatenaktualisierungNetworkTyp Typ)
        {
            switch (Typ)
            {
                case T_DatenaktualisierungNetworkTyp.Never:
                    return "synchronisiere nicht";
                case T_DatenaktualisierungNetworkTyp.Always:
                    return "synchronisiere immer";
                case T_DatenaktualisierungNetworkTyp.NotMetered:
                    return "synchr. nur wenn nicht gebührenpflichtig (WiFi, ...)";
                default:
                    // Any value other than the three handled conditions gets placeholder text.
                    return "????";
            }
        }

        public static T_DatenaktualisierungNetworkTyp FromInteger(int Value)
        {
            // Only 0 to 2 are accepted. Any other stored integer, for example -1 or 7, is treated
            // as Never instead of being cast to an undefined enum value.
            if (Value < 0 || Value > 2)
            {
                return T_DatenaktualisierungNetworkTyp.Never;
            }
            return (T_DatenaktualisierungNetworkTyp)Value;
        }
    }
}
