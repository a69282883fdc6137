/*
 * Models one appointment as an XML element. Typed value fields (occasion text, timestamp, end
 * time, reminder, status, category, recurrence, files, customers and users) are registered with
 * the base class for loading and saving. Helper methods turn these fields into display lines,
 * search matches, field-by-field equality and page navigation. GetStringBuilderZeilenInfo builds
 * the display line from GetZeitstempelAlsText (which appends GetTerminTypZusatz), then
 * GetZeilenInfoBeteiligte, then the occasion text; GetName and GetWidgetZeilenInfo reuse it with
 * different limits. Two temporary flags mark holiday entries and "keine Termine" placeholders,
 * which show no time text, count as involving any user and open no page.
 */
using System.Text;
using PelbeRen.Kunden.XMLElement;
using PelbeRen.Nutzer.XMLElement;
using PelbeRen.Termine.Base;
using PelbeRen.Termine.DocView;
using PelbeRen.Termine.Pages;
using ObbeNex.Base;
using ObbeNex.Pages;
using ObbeNex.XMLHelper;

using ObbeNex.Widgets;


namespace PelbeRen.Termine.XMLElement
{
	public class XmlElementTermin : XmlElementStammdatenMitZeitstempel, IItemMitWidgetView
    {
        /// <summary>
        /// Set only by the holiday constructor; this field is not registered for XML load or save.
        /// </summary>
        public bool bTempIstFeiertagEintrag;
		public int TempFeiertagTyp;

        /// <summary>
        /// Set by Get_KeineTermine_TerminItem for placeholder rows on days without appointments.
        /// </summary>
        public bool bTempMarkierungIstKeinPlanerItem;


		/// <summary>
		/// Recurrence codes stored in m_ArtWiederholung. The two-weekly code is 6 even though it is
		/// listed between weekly and monthly in m_WiederholungArtArray.
		/// </summary>
		public const int ARTWIEDERKEHREND_TAEGLICH = 0;
		public const int ARTWIEDERKEHREND_WOCHENTAGS = 1;
		public const int ARTWIEDERKEHREND_WOCHENENDEN = 2;
		public const int ARTWIEDERKEHREND_WOECHENTLICH = 3;
		public const int ARTWIEDERKEHREND_MONATLICH = 4;
		public const int ARTWIEDERKEHREND_JAEHRLICH = 5;
        public const int ARTWIEDERKEHREND_ZWEI_WOECHENTLICH = 6;

        /// <summary>
        /// Short element names that this class and its lists use in the XML.
        /// </summary>
        public static readonly string XMLNAME_TERMINARRAY = "TListe";
		public static readonly string XMLNAME_TERMINITEM = "TI";
		public static readonly string XMLNAME_ANLASS = "TA";
        public static readonly string XMLNAME_TIMESTAMP = "TT";
        public static readonly string XMLNAME_GUID = "TG";
		public static readonly string XMLNAME_ENDEZEIT = "TEZ";
		public static readonly string XMLNAME_ERINNERUNGSZEIT = "TERZ";
		public static readonly string XMLNAME_ERINNERUNG = "TER";
        public static readonly string XMLNAME_VERBERGEN = "TV";
		public static readonly string XMLNAME_STATUS = "TS";
		public static readonly string XMLNAME_KATEGORIE = "TK";
        public static readonly string XMLNAME_GUIDWIEDERKEHRENDERTERMIN = "TGW";
		public static readonly string XMLNAME_TERMINWIEDERHOLEN = "TW";
		public static readonly string XMLNAME_DATUMENDE = "TWDE";
		public static readonly string XMLNAME_DATUMSTART = "TWDS";
		public static readonly string XMLNAME_ARTWIEDERHOLUNG = "TWAW";

		
		public static readonly string XMLNAME_DOKUMENTE = "DA";
		public static readonly string XMLNAME_SONSTIGEDATEIEN = "SA";

		
		public static int STATUS_FEST = 0;
		public static int STATUS_VORMERKEN = 1;
		public static int STATUS_GESTRICHEN = 2;
		public static int STATUS_ERLEDIGT = 3;
		
