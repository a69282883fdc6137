/*
 * Keeps named application settings in one XML-backed document per section and loads or saves them
 * as a group. Each typed property registers itself with its CAppProperties parent when it is
 * constructed. On load or save the parent hands all registered properties to the XML layer, where
 * each becomes one child element named by its key, holding the value as text. Every property
 * converts its value to and from a string, and a value that fails to parse on read falls back to
 * its default. Loads and saves of all instances run on the thread pool under one shared lock.
 */
using ObbeNex.Base;
using ObbeNex.DocView;
using ObbeNex.XMLHelper;
using System;
using System.Collections.Generic;
using System.Threading.Tasks;
using System.Xml.Linq;

namespace ObbeNex.Data
{
    public class CAppProperties : CSimpleOnlyDataDocument
    {
        /// <summary>
        /// Static, so loads and saves of every CAppProperties instance, whatever the section, are
        /// serialized against each other and not only per instance.
        /// </summary>
        static private object _lock = new object();

        string m_Section;
        /// <summary>
        /// The section name is passed to the base document and also kept to serve as the project
        /// title.
        /// </summary>
        public CAppProperties(string _Section) : base("xini", "system", _Section)
        {
            m_Section = _Section;
        }

        /// <summary>
        /// Filled by the CAppPropertyBase constructor in construction order; this list is what gets
        /// read, written and cleared.
        /// </summary>
        protected List<CAppPropertyBase> m_Properties = new List<CAppPropertyBase>();
        internal void Add(CAppPropertyBase NewProp)
        {
            m_Properties.Add(NewProp);
        }

        public System.Threading.Tasks.Task LoadAsync()
        {
            // A missing file is not an error: the call completes at once and every property keeps
            // its current value, usually its default.
            if (!FileExists())
                return Task.FromResult<bool>(true);

            return Task.Run(() =>
            {
                lock (_lock)
                {
                    // Wait blocks this pool thread until the document is read, so the lock stays
                    // held for the whole load.
                    OnOpenDocument().Wait();
                }
            });
        }
        public virtual void LoadNow()
        {
            LoadAsync().Wait(); //ermöglicht dass man die Daten gleich lesen kann.
        }

        public Task SaveAsync()
        {
            return Task.Run(() =>
            {
                lock (_lock)
                {
                    OnSaveDocument().Wait();
                }
            });
        }
        public virtual void SaveNow()
        {
            SaveAsync().Wait(); //ermöglicht dass man die Daten gleich lesen kann.
        }

        // Alle Einstellungen zurück setzen
        public virtual void Clear()
        {
            // Resets each registered property to its default; nothing reaches the file until a
            // later save.
            foreach (CAppPropertyBase p in m_Properties)
            {
                p.Clear();
            }
        }

        public override string GetProjektTitle()
        {
            return m_Section;
        }

        /// <summary>
        /// Registers every property with the XML layer the same way for load and save; bSave and
        /// Version are not consulted.
        /// </summary>
        protected override void UpdateComponentsForLoadOrSave(bool bSave, int Version)
        {
            foreach (CAppPropertyBase p in m_Properties)
            {
                AddXmlElement(p);
            }
        }
    }

    #region ProfileData

    /// <summary>
    /// Stores a typed value next to its default and maps the string hooks of CAppPropertyBase onto
    /// the two typed converters that each subclass supplies.
    /// </summary>
    public abstract class CAppProperty<T> : CAppPropertyBase
    {
        public T m_Value;
        public T m_Default;

        public CAppProperty(CAppProperties _Parent, string _Key, T _Default) : base(_Parent,_Key)
        {
            // For reference types m_Value and m_Default start as the same object, which is why the
            // list and date-time subclasses replace m_Value instead of editing it in place.
            m_Value = m_Default = _Default;
        }

        public override bool SetValueFromString(string NewValue)
        {
            // The out parameter writes m_Value even when parsing fails, e.g. int.TryParse leaves
            // 0; ReadFrom then restores the default, but a direct caller keeps the converter's
            // fallback value.
            return ConvertFromString(NewValue, out m_Value);
        }

        public override string GetValueAsString()
        {
            return ConvertToString(m_Value);
        }

        public override void SetValueToDefault()
        {
            m_Value = m_Default;
        }

        protected abstract string ConvertToString(T Val);
        protected abstract bool ConvertFromString(string strVal, out T Val);
    }

    public abstract class CAppPropertyBase : XmlElementDataBase
    {
        /// <summary>
        /// The key is the XML element name given to the base constructor, so it stays fixed for the
        /// property's lifetime.
        /// </summary>
        public string m_Key { get { return m_XmlElementName; } }

        public CAppPropertyBase(CAppProperties _Parent, string _Key) : base(_Key)
        {
            // With a null parent the property still works on its own but is never loaded, saved or
            // cleared by a CAppProperties.
            _Parent?.Add(this);
        }

        public abstract bool SetValueFromString(string NewValue);
        public abstract string GetValueAsString();
        public abstract void SetValueToDefault();

