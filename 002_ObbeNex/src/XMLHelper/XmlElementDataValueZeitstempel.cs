using System;
using System.Globalization;
using ObbeNex.Base;

namespace ObbeNex.XMLHelper
{
	/// <summary>
	/// Timestamp value, written as yyyyMMddHHmmss (local time, no zone). The value is held to whole
	/// seconds, so a saved and loaded timestamp compares equal to the one in memory.
	/// </summary>
	public class XmlElementDataValueZeitstempel : XmlElementDataValue
	{
		const string Format = "yyyyMMddHHmmss";

		DateTime _Value;
		DateTime m_InitialValue;

		/// <summary>
		/// Fractions of a second are cut off on assignment; Kind is kept.
		/// </summary>
		public DateTime Value
		{
			get { return _Value; }
			set { _Value = new DateTime(value.Ticks - value.Ticks % TimeSpan.TicksPerSecond, value.Kind); }
		}

		public XmlElementDataValueZeitstempel(string _Name)
			: base(_Name)
		{
		}

		public T_Datum Datum
		{
			get { return new T_Datum(Value); }
		}

		public T_Zeit Zeit
		{
			get { return new T_Zeit(Value); }
		}

		/// <summary>
		/// Display text, e.g. "15.03.24 14:30"; empty while no timestamp is set.
		/// </summary>
		public string GetZeitstempelAlsText()
		{
			if (_Value == m_InitialValue)
			{
				return "";
			}
			return _Value.ToString("dd.MM.yy HH:mm", CultureInfo.InvariantCulture);
		}

		public static string GetZeitstempelAsString(DateTime Zeitstempel)
		{
			return Zeitstempel.ToString(Format, CultureInfo.InvariantCulture);
		}

		/// <summary>
		/// Reads yyyyMMddHHmmss, or else an ISO-8601 text. Empty or other text is an error and gives
		/// the default DateTime.
		/// </summary>
		public static DateTime SetZeitstempelFromString(int MainVersion, string Val, out CSuccessResult sr)
		{
			DateTime Result;
			string Text = (Val ?? "").Trim();
			if (DateTime.TryParseExact(Text, Format, CultureInfo.InvariantCulture, DateTimeStyles.None, out Result)
				|| (Text.Length > 0 && DateTime.TryParse(Text, CultureInfo.InvariantCulture, DateTimeStyles.None, out Result)))
			{
				sr = CSuccessResult.OK();
				return Result;
			}
			sr = CSuccessResult.Fehler("Zeitstempel jjjjMMddHHmmss erwartet. gefunden: " + Val);
			return default(DateTime);
		}

		protected override bool IsCurrentDefaultInitialValue()
		{
			return (_Value == m_InitialValue);
		}

		protected override string GetValueAsString()
		{
			return GetZeitstempelAsString(Value);
		}

		/// <summary>
		/// Empty text means no timestamp and gives the initial value.
		/// </summary>
		protected override CSuccessResult SetValueFromString(int MainVersion, string Val)
		{
			if (string.IsNullOrWhiteSpace(Val))
			{
				_Value = m_InitialValue;
				return CSuccessResult.OK();
			}
			CSuccessResult sr;
			DateTime tmp = SetZeitstempelFromString(MainVersion, Val, out sr);
			if (CSuccessResult.Success(sr))
			{
				Value = tmp;
			}
			return sr;
		}
	}
}