		/// <summary>
		/// Parallel arrays: entry i of m_StatusArray is labelled by entry i of m_StatusTextArray,
		/// so both arrays must stay the same length and in the same order.
		/// </summary>
		public static int[] m_StatusArray = {STATUS_FEST,STATUS_VORMERKEN,STATUS_GESTRICHEN,STATUS_ERLEDIGT};
		public static string[] m_StatusTextArray = {"fest","vorgemerkt","gestrichen","erledigt"};

		/// <summary>
		/// Category codes for m_XmlKategorie. Its default of 0 makes a new item a normal
		/// appointment, and -1 marks a time slot that is only kept free.
		/// </summary>
		public static int TERMINTYP_FREIHALTEN = -1;
		public static int TERMINTYP_NORMALER_TERMIN = 0;
		public static int TERMINTYP_TELEFON = 1;
		public static int TERMINTYP_MEMO = 2;
		public static int[] m_KategorieArray = {TERMINTYP_FREIHALTEN,TERMINTYP_NORMALER_TERMIN,TERMINTYP_TELEFON,TERMINTYP_MEMO};
		public static string[] m_KategorieTextArray = {"Freihalten","Termin","Telefon","Notiz"};

        /// <summary>
        /// The display order differs from the code values: code 6 (two-weekly) sits at index 4 and
        /// code 4 (monthly) at index 5. GetWiederholungAsString looks entries up by value, so code
        /// 6 still yields "2-wöchentlich".
        /// </summary>
        public static int[] m_WiederholungArtArray = { ARTWIEDERKEHREND_TAEGLICH, ARTWIEDERKEHREND_WOCHENTAGS, ARTWIEDERKEHREND_WOCHENENDEN, ARTWIEDERKEHREND_WOECHENTLICH, ARTWIEDERKEHREND_ZWEI_WOECHENTLICH, ARTWIEDERKEHREND_MONATLICH, ARTWIEDERKEHREND_JAEHRLICH };
        public static string[] m_WiederholungArtTextArray = {"täglich","Wochentags","Wochenende","wöchentlich","2-wöchentlich", "monatlich", "jährlich"};
	
   
		public XmlElementTermin() : this(XMLNAME_TERMINITEM )
		{

		}

        /// <summary>
        /// Defaults for a new item: status 0 (fest), category 0 (normal appointment), reminder and
        /// recurrence both off.
        /// </summary>
        public XmlElementDataValueString m_XmlAnlass = new XmlElementDataValueString(XMLNAME_ANLASS);
        public XmlElementDataValueZeitstempel m_XmlZeitstempel = new XmlElementDataValueZeitstempel(XMLNAME_TIMESTAMP);
        public XmlElementDataValueString m_XmlGuid = new XmlElementDataValueString(XMLNAME_GUID);
		public XmlElementDataValueZeit m_XmlEnde = new XmlElementDataValueZeit(XMLNAME_ENDEZEIT);
		public XmlElementDataValueZeitCSpanne m_XmlErinnerungszeit = new XmlElementDataValueZeitCSpanne(XMLNAME_ERINNERUNGSZEIT);
		public XmlElementDataValueBoolean m_XmlErinnerung = new XmlElementDataValueBoolean(XMLNAME_ERINNERUNG, false);
        public XmlElementDataValueBoolean m_XmlVerbergen = new XmlElementDataValueBoolean(XMLNAME_VERBERGEN, false);
		public XmlElementDataValueInteger m_XmlStatus = new XmlElementDataValueInteger(XMLNAME_STATUS, 0);
		public XmlElementDataValueInteger m_XmlKategorie = new XmlElementDataValueInteger(XMLNAME_KATEGORIE, 0);
        public XmlElementDataValueString m_XmlGuidWiederkehrenderTermin = new XmlElementDataValueString(XMLNAME_GUIDWIEDERKEHRENDERTERMIN);
		public XmlElementDataValueBoolean m_XmlTerminWiederholen = new XmlElementDataValueBoolean(XMLNAME_TERMINWIEDERHOLEN, false);
		public XmlElementDataValueDatum m_XmlDatumEnde = new XmlElementDataValueDatum(XMLNAME_DATUMENDE);
		public XmlElementDataValueDatum m_XmlDatumStart = new XmlElementDataValueDatum(XMLNAME_DATUMSTART);
        public XmlElementDataValueInteger m_ArtWiederholung = new XmlElementDataValueInteger(XMLNAME_ARTWIEDERHOLUNG, 0);