        public override CSuccessResult WriteTo(int MainVersion, XElement Parent, bool bWriteAll)
        {
            XElement subEle;
            // Writes one element of the form <Key>value</Key> under Parent; e.g. a bool property
            // with key Dark set to true yields <Dark>y</Dark>.
            subEle = new XElement(m_XmlElementName, GetValueAsString());
            Parent.Add(subEle);
            return CSuccessResult.OK();
        }

        public override CSuccessResult ReadFrom(int MainVersion, XElement Parent)
        {
            // The element's text is parsed, and an unparsable value such as "abc" for an integer
            // is replaced by the default instead of being reported, so ReadFrom returns OK in this
            // case.
            if (!SetValueFromString(Parent.Value))
            {    // set to default
                SetValueToDefault();
            }
            return CSuccessResult.OK();
        }

        // Alle Einstellungen zurück setzen
        internal void Clear()
        {
            SetValueToDefault();
        }

        public void CopyFrom(CAppPropertyBase Other)
        {
            // Copies through the string form, so both properties must use compatible formats; a
            // failed parse is not reported to the caller.
            SetValueFromString(Other.GetValueAsString());
        }
    }

    /// <summary>
    /// Stores a whole list as one CSV string, delegating the conversion of each element to the
    /// subclass's per-item converters.
    /// </summary>
    public abstract class CAppPropertyBaseList<T> : CAppProperty<IList<T>>
    {
        public CAppPropertyBaseList(CAppProperties _Parent, string _Key, IList<T>? _Default = null) : base(_Parent, _Key, _Default)
        {
            // Replaces the default reference from the base constructor with a fresh list, so later
            // edits do not change m_Default; the value starts filled with a copy of the defaults.
            m_Value = new List<T>();
            SetValueToDefault();
        }

        protected override string ConvertToString(IList<T> Val)
        {
            CSVHelper csv = new CSVHelper();
            // The method group resolves to the per-item overload taking T, so CSVHelper formats
            // each element with it.
            return csv.ConvertToString(Val, ConvertToString);
        }

        protected override bool ConvertFromString(string strVal, out IList<T> Val)
        {
            CSVHelper csv = new CSVHelper();
            return csv.ConvertFromString(strVal, out Val, ConvertFromString);
        }

        public override void SetValueToDefault()
        {
            // Copies the elements instead of sharing the default list, e.g. default ["a","b"]
            // gives a separate list containing a and b; a null default leaves the value empty.
            m_Value.Clear();
            if (m_Default != null)
            {
                foreach (T url in m_Default)
                {
                    m_Value.Add(url);
                }
            }
        }

        protected abstract string ConvertToString(T Val);
        protected abstract bool ConvertFromString(string strVal, out T Val);
    }

    #region ProfileData Implementations
    public class CAppPropertyBool : CAppProperty<bool>
    {
        public CAppPropertyBool(CAppProperties _Parent, string _Key, bool _Default = false) : base(_Parent, _Key, _Default)
        {
        }

        protected override string ConvertToString(bool Val)
        {
            // Stored as "y" or "n" rather than True or False.
            return string.Format("{0}", Val ? "y" : "n");
        }

        protected override bool ConvertFromString(string strVal, out bool Val)
        {
            // Only exactly "y" or "n" is accepted; anything else, e.g. "yes", returns false with
            // Val set to false.
            if (strVal.CompareTo("y") == 0)
            {
                Val = true;
                return true;
            }
            if (strVal.CompareTo("n") == 0)
            {
                Val = false;
                return true;
            }
            Val = false;
            return false;
        }
    }

    /// <summary>
    /// Holds a date and a time as separate parts and converts them to and from the timestamp string
    /// format of XmlElementDataValueZeitstempel.
    /// </summary>
    public class CAppPropertyDateTimeValue
    {
        public T_Datum m_Datum = new T_Datum();
        public T_Zeit  m_Zeit  = new T_Zeit();

        public DateTime? m_DateTime { 
            get 
            { 
                return CZeitstempelHelper.GetFromDateTime(m_Datum, m_Zeit); 
            } 
        }
        public string ConvertToString()
        {
            // Any exception while combining or formatting the parts yields an empty string instead
            // of propagating.
            try
            {
                DateTime tmpDateTime = CZeitstempelHelper.GetFromDateTime(m_Datum, m_Zeit);
                return XmlElementDataValueZeitstempel.GetZeitstempelAsString(tmpDateTime);
            }
            catch (Exception)
            {
                return "";
            }
        }
        public bool ConvertFromString(string strVal)
        {
            CSuccessResult sr;
            // On failure this returns false before touching m_Datum and m_Zeit, so the previous
            // value stays.
            DateTime dateTime = XmlElementDataValueZeitstempel.SetZeitstempelFromString(1, strVal, out sr);
            if (!CSuccessResult.Success(sr))
            {
                return false;
            }

            m_Datum.InitFrom(dateTime);
            m_Zeit.InitFromDateTime(dateTime);
            return true;
        }

