/*
 * A small mapping layer over LINQ to XML: each data item is an element with an upper-cased name,
 * writes itself under a parent XElement and reads itself back. Complex items keep a dictionary of
 * children keyed by element name, which the subclass rebuilds through
 * UpdateComponentsForLoadOrSave at the start of every write and every read, so the child set
 * matches the object's current fields. Value items turn their value into element text and back,
 * and those that track an initial value skip writing it while unchanged, unless bWriteAll is set.
 * Reading looks up each child element by upper-cased name and stops at the first failing result.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Text;
using System.Xml.Linq;
using ObbeNex.Base;
using ObbeNex.DocView;

namespace ObbeNex.XMLHelper
{
	public abstract class XmlElementDataBase
	{
		string _XmlElementName;
		public string m_XmlElementName
		{
			get { return _XmlElementName; }
			// Names are kept upper-case so that ReadFrom, which upper-cases each element's local
			// name, finds children regardless of the case used in the XML.
			set { _XmlElementName = value.ToUpper(); }
		}

		public XmlElementDataBase(string _Name)
		{
			_XmlElementName = _Name.ToUpper();
		}

		public virtual void ResetForRead()
		{
		}

		public abstract CSuccessResult WriteTo(int MainVersion, XElement Parent, bool bWriteAll);
		public abstract CSuccessResult ReadFrom(int MainVersion, XElement Parent);

		/// <summary>
		/// Writes with bWriteAll false, so values still at their initial value are left out;
		/// returns null if any write fails.
		/// </summary>
		public virtual XDocument GetAsXMLDoc(int MainVersion = 1)
		{
			XDocument XDoc = new XDocument();

			XElement Parent = new XElement(m_XmlElementName);
			XDoc.Add(Parent);

			if (!CSuccessResult.Success(WriteTo(MainVersion, Parent, false)))
			{
				return null;
			}
			return XDoc;
		}
		
		/// <summary>
		/// A StringWriter reports UTF-16, so the XML declaration written by Save names that
		/// encoding; a failed write gives an empty string.
		/// </summary>
		public virtual string GetAsXMLString(int MainVersion = 1)
		{
			var doc = GetAsXMLDoc(1);
			if (doc == null)
			{
				return "";
			}
			StringBuilder sb = new StringBuilder();
			using (StringWriter writer = new StringWriter(sb))
			{
				doc.Save(writer);
			}
			return sb.ToString();
		}

		/// <summary>
		/// Copies by writing Other with bWriteAll true, so every value, defaults included, is
		/// written and then read into this object. A copy onto itself returns true at once, and an
		/// empty name falls back to "R" because XElement needs a non-empty name.
		/// </summary>
		public virtual bool CopyFromViaXml(XmlElementDataBase Other, int MainVersion = 1)
		{
			if (this == Other)
			{
				return true;
			}
			string Name = this.m_XmlElementName;
			if (string.IsNullOrEmpty(Name))
			{
				Name = "R";
			}

			XDocument XDoc = new XDocument();
			XElement Parent = new XElement(Name);
			XDoc.Add(Parent);

			if (!CSuccessResult.Success(Other.WriteTo(MainVersion, Parent, true)))
			{
				return false;
			}
			if (!CSuccessResult.Success(ReadFrom(MainVersion, Parent)))
			{
				return false;
			}
			return true;

		}
	}

	public abstract class XmlElementComplexData:XmlElementDataBase
	{
		/// <summary>
		/// When true, WriteTo puts the children straight into the given parent instead of into a
		/// new element named after this item; GetAsXMLDoc and CopyFromViaXml set it only around
		/// their own call.
		/// </summary>
		public bool m_bNoExtraParent;
		/// <summary>
		/// Keyed by upper-case element name; AddXmlElement replaces any earlier child with the same
		/// name.
		/// </summary>
		Dictionary<string, XmlElementDataBase> m_Children = new Dictionary<string, XmlElementDataBase>();

		public XmlElementComplexData(string _Name)
			:base(_Name)
		{
		}

		protected abstract void UpdateComponentsForLoadOrSave(bool bSave, int Version);

		public void ClearChildren()
		{
			m_Children.Clear();
		}

		public void AddXmlElement(XmlElementDataBase Item)
		{
			m_Children[Item.m_XmlElementName] = Item;
		}

		/// <summary>
		/// Rebuilds the child set before writing and returns the first failing child result; an
		/// exception is caught and its stack trace is passed to TraceDebug.
		/// </summary>
		public CSuccessResult WriteChildren(int MainVersion, XElement Parent, bool bWriteAll)
		{
			try
			{
				ClearChildren();

				UpdateComponentsForLoadOrSave(true, MainVersion);

				foreach (var item in m_Children.Values)
				{
					var tmp = item.WriteTo(MainVersion, Parent, bWriteAll);
					if (!CSuccessResult.Success(tmp))
					{
						return tmp;
					}
				}
			}
			catch (Exception exception)
			{
				CObject.TraceDebug(exception.StackTrace);
			}
			return CSuccessResult.OK();
		}

		/// <summary>
		/// For example, CBV("X") writes
		/// &lt;X&gt;&lt;BV1&gt;…&lt;/BV1&gt;&lt;BV2&gt;…&lt;/BV2&gt;&lt;/X&gt; under Parent,
		/// including only non-empty values unless bWriteAll is set; with the flag set, BV1 and BV2
		/// go directly under Parent.
		/// </summary>
		public override CSuccessResult WriteTo(int MainVersion, XElement Parent, bool bWriteAll)
		{
			XElement ParentForChildren;
			if (m_bNoExtraParent || string.IsNullOrEmpty(m_XmlElementName))
			{
				ParentForChildren = Parent;
			}
			else
			{
				ParentForChildren = new XElement(m_XmlElementName);
				Parent.Add(ParentForChildren);
			}
			return WriteChildren(MainVersion, ParentForChildren, bWriteAll);
		}

		/// <summary>
		/// The order matters: the children must be registered before the walk so their names can be
		/// found, and they are reset before any value is read. Only direct child elements that are
		/// not empty are read, and unknown names are ignored; a child missing from the XML keeps
		/// whatever value it holds after ResetForRead.
		/// </summary>
		public override CSuccessResult ReadFrom(int MainVersion, XElement Parent)
		{
			ClearChildren();
			UpdateComponentsForLoadOrSave(false, MainVersion);
			ResetForRead();

			foreach (var child in Parent.Nodes())
			{
				if (child is XElement)
				{
					var Element = child as XElement;
					if (!Element.IsEmpty)
					{
						XmlElementDataBase me;
						string Name = Element.Name.LocalName.ToUpper();
						if (m_Children.TryGetValue(Name, out me))
						{
							var tmp = me.ReadFrom(MainVersion, Element);
							if (!CSuccessResult.Success(tmp))
							{
								return tmp;
							}
						}
					}
				}
			}
			return CSuccessResult.OK();
		}
		public override void ResetForRead()
		{
			foreach (var me in m_Children)
			{
				me.Value.ResetForRead();
			}
 		}

		/// <summary>
		/// Suppresses the extra element, so the document root, which is already named after this
		/// item, holds the children directly.
		/// </summary>
		public override XDocument GetAsXMLDoc(int MainVersion = 1)
		{
			m_bNoExtraParent = true;
			XDocument Result = base.GetAsXMLDoc(MainVersion);
			m_bNoExtraParent = false;
			return Result;
		}

		public override bool CopyFromViaXml(XmlElementDataBase _Other, int MainVersion = 1)
		{
			// Sources that are not complex data are refused. Setting the flag on Other makes its
			// children land directly in the temporary root, which ReadFrom on this object then
			// walks as its own children.
			XmlElementComplexData Other = _Other as XmlElementComplexData;
			if (Other == null)
			{
				return false;
			}
			Other.m_bNoExtraParent = true;
			bool Result = base.CopyFromViaXml(Other, MainVersion);
			Other.m_bNoExtraParent = false;
			return Result;
		}
	}

	/// <summary>
	/// Wraps one item as its only child, named after that item, and registers it again on every
	/// load or save.
	/// </summary>
	internal class XmlLoadAndSaveDirektHelper : XmlLoadAndSave
	{
		XmlElementDataBase m_Data;

		public XmlLoadAndSaveDirektHelper(XmlElementDataBase _Data) : base(_Data.m_XmlElementName)
		{
			m_Data = _Data;
		}

		protected override void UpdateComponentsForLoadOrSave(bool bSave, int Version)
		{
			AddXmlElement(m_Data);
		}
	}

	public abstract class XmlElementDataValue:XmlElementDataBase
	{
		public XmlElementDataValue(string _Name)
			:base(_Name)
		{
		}

		/// <summary>
		/// The default return of false means the value is written every time.
		/// </summary>
		protected virtual bool IsCurrentDefaultInitialValue()
		{
			return false;
		}

		public override CSuccessResult WriteTo(int MainVersion, XElement Parent, bool bWriteAll)
		{
			if (bWriteAll || !IsCurrentDefaultInitialValue())
			{
				// The element text is the value's string form; for example, an integer 42 under
				// the name "A" becomes <A>42</A>.
				XElement me = new XElement(m_XmlElementName, GetValueAsString());
				Parent.Add(me);
			}
			return CSuccessResult.OK();
		}
		public override CSuccessResult ReadFrom(int MainVersion, XElement Parent)
		{
			//if it is not initial (default) it is initialized as key is not there
			//there is no need to compare old value to default value
			return SetValueFromString(MainVersion, Parent.Value);
		}

		protected abstract string GetValueAsString();
		protected abstract CSuccessResult SetValueFromString(int MainVersion, string Val);

	}

	public class XmlElementDataValueInteger:XmlElementDataValue
	{
		public int _Value;
		public int Value
		{
			get { return _Value; }
			set { _Value = value; }
		}

		/// <summary>
		/// Captured in the constructor; while Value equals it, WriteTo skips the element unless
		/// bWriteAll is set.
		/// </summary>
		int m_InitialValue;

		public XmlElementDataValueInteger(string _Name, int _InitialValue=0)
			:base(_Name)
		{
			_Value = m_InitialValue = _InitialValue;
		}

		protected override bool IsCurrentDefaultInitialValue()
		{
			return (_Value == m_InitialValue);
		}

		protected override string GetValueAsString()
		{
			return string.Format("{0}", Value);
		}

		protected override CSuccessResult SetValueFromString(int MainVersion, string Val)
		{
			int tmp;
			if (!int.TryParse(Val, out tmp))
			{
				CSuccessResult.Fehler(("int erwartet. gefunden: " + Val));
			}
			Value = tmp;
			return CSuccessResult.OK();
		}
	}

	public class XmlElementDataValueUnsignedInteger:XmlElementDataValue
	{
		public uint _Value;
		public uint Value
		{
			get { return _Value; }
			set { _Value = value; }
		}

		uint m_InitialValue;

		public XmlElementDataValueUnsignedInteger(string _Name, uint _InitialValue = 0)
			: base(_Name)
		{
			_Value = m_InitialValue = _InitialValue;
		}

		protected override bool IsCurrentDefaultInitialValue()
		{
			return (_Value == m_InitialValue);
		}

		protected override string GetValueAsString()
		{
			return string.Format("{0}", Value);
		}

		protected override CSuccessResult SetValueFromString(int MainVersion, string Val)
		{
			uint tmp;
			if (!uint.TryParse(Val, out tmp))
			{
				CSuccessResult.Fehler(("uint erwartet. gefunden: " + Val));
			}
			Value = tmp;
			return CSuccessResult.OK();
		}
	}

	public class XmlElementDataValueLong : XmlElementDataValue
	{
		public long _Value;
		public long Value
		{
			get { return _Value; }
			set { _Value = value; }
		}

		long m_InitialValue;

		public XmlElementDataValueLong(string _Name, long _InitialValue=0)
			: base(_Name)
		{
			_Value = m_InitialValue = _InitialValue;
		}

		protected override bool IsCurrentDefaultInitialValue()
		{
			return (_Value == m_InitialValue);
		}

		protected override string GetValueAsString()
		{
			return string.Format("{0}", Value);
		}

		protected override CSuccessResult SetValueFromString(int MainVersion, string Val)
		{
			long tmp;
			if (!long.TryParse(Val, out tmp))
			{
				CSuccessResult.Fehler(("int erwartet. gefunden: " + Val));
			}
			Value = tmp;
			return CSuccessResult.OK();
		}
	}

	public class XmlElementDataValueBoolean : XmlElementDataValue
	{
		public bool Value;

		bool m_InitialValue;

		public XmlElementDataValueBoolean(string _Name, bool _InitialValue=false)
			: base(_Name)
		{
			Value = m_InitialValue = _InitialValue;
		}

		protected override bool IsCurrentDefaultInitialValue()
		{
			return (Value == m_InitialValue);
		}

		/// <summary>
		/// Writes a bool as "0" or "1"; reading also accepts j, y, J and Y for true, and n and N
		/// for false.
		/// </summary>
		public static string GetBoolValueAsString(bool Value)
		{
			if (!Value)
			{
				return "0";
			}
			else
			{
				return "1";
			}

		}
		/// <summary>
		/// Any other text, such as "true" or "yes", returns a Fehler result and leaves Value as it
		/// was; the comparison is exact, with no trimming.
		/// </summary>
		public static CSuccessResult SetValueFromString(int MainVersion, string Val, ref bool Value)
		{
			if (Val.Equals("1") || Val.Equals("j") || Val.Equals("y") || Val.Equals("J") || Val.Equals("Y"))
			{
				Value = true;
			}
			else
			if (Val.Equals("0") || Val.Equals("n") || Val.Equals("N"))
			{
				Value = false;
			}
			else
			{
				return CSuccessResult.Fehler((string.Format("0/1/j/y/n erwartet. gefunden: {0}", Val)));
			}
			return CSuccessResult.OK();
		}


		protected override string GetValueAsString()
		{
			return GetBoolValueAsString(Value);
		}

		protected override CSuccessResult SetValueFromString(int MainVersion, string Val)
		{
			return SetValueFromString(MainVersion, Val, ref Value);
		}
	}

	public class XmlElementDataValueString : XmlElementDataValue
	{
		//Eigenschaften keine Auswertung, da wir bei null immer Fehler bekommen.
		public string Value
		{
			// Null reads as an empty string; IsCurrentDefaultInitialValue treats null and empty
			// alike, so an empty string is written only when bWriteAll is set.
			get { if (_Value == null) { return ""; } return _Value; }
			set { _Value = value; }
		}
		public string _Value = "";

		public XmlElementDataValueString(string _Name)
			:base(_Name)
		{
		}

		protected override bool IsCurrentDefaultInitialValue()
		{
			return (string.IsNullOrEmpty(_Value));
		}

		protected override string GetValueAsString()
		{
			return Value;
		}
		protected override CSuccessResult SetValueFromString(int MainVersion, string Val)
		{
			Value = Val;
			return CSuccessResult.OK();
		}
	}

	public class XmlElementDataValueGuid : XmlElementDataValueString
	{
		/// <summary>
		/// Parses Value on every get and returns a fresh CGuid when parsing fails; the setter
		/// stores the Guid's string form.
		/// </summary>
		CGuid m_Guid
		{
			get
			{
				CGuid res = new CGuid();
				if (res.GUIDFromString(this.Value))
				{
					return res;
				}
				return new CGuid();
			}
			set { Value = value.ToString(); }
		}

		public XmlElementDataValueGuid(string _Name)
			:base(_Name)
		{
			// Each new instance starts with a newly created Guid, which is non-empty and is
			// therefore written.
			m_Guid = CGuid.CreateNewGuid();
		}
	}

	public class XmlElementDataValueDouble : XmlElementDataValue
	{
		public double _Value;
		public double Value
		{
			get { return _Value; }
			set { _Value = value; }
		}

		double m_InitialValue;
		/// <summary>
		/// Passed unchanged to CCommon.FormatLocale when the value is written.
		/// </summary>
		int m_AnzahlNK=-1;
		public XmlElementDataValueDouble(string _Name, int _AnzahlNK = -1, double _InitialValue = 0)
			: base(_Name)
		{
			_Value = m_InitialValue = _InitialValue;
			m_AnzahlNK = _AnzahlNK;
		}

		protected override bool IsCurrentDefaultInitialValue()
		{
			return (_Value == m_InitialValue);
		}

		protected override string GetValueAsString()
		{
			return CCommon.FormatLocale(Value, m_AnzahlNK, false);
		}

		protected override CSuccessResult SetValueFromString(int MainVersion, string Val)
		{
			double tmp;
            if (!CCommon.GetValueFromString(Val, out tmp))
            {
                CSuccessResult.Fehler(("double erwartet. gefunden: " + Val));
            }

            Value = tmp;
            return CSuccessResult.OK();
		}
	}

	/// <summary>
	/// There is no default check, so the color is always written; reading parses the text with
	/// Color.FromArgb.
	/// </summary>
	public class XmlElementDataValueColor : XmlElementDataValue
	{
		public Microsoft.Maui.Graphics.Color _Value;
		public Microsoft.Maui.Graphics.Color Value
		{
			get { return _Value; }
			set { _Value = value; }
		}

		public XmlElementDataValueColor(string _Name)
			: this(_Name, Microsoft.Maui.Graphics.Colors.Black)
		{
		}

		public XmlElementDataValueColor(string _Name, Microsoft.Maui.Graphics.Color Default)
			: base(_Name)
		{
			_Value = Default;
		}

		protected override string GetValueAsString()
		{
			return CCommon.GetColorAsHexString(Value);
		}

		protected override CSuccessResult SetValueFromString(int MainVersion, string Val)
		{
			Value = Microsoft.Maui.Graphics.Color.FromArgb(Val);
			return CSuccessResult.OK();
		}
	}

	public class XmlElementDataValueDatum : XmlElementDataValue
	{
		public T_Datum Value
		{
			get { if (_Value == null) { return new T_Datum(); } return _Value; }
			set { _Value = value; }
		}
		public T_Datum _Value = new T_Datum();
		public XmlElementDataValueDatum(string _Name)
			: base(_Name)
		{
		}

		/// <summary>
		/// The date is always written; reading hands the text to T_Datum.InitFromXMLString and
		/// returns its result.
		/// </summary>
		protected override string GetValueAsString()
		{
			return Value.GetXMLString();
		}

		protected override CSuccessResult SetValueFromString(int MainVersion, string Val)
		{
			return Value.InitFromXMLString(Val);
		}
	}


	public class XmlElementDataValueEnum<TEnum> : XmlElementDataValue where TEnum : struct
	{
		public TEnum _Value;
		public TEnum Value
		{
			get { return _Value; }
			set { _Value = value; }
		}

		public XmlElementDataValueEnum(string _Name)
			: base(_Name)
		{
		}

		/// <summary>
		/// Both casts go through object, so unboxing works only for enums whose underlying type is
		/// int; any other underlying type throws InvalidCastException.
		/// </summary>
		int GetValueAsInt()
		{
			return (int)(object)Value;
		}

		void SetValueFromInt(int i)
		{
			Value = (TEnum)(object)i;
		}

		/// <summary>
		/// The enum is stored as its number rather than its name; for example, the third member of
		/// an enum with default numbering is written as "2".
		/// </summary>
		protected override string GetValueAsString()
		{
			return string.Format("{0}", GetValueAsInt());
		}

		protected override CSuccessResult SetValueFromString(int MainVersion, string Val)
		{
			int tmp;
			if (!int.TryParse(Val, out tmp))
			{
				CSuccessResult.Fehler(("int erwartet. gefunden: " + Val));
			}
			SetValueFromInt(tmp);
			return CSuccessResult.OK();
		}
	}
}