		public XmlElementValueList_String m_XmlDokumente = new XmlElementValueList_String(XMLNAME_DOKUMENTE, "");
		public XmlElementValueList_String m_XmlSonstigeDateien = new XmlElementValueList_String(XMLNAME_SONSTIGEDATEIEN, "");


        /// <summary>
        /// The customer list is written under "KA", with each customer under "IT".
        /// </summary>
        public XmlElementValueList_ComplexData<XmlElementKunde> m_XmlKundenArray = new XmlElementValueList_ComplexData<XmlElementKunde>("KA", "IT");
        public XmlElementNutzerItemArray m_XmlNutzerArray = new XmlElementNutzerItemArray();

        public XmlElementTermin(string _XmlName)
            : base(_XmlName)
        {

        }

        /// <summary>
        /// Builds a display-only holiday entry with an empty element name. It sets the holiday's
        /// date, uses its label as the occasion and keeps its type.
        /// </summary>
        public XmlElementTermin(CFeiertagInfoTermin Feiertag)
            : base("")
        {
            SetDatum(Feiertag.m_Datum);
            m_XmlAnlass.Value = Feiertag.m_Bezeichnung;
            TempFeiertagTyp=Feiertag.m_FeiertagTyp;
            bTempIstFeiertagEintrag = true;
        }

        /// <summary>
        /// Registers every field with the base class for both load and save. bSave and Version are
        /// ignored, so every version reads and writes the same set of fields.
        /// </summary>
        protected override void UpdateComponentsForLoadOrSave(bool bSave, int Version)
        {
            AddXmlElement(m_XmlAnlass);
            AddXmlElement(m_XmlZeitstempel);
            AddXmlElement(m_XmlGuid);
            AddXmlElement(m_XmlEnde);
            AddXmlElement(m_XmlErinnerungszeit);
            AddXmlElement(m_XmlErinnerung);
            AddXmlElement(m_XmlVerbergen);
            AddXmlElement(m_XmlStatus);
            AddXmlElement(m_XmlKategorie);
            AddXmlElement(m_XmlGuidWiederkehrenderTermin);
            AddXmlElement(m_XmlTerminWiederholen);
            AddXmlElement(m_XmlDatumEnde);
            AddXmlElement(m_XmlDatumStart);
            AddXmlElement(m_ArtWiederholung);
            AddXmlElement(m_XmlKundenArray);
            AddXmlElement(m_XmlNutzerArray);
            AddXmlElement(m_XmlDokumente);
            AddXmlElement(m_XmlSonstigeDateien);
		}

		/// <summary>
		/// The name is the full display line, with the message cut near 99 characters and line
		/// breaks kept.
		/// </summary>
		public override string GetName()
		{
			return GetZeilenInfo(99, false);
		}

		/// <summary>
		/// Sorts case-insensitively by the base class's m_ListItem. The cast throws if _rhs is not
		/// an XmlElementTermin.
		/// </summary>
		public override int Compare(ICompareItem _rhs)
		{
			return CCompare.CompareNoCase(m_ListItem, ((XmlElementTermin) _rhs).m_ListItem);
		}