        public void SetNow()
        {
            InitFrom(DateTime.Now);
        }

        public void InitFrom(DateTime val)
        {
            m_Datum.InitFrom(val);
            m_Zeit.InitFrom(val);
        }

        public bool IsValid()
        {
            // Validity is judged from the date part alone.
            return m_Datum.IsValid();
        }

        public string GetContentString()
        {
            if (!IsValid())
            {
                return "n.v.";
            }
            // Today and yesterday are shown as words, other dates through the date's own ToString;
            // the time is always appended after a space, e.g. "gestern " followed by the time
            // text.
            CDatumKlassifikation dk = new CDatumKlassifikation(m_Datum);
            string sDatum;
            if (dk.GetKlassifikation_Heute())
            {
                sDatum = "heute";
            }
            else if (dk.GetKlassifikation_Gestern())
            {
                sDatum = "gestern";
            }
            else
            {
                sDatum = m_Datum.ToString();
            }
            return sDatum + " " + m_Zeit.ToString();
        }
    }

    public class CAppPropertyDateTime : CAppProperty<CAppPropertyDateTimeValue>
    {
        public DateTime? m_DateTime
        {
            get
            {
                return m_Value.m_DateTime;
            }
        }

        /// <summary>
        /// Each instance gets its own default object, which m_Value initially shares.
        /// </summary>
        public CAppPropertyDateTime(CAppProperties _Parent, string _Key) : base(_Parent, _Key, new CAppPropertyDateTimeValue())
        {
        }

        protected override string ConvertToString(CAppPropertyDateTimeValue Val)
        {
            return Val.ConvertToString();
        }

        protected override bool ConvertFromString(string strVal, out CAppPropertyDateTimeValue Val)
        {
            // A fresh object is parsed into, so reading never modifies the object m_Default refers
            // to.
            Val = new CAppPropertyDateTimeValue();
            return Val.ConvertFromString(strVal);
        }

        public void SetNow()
        {
            // Replaces m_Value rather than mutating it, so the shared default instance stays
            // untouched; InitFrom below does the same.
            m_Value = new CAppPropertyDateTimeValue();
            m_Value.SetNow();
        }

        public void InitFrom(DateTime val)
        {
            m_Value = new CAppPropertyDateTimeValue();
            m_Value.InitFrom(val);
        }
        public string GetContentString()
        {
            return m_Value.GetContentString();
        }
    }

    public class CAppPropertyDouble : CAppProperty<double>
    {
        public CAppPropertyDouble(CAppProperties _Parent, string _Key, double _Default) : base(_Parent, _Key, _Default)
        {
        }

        protected override string ConvertToString(double Val)
        {
            // Formats with the current culture, so the decimal separator written to the file
            // depends on it.
            return string.Format("{0}", Val);
        }

        protected override bool ConvertFromString(string strVal, out double Val)
        {
            return CCommon.GetValueFromString(strVal, out Val);
        }
    }

    public class CAppPropertyInt64 : CAppProperty<Int64>
    {
        public CAppPropertyInt64(CAppProperties _Parent, string _Key, Int64 _Default) : base(_Parent, _Key, _Default)
        {
        }

        protected override string ConvertToString(Int64 Val)
        {
            return string.Format("{0}", Val);
        }

        protected override bool ConvertFromString(string strVal, out Int64 Val)
        {
            // Fails and yields 0 on non-numeric text or on values outside the Int64 range.
            return Int64.TryParse(strVal, out Val);
        }
    }

    public class CAppPropertyInteger : CAppProperty<int>
    {
        public CAppPropertyInteger(CAppProperties _Parent, string _Key, int _Default) : base(_Parent, _Key, _Default)
        {
        }

        protected override string ConvertToString(int Val)
        {
            return string.Format("{0}", Val);
        }

        protected override bool ConvertFromString(string strVal, out int Val)
        {
            // Text outside the int range, such as "3000000000", fails here and yields 0.
            return int.TryParse(strVal, out Val);
        }
    }

    public class CAppPropertyString : CAppProperty<string>
    {
        public CAppPropertyString(CAppProperties _Parent, string _Key, string _Default = "") : base(_Parent, _Key, _Default)
        {
        }

        protected override string ConvertToString(string Val)
        {
            return Val;
        }

        protected override bool ConvertFromString(string strVal, out string Val)
        {
            // Any text is accepted, so a stored string never falls back to the default on read.
            Val = strVal;
            return true;
        }
    }

    public class CAppPropertyStringList : CAppPropertyBaseList<string>
    {
        public CAppPropertyStringList(CAppProperties _Parent, string _Key, List<string>? _Default = null) : base(_Parent, _Key, _Default)
        {
            // Gives m_Value its own new list and fills it from the defaults, as the base
            // constructor also does.
            m_Value = new List<string>();
            SetValueToDefault();
        }

        protected override string ConvertToString(string Val)
        {
            return Val;
        }

        protected override bool ConvertFromString(string strVal, out string Val)
        {
            Val = strVal;
            return true;
        }
    }
    #endregion
    #endregion
}
