using System;
using ObbeNex.Base;

namespace ObbeNex.XMLHelper
{
	/// <summary>
	/// Master-data item dated by one of its timestamp elements (calls, mails, appointments, time
	/// entries). Lists sort by it and group it under headings ("heute", "gestern", dd.MM.yyyy).
	/// </summary>
	public abstract class XmlElementStammdatenMitZeitstempel : XmlElementStammdaten, IItemMitZeitstempel
	{
		public XmlElementStammdatenMitZeitstempel(string _Name)
			: base(_Name)
		{
		}

		protected abstract XmlElementDataValueZeitstempel GetXmlZeitstempel();

		public DateTime GetZeitstempel()
		{
			return GetXmlZeitstempel().Value;
		}

		public T_Datum m_Zeitstempel_Datum
		{
			get { return GetXmlZeitstempel().Datum; }
		}

		public T_Zeit m_Zeitstempel_Zeit
		{
			get { return GetXmlZeitstempel().Zeit; }
		}

		public string m_UeberschriftText
		{
			get { return GetUeberschriftText(); }
		}

		/// <summary>
		/// "heute" and "gestern" are judged against the current day, older days show as dd.MM.yyyy.
		/// Never null.
		/// </summary>
		protected virtual string GetUeberschriftText()
		{
			DateTime Zeitstempel = GetZeitstempel();
			CDatumKlassifikation DK = new CDatumKlassifikation(new T_Datum(Zeitstempel));
			if (DK.GetKlassifikation_Heute())
			{
				return "heute";
			}
			if (DK.GetKlassifikation_Gestern())
			{
				return "gestern";
			}
			return string.Format("{0:dd.MM.yyyy}", Zeitstempel);
		}

		/// <summary>
		/// Set by the list for the first item of each run of equal headings; setting it raises no
		/// PropertyChanged.
		/// </summary>
		public bool _IstUeberschriftSichtbar = true;

		public bool m_IstUeberschriftSichtbar
		{
			get { return _IstUeberschriftSichtbar; }
		}
	}
}