		/// <summary>
		/// Checks the occasion text first, then each user, then each customer, and returns on the
		/// first hit.
		/// </summary>
		public override bool Match(string Suchbegriff)
		{
            if (CCommon.Contains(m_XmlAnlass.Value, Suchbegriff))
                return true;

            foreach (XMLElementNutzer Nutzer in m_XmlNutzerArray.GetList())
            {
                if (Nutzer.Match(Suchbegriff))
                    return true;
            }

            foreach (XmlElementKunde kunde in m_XmlKundenArray.GetList())
            {
                if (kunde.Match(Suchbegriff))
                    return true;
            }

            return false;
        }

		/// <summary>
		/// Adds nothing, so appointments contribute no entries to the structure tree.
		/// </summary>
		public override void GetStrukturbaumZuordnung(List<string> Array)
		{

		}

		/// <summary>
		/// Passes the existing timestamp to the helper together with the new date.
		/// SetDatumUndStartzeit instead builds a fresh timestamp from both date and time.
		/// </summary>
		public void SetDatum(T_Datum Other)
		{
			m_XmlZeitstempel.Value = CZeitstempelHelper.SetDatum(m_XmlZeitstempel.Value , Other );
		}

		public void SetDatumUndStartzeit(T_Datum Other, T_Zeit zeit)
		{
            m_XmlZeitstempel.Value = CZeitstempelHelper.GetFromDateTime(Other, zeit);
		}


		public void SetStartzeit(int hourOfDay, int minute)
		{
            // Seconds are always reset to 0.
            m_XmlZeitstempel.Value = CZeitstempelHelper.SetTime(m_XmlZeitstempel.Value, hourOfDay, minute, 0);
		}


		public static XmlElementTermin Get_KeineTermine_TerminItem(T_Datum Datum)
		{
			return Get_KeineTermine_TerminItem(Datum, "keine Termine");
		}

		/// <summary>
		/// The flag set here makes the item skip its time text, makes IchBinBeteiligt return true
		/// and makes Execute a no-op.
		/// </summary>
		public static XmlElementTermin Get_KeineTermine_TerminItem(T_Datum Datum, string Anlass)
		{
            XmlElementTermin t = new XmlElementTermin();
            t.SetDatum(Datum);
            t.m_XmlAnlass.Value = Anlass;
            t.bTempMarkierungIstKeinPlanerItem = true;
			return t;
		}
		

		/// <summary>
		/// Holidays and placeholders count as involving any caller. Otherwise a user name must
		/// match IchName exactly, using case-sensitive Equals.
		/// </summary>
		internal bool IchBinBeteiligt(string IchName)
		{
            if (bTempIstFeiertagEintrag)
                return true;
            if (bTempMarkierungIstKeinPlanerItem)
                return true;

            foreach (XMLElementNutzer Nutzer in m_XmlNutzerArray.GetList())
			{
				if (Nutzer.m_XmlName.Value.Equals(IchName))
					return true;
			}
			
			return false;
		}

		/// <summary>
		/// Short names of the internal users, joined with ", ".
		/// </summary>
		public string GetZeilenInfoInternBeteiligte()
		{
			StringBuilder s = new StringBuilder("");

            foreach (XMLElementNutzer Nutzer in m_XmlNutzerArray.GetList())
			{
				CCommon.AppendText(s, Nutzer.GetNameKurz(), ", ");
			}
			
			return s.ToString();
		}

		/// <summary>
		/// Each customer's name is followed by its selected contacts in parentheses. For example,
		/// customer "A" with selected contacts X and Y becomes "A (X, Y)". Unselected contacts are
		/// left out, and a customer with no selected contact appears by name alone.
		/// </summary>
		public string GetZeilenInfoExternBeteiligte()
		{
			StringBuilder beteiligte = new StringBuilder("");

			foreach (XmlElementKunde kunde in m_XmlKundenArray.GetList())
			{
                string zeile= kunde.GetName();


                string strBeteiligteAnsprechpartner="";
				
				foreach (XmlElementAnsprechpartner AP in kunde.m_XmlAPArray.GetList())
				{
					if (AP.m_XmlSelected.Value)
					{
						if (!string.IsNullOrEmpty( strBeteiligteAnsprechpartner))
							strBeteiligteAnsprechpartner +=", ";
						strBeteiligteAnsprechpartner += AP.GetNameMitFunktion();
					}
				}

				if (!string.IsNullOrEmpty(strBeteiligteAnsprechpartner))
					zeile += " (" + strBeteiligteAnsprechpartner + ")";


                CCommon.AppendText(beteiligte, zeile, ", ");
			}
			
			return beteiligte.ToString();
		}

		/// <summary>
		/// Joins users and customers as "internal mit external" only when both parts are non-empty.
		/// Otherwise it returns whichever part exists, or "" when there are none.
		/// </summary>
		public string GetZeilenInfoBeteiligte()
		{
			string internBeteiligte = GetZeilenInfoInternBeteiligte();
			string externBeteiligte = GetZeilenInfoExternBeteiligte();


			if (!string.IsNullOrEmpty( internBeteiligte) && !string.IsNullOrEmpty( externBeteiligte))
			{
				return internBeteiligte + " mit " + externBeteiligte;
			}
			else  if (!string.IsNullOrEmpty(internBeteiligte))
			{
				return internBeteiligte;
			}
			else  if (!string.IsNullOrEmpty(externBeteiligte))
			{
				return externBeteiligte;
			}
			return "";
		}
		
			/// <summary>
			/// Appends markers in a fixed order: "(T)" for telephone, "(N)" for memo, "(w)" for
			/// recurring, then the status. "Erledigt" wins over "vorgemerkt", and fest or
			/// gestrichen add nothing.
			/// </summary>
			public string GetTerminTypZusatz()
		{
			StringBuilder s = new StringBuilder("");

			if (m_XmlKategorie.Value == TERMINTYP_TELEFON)
			{
				CCommon.AppendText(s, "(T)", " ");
			}

			if (m_XmlKategorie.Value == TERMINTYP_MEMO)
			{
				CCommon.AppendText(s, "(N)", " ");
			}

			if (m_XmlTerminWiederholen.Value)
			{
				CCommon.AppendText(s, "(w)", " ");
			}


			if (m_XmlStatus.Value == STATUS_ERLEDIGT)
			{
				CCommon.AppendText(s, "(erledigt)", " ");
			}
			else 
			{
				if (m_XmlStatus.Value == STATUS_VORMERKEN)
				{
					CCommon.AppendText(s, "(vorgemerkt)", " ");
				} 
			}


			return s.ToString();
		}



		/// <summary>
		/// Virtual so derived items can override it. Holiday entries and placeholders return false
		/// here, so they get no time text at all.
		/// </summary>
		protected virtual bool HasZeitstempelAlsText()
		{
			if (bTempIstFeiertagEintrag)
                return false;
            if (bTempMarkierungIstKeinPlanerItem)
                return false;

            return true;
        }


        public string GetZeitstempelAlsText()
        {
            if (!HasZeitstempelAlsText())
                return "";

			StringBuilder s = new StringBuilder("");
			
			// A time slot that is only kept free shows the word "freihalten" instead of any times.
			if (IstFreihalten())
			{
				CCommon.AppendText(s, "freihalten", " ");
			}
			else 
			{
                CCommon.AppendText(s, string.Format("{0:HH:mm}", m_XmlZeitstempel.Value), " ");

                // The end time is added after " - " only when it differs from the start. A 09:00
                // start with a 09:00 end therefore shows just "09:00".
                if (m_XmlEnde.Value.Compare(m_XmlZeitstempel.Zeit) != 0)
                {
                    CCommon.AppendText(s, m_XmlEnde.Value.ToString(), " - ");
                }
			}
			
			CCommon.AppendText(s, GetTerminTypZusatz(), " ");
			
			return s.ToString();
		}
		
		
		public string GetZeilenInfo(int MaxMessageLength, bool bReplaceEnter)
		{
            return GetStringBuilderZeilenInfo(MaxMessageLength, bReplaceEnter).ToString();
        }


        /// <summary>
        /// Builds the line from the time text, then the participants, then the occasion text.
        /// </summary>
        public StringBuilder GetStringBuilderZeilenInfo(int MaxMessageLength, bool bReplaceEnter)
        {
            StringBuilder info = new StringBuilder();

            CCommon.AppendText(info, GetZeitstempelAlsText(), " ");

            
            CCommon.AppendText(info, GetZeilenInfoBeteiligte(), " ");

            
            string logMessage = m_XmlAnlass.Value;
            
            // Tabs and line breaks become spaces, so the text fits on one line.
            if (bReplaceEnter)
            {
                logMessage = logMessage.Replace("\n", " ");
                logMessage = logMessage.Replace("\r", " ");
                logMessage = logMessage.Replace("\t", " ");
            }
            // Text is cut only when it exceeds the limit by more than 10 characters. With limit
            // 99, a 109-character text stays whole, while a 110-character text becomes 98
            // characters plus "...", 101 in all.
            if (logMessage.Length > MaxMessageLength + 10)
            {
                logMessage = logMessage.Substring(0, MaxMessageLength - 1);
                logMessage = logMessage + "...";
            }
            // When line breaks are kept, the occasion text starts on its own line.
            CCommon.AppendText(info, logMessage, bReplaceEnter ? " " : "\n");


			
			return info;
		}

        /// <summary>
        /// Compares field by field and returns on the first difference. The reminder time counts
        /// only when the reminder is on, and the recurrence details only when the item recurs.
        /// Customers, their contacts and users are compared position by position, so the same
        /// entries in a different order count as different. Users are compared by name only.
        /// Documents and other files are not compared.
        /// </summary>
        internal bool isEqual(XmlElementTermin Other)
		{
			if (this == Other)
				return true;

            if (CCompare.Compare(m_XmlAnlass, Other.m_XmlAnlass) != 0)
				return false;

			if (CCompare.Compare(m_XmlZeitstempel, Other.m_XmlZeitstempel) != 0)
				return false;

            if (CCompare.Compare(m_XmlGuid, Other.m_XmlGuid) != 0)
				return false;

            if (CCompare.Compare(m_XmlEnde, Other.m_XmlEnde) != 0)
				return false;

            if (CCompare.Compare(m_XmlErinnerung, Other.m_XmlErinnerung) != 0)
				return false;

            if (m_XmlErinnerung.Value)
			{
                if (CCompare.Compare(m_XmlErinnerungszeit, Other.m_XmlErinnerungszeit) != 0)
					return false;
			}

            if (CCompare.Compare(m_XmlStatus, Other.m_XmlStatus) != 0)
				return false;

            if (CCompare.Compare(m_XmlKategorie, Other.m_XmlKategorie) != 0)
				return false;

            if (CCompare.Compare(m_XmlTerminWiederholen, Other.m_XmlTerminWiederholen) != 0)
				return false;


            if (m_XmlTerminWiederholen.Value)
			{

                if (CCompare.Compare( m_XmlGuidWiederkehrenderTermin, Other.m_XmlGuidWiederkehrenderTermin) != 0)
                    return false;

                if (CCompare.Compare( m_XmlDatumEnde, Other.m_XmlDatumEnde) != 0)
					return false;

                if (CCompare.Compare( m_XmlDatumStart, Other.m_XmlDatumStart) != 0)
					return false;

                if (CCompare.Compare( m_ArtWiederholung, Other.m_ArtWiederholung) != 0)
					return false;
			}

			
			if (CCompare.Compare( m_XmlKundenArray.GetList().Count, Other.m_XmlKundenArray.GetList().Count) != 0)
				return false;

			for (int j=0;j<m_XmlKundenArray.GetList().Count;j++)
			{
				XmlElementKunde MyKunde = m_XmlKundenArray.GetList()[j];
				XmlElementKunde OtherKunde = Other.m_XmlKundenArray.GetList()[j];
				if (CCompare.Compare( MyKunde.GetName(), OtherKunde.GetName())!=0)
					return false;

				if (MyKunde.m_XmlAPArray.GetList().Count != OtherKunde.m_XmlAPArray.GetList().Count)
					return false;
				for (int k =0;k<MyKunde.m_XmlAPArray.GetList().Count;k++)
				{
					XmlElementAnsprechpartner MyAP = MyKunde.m_XmlAPArray.GetList()[k];
					XmlElementAnsprechpartner OtherAP = OtherKunde.m_XmlAPArray.GetList()[k];

					if (CCompare.Compare(MyAP.GetNameMitFunktion(), OtherAP.GetNameMitFunktion())!=0)
						return false;

					if (MyAP.m_XmlSelected.Value!=OtherAP.m_XmlSelected.Value)
						return false;
				}
			}
			

            if (CCompare.Compare( m_XmlNutzerArray.GetList().Count, Other.m_XmlNutzerArray.GetList().Count) != 0)
				return false;

            for (int j = 0; j < m_XmlNutzerArray.GetList().Count; j++)
			{
                XMLElementNutzer MyNutzer = m_XmlNutzerArray.GetList()[j];
                XMLElementNutzer OtherNutzer = Other.m_XmlNutzerArray.GetList()[j];

				if (CCompare.Compare( MyNutzer.GetName(), OtherNutzer.GetName())!=0)
					return false;


			}

			return true;
		}

		
		/// <summary>
		/// Delegates to the base class's CopyFromViaXml with version 1.
		/// </summary>
		internal void CopyFrom(XmlElementTermin Other)
		{
            CopyFromViaXml(Other, 1);
		}



		public string GetKategorieAsString()
		{
			return GetKategorieAsString(m_XmlKategorie.Value);
		}

		public string GetWiederholungAsString()
		{
			return GetWiederholungAsString(m_ArtWiederholung.Value);
		}

		public string GetStatusAsString()
		{
			return GetStatusAsString(m_XmlStatus.Value);
		}

		/// <summary>
		/// Linear search by value; an unknown code returns "???".
		/// </summary>
		public static string GetKategorieAsString(int Kategorie)
		{
			for (int i=0;i<m_KategorieArray.Length;i++)
			{
				if (Kategorie== m_KategorieArray[i])
				{
					return m_KategorieTextArray[i];
				}
			}
			return "???";
		}
		public static string GetWiederholungAsString(int Art)
		{
			for (int i = 0; i < m_WiederholungArtArray.Length; i++)
			{
				if (Art == m_WiederholungArtArray[i])
				{
					return m_WiederholungArtTextArray[i];
				}
			}
			return "???";
		}

		public static string GetStatusAsString(int Status)
		{
			for (int i=0;i<m_StatusArray.Length;i++)
			{
				if (Status == m_StatusArray[i])
				{
					return m_StatusTextArray[i];
				}
			}
			return "???";
		}


		public string GetEndezeitAsString()
		{
			return m_XmlEnde.Value.ToString();
		}

		
		public T_Zeit GetStartzeit()
		{
			return m_XmlZeitstempel.Zeit;
		}

		/// <summary>
		/// The reminder fires at the start time minus the lead time. For example, a 10:00 start
		/// with a 00:15 lead gives 09:45.
		/// </summary>
		public T_Zeit GetRealZeitErinnerung()
		{
			// Subtracts on a new T_Zeit built from the start time, not on the value GetStartzeit
			// returned.
			T_Zeit real=new T_Zeit( GetStartzeit());
			real.Sub( m_XmlErinnerungszeit.Value);
			
			return real;
		}
		
		
		/// <summary>
		/// End time minus start time; 09:00 to 10:30 gives a span of 1:30.
		/// </summary>
		public T_ZeitCSpanne GetDauer()
		{
			return m_XmlEnde.Value.Sub(GetStartzeit());
		}
		
		public string GetDauerAsString()
		{
			return GetDauer().ToString();
		}
		
		/// <summary>
		/// Returns "aus" when the reminder is off, "pünktlich" for a zero lead time, and otherwise
		/// the lead time followed by "vorher".
		/// </summary>
		public string GetErinnerungAsString()
		{
            if (!m_XmlErinnerung.Value)
				return "aus";
			
            if (m_XmlErinnerungszeit.Value.GetTotalSeconds() == 0)
				return "pünktlich";
			
            return m_XmlErinnerungszeit.Value.ToString() + " vorher";
		}
		
		
		/// <summary>
		/// Only normal appointments have an end time. Telephone, memo and kept-free items have just
		/// a start, which makes this the exact opposite of HabeStartUndKeineEndeZeit.
		/// </summary>
		public bool HabeStartUndEndeZeit()
		{
			return m_XmlKategorie.Value == TERMINTYP_NORMALER_TERMIN;
		}
		

		public bool HabeStartUndKeineEndeZeit()
		{
            return m_XmlKategorie.Value != TERMINTYP_NORMALER_TERMIN;
		}

		public bool IstFreihalten()
		{
			return m_XmlKategorie.Value == TERMINTYP_FREIHALTEN;
		}

		public T_Datum GetDatum()
		{
			return m_XmlZeitstempel.Datum;
		}

		public string GetDatumAsString()
		{
            return GetDatum().ToString();
		}


        public virtual int GetWidgetItemIcon()
        {
            return 0;
        }

		/// <summary>
		/// Widget lines are never bold; they use a 100-character limit with line breaks replaced.
		/// </summary>
		public virtual StringBuilder GetWidgetZeilenInfo(out bool bBold)
		{
			bBold = false;
			return GetStringBuilderZeilenInfo(100, true);
		}


        /// <summary>
        /// The key is the zero-padded year, month and day followed by the GUID. Year 7, month 3,
        /// day 5 gives "00070305" plus the GUID.
        /// </summary>
        public virtual string GetItemRefData()
        {
            T_Datum datum= m_XmlZeitstempel.Datum;
            return string.Format("{0:0000}{1:00}{2:00}{3}",datum.Jahr,datum.Monat,datum.Tag,m_XmlGuid.Value);
        }


        /// <summary>
        /// The copy has its reminder switched off and its lead time set to zero; the changes are
        /// made only on the new object.
        /// </summary>
        public static XmlElementTermin MakeCopyOhneErinnerung(XmlElementTermin Data)
        {
            XmlElementTermin ret = new XmlElementTermin();
            ret.CopyFrom(Data);
            ret.m_XmlErinnerung.Value = false;
            ret.m_XmlErinnerungszeit.Value.Stunden=0;
            ret.m_XmlErinnerungszeit.Value.Minuten=0;
            ret.m_XmlErinnerungszeit.Value.Sekunden=0;
            return ret;
        }

        /// <summary>
        /// Gives the base class the field that holds this item's timestamp.
        /// </summary>
        protected override XmlElementDataValueZeitstempel GetXmlZeitstempel()
        {
            return m_XmlZeitstempel;
        }

        /// <summary>
        /// Holidays and placeholders return a completed task and open no page. Any other item opens
        /// its content page.
        /// </summary>
        public virtual Task Execute(PageBaseWithProgress page, CTerminView TerminView, CTerminDoc TerminDoc)
        {
            if (bTempIstFeiertagEintrag)
                return Task.FromResult(true);
            if (bTempMarkierungIstKeinPlanerItem)
                return Task.FromResult(true);

            return page.StartNewPage(new PageTerminContent(TerminView, TerminDoc,this));
        }
    }
}
