/*
 * Represents one internal mail as XML: sender, recipient, message text, document and other file
 * lists, read flag, read-back timestamp, timestamp, GUID and customers. The mail's direction comes
 * only from which of sender and recipient is filled. Direction, m_XmlGelesen and m_XmlRueckGelesen
 * together decide the status icon, the bold text, alignment, margins and the display lines. The
 * MAUI views bind to the m_-named properties, and the widget uses the text built here. It also
 * provides search, field-by-field equality and helpers for writing a reply.
 */
using PelbeRen.Base;
using PelbeRen.Kunden.XMLElement;
using ObbeNex.Base;
using ObbeNex.XMLHelper;
using ObbeNex.Widgets;
using Microsoft.Maui;
using Microsoft.Maui.Controls;
using System;
using System.Text;
using System.Collections.Generic;

namespace PelbeRen.InterneMail.XMLElement
{
   public class XmlElementInterneMailItem : XmlElementStammdatenMitZeitstempel, IItemMitWidgetView
   {
      public XmlElementInterneMailItem()
         : base(XMLName_IMailItem)
      {
      }

      /// <summary>
      /// Compares against every document name without regard to case and returns true on the first
      /// hit; an empty document list gives false.
      /// </summary>
      internal bool MatchDokument(string DocName)
      {
         foreach (var DocNameInListe in m_XmlDocListe.GetList())
         {
            if (CCompare.CompareNoCase(DocNameInListe, DocName) == 0)
            {
               return true;
            }
         }

         return false;
      }

      public string SenderNameKurz
      {
         get
         {
            return CNutzerNameKonverter.Ohne_M_A_Kennzeichen(m_XmlSender.Value);
         }
      }

      public string EmpfaengerNameKurz
      {
         get
         {
            return CNutzerNameKonverter.Ohne_M_A_Kennzeichen(m_XmlEmpfaenger.Value);
         }
      }

      public XmlElementDataValueString m_XmlSender = new XmlElementDataValueString(XMLName_IMailItem_Sender);
      public XmlElementDataValueString m_XmlEmpfaenger = new XmlElementDataValueString(XMLName_IMailItem_Empfaenger);
      public XmlElementDataValueString m_XmlNachricht = new XmlElementDataValueString(XMLName_IMailItem_Nachricht);
      public XmlElementValueList_String m_XmlDocListe = new XmlElementValueList_String(XMLName_IMailItem_DocListe, XMLName_IMailItem_DocListe_Name);
      public XmlElementValueList_String m_XmlSonstDateien = new XmlElementValueList_String(XMLName_IMailItem_SonstDateiListe, XMLName_IMailItem_SonstDateiListe_Name);
      public XmlElementDataValueBoolean m_XmlGelesen = new XmlElementDataValueBoolean(XMLName_IMailItem_Gelesen, false);
      public XmlElementDataValueZeitstempel m_XmlRueckGelesen = new XmlElementDataValueZeitstempel(XMLName_IMailItem_RueckGelesen);
      public XmlElementDataValueZeitstempel m_XmlTimestamp = new XmlElementDataValueZeitstempel(XMLName_IMailItem_Timestamp);
      public XmlElementDataValueString m_XmlGuid = new XmlElementDataValueString(XMLName_IMailItem_Guid);
      /// <summary>
      /// Customers are stored under list name "KA" with items "IT", the same names
      /// XmlElement_IMailUpdateAtServer uses for its customer list.
      /// </summary>
      public XmlElementValueList_ComplexData<XmlElementKunde> m_XmlKunden = new XmlElementValueList_ComplexData<XmlElementKunde>("KA", "IT");

      public const string XMLName_IMails = "IMails";
      public const string XMLName_IMailsAddArray = "IMailsAdd";

      public const string XMLName_IMailItem = "IMailItem";
      public const string XMLName_IMailItem_Sender = "Sender";
      public const string XMLName_IMailItem_Empfaenger = "Empfaenger";
      public const string XMLName_IMailItem_Nachricht = "Nachricht";
      public const string XMLName_IMailItem_DocListe = "DocListe";
      public const string XMLName_IMailItem_DocListe_Name = "Name";
      public const string XMLName_IMailItem_SonstDateiListe = "SonstDatei";
      public const string XMLName_IMailItem_SonstDateiListe_Name = "Name";
      public const string XMLName_IMailItem_Gelesen = "Gelesen";
      public const string XMLName_IMailItem_RueckGelesen = "RückGelesen";
      public const string XMLName_IMailItem_Timestamp = "Timestamp";
      public const string XMLName_IMailItem_Guid = "Guid";

      /// <summary>
      /// Element names of the three read-state lists in CWebServerDataXml_InterneMail.
      /// </summary>
      public const string XMLName_IMail_EmpfangenUndGelesen = "EuG";
      public const string XMLName_IMail_GesendetUndGelesen = "GuG";
      public const string XMLName_IMail_GesendetUndGelesen_ZeitstempelArray = "ZA";

      /// <summary>
      /// Returns 0 for every pair, so sorting through this method ranks all mails as equal.
      /// </summary>
      public override int Compare(ICompareItem _rhs)
      {
         return 0;
      }

      /// <summary>
      /// Builds four lines separated by "\n": the first display line, the attachment icon name (an
      /// empty line when there is none), the status icon name, and the first 20 characters of the
      /// message. For example, an unread received mail without attachments gives "&lt;time&gt; von
      /// X\n\nic_imailungelesennormal.png\n&lt;text&gt;".
      /// </summary>
      public override string GetName()
      {
         StringBuilder buf = new StringBuilder();

         buf.Append(GetZeile1Text());
         buf.Append("\n");
         buf.Append(GetIconResourceName_Anhang());
         buf.Append("\n");
         buf.Append(GetIconResourceName_Status());
         buf.Append("\n");
         buf.Append(m_XmlNachricht.Value.Left(20));

         return buf.ToString();
      }

      public override void GetStrukturbaumZuordnung(List<string> Array)
      {
      }

      /// <summary>
      /// Checks sender, recipient and message through CCommon.Contains, then each customer's own
      /// Match, and returns on the first hit.
      /// </summary>
      public override bool Match(string Suchbegriff)
      {
         if (CCommon.Contains(m_XmlSender.Value, Suchbegriff))
         {
            return true;
         }

         if (CCommon.Contains(m_XmlEmpfaenger.Value, Suchbegriff))
         {
            return true;
         }

         if (CCommon.Contains(m_XmlNachricht.Value, Suchbegriff))
         {
            return true;
         }

         foreach (var Kunde in m_XmlKunden.GetList())
         {
            if (Kunde.Match(Suchbegriff))
            {
               return true;
            }
         }

         return false;
      }

      /// <summary>
      /// Registers all ten fields, including the customer list, so each one takes part in both load
      /// and save.
      /// </summary>
      protected override void UpdateComponentsForLoadOrSave(bool bSave, int Version)
      {
         AddXmlElement(m_XmlSender);
         AddXmlElement(m_XmlEmpfaenger);
         AddXmlElement(m_XmlNachricht);
         AddXmlElement(m_XmlDocListe);
         AddXmlElement(m_XmlSonstDateien);
         AddXmlElement(m_XmlGelesen);
         AddXmlElement(m_XmlRueckGelesen);
         AddXmlElement(m_XmlTimestamp);
         AddXmlElement(m_XmlGuid);
         AddXmlElement(m_XmlKunden);
      }

      /// <summary>
      /// A mail counts as sent only when the sender is empty and the recipient is filled. With the
      /// sender filled it counts as received, and so does a mail where both are empty, because
      /// Empfangen is false.
      /// </summary>
      public bool IstGesendeteIMail()
      {
         bool Senden = !string.IsNullOrEmpty(m_XmlSender.Value);
         bool Empfangen = !string.IsNullOrEmpty(m_XmlEmpfaenger.Value);

         bool Gesendet =   !Senden && Empfangen;
         return Gesendet;
      }

      public bool IstEmpfangeneIMail()
      {
         return !IstGesendeteIMail();
      }

      /// <summary>
      /// Received mails always count as read back. A sent mail counts as read back only once its
      /// read-back timestamp lies after the year 1900, so any timestamp in 1900 or earlier means it
      /// is still waiting.
      /// </summary>
      public bool RueckmeldungWurdeGelesen()
      {
         if (!IstGesendeteIMail())
         {
            return true;
         }

         if (m_XmlRueckGelesen == null)
         {
            return false;
         }

         return m_XmlRueckGelesen.Value.Year > 1900;
      }

      public bool HabeDateianhaenge()
      {
         return m_XmlDocListe.GetList().Count > 0 || m_XmlSonstDateien.GetList().Count > 0;
      }

      /// <summary>
      /// Returns an empty string when there are no documents or other files, so GetName leaves that
      /// line blank.
      /// </summary>
      public string GetIconResourceName_Anhang()
      {
         if (!HabeDateianhaenge())
         {
            return "";
         }
         return "ic_dateianhang.png";
      }

      /// <summary>
      /// Sent mails show waiting or read-back; received mails show unread or read, depending on
      /// m_XmlGelesen.
      /// </summary>
      public string GetIconResourceName_Status()
      {
         if (IstGesendeteIMail())
         {
            if (!RueckmeldungWurdeGelesen())
            {
               return "ic_imailgesendetwarteaufrueck.png";
            }
            return "ic_imailgesendethaberueck.png";
         }

         if (!m_XmlGelesen.Value)
         {
            return "ic_imailungelesennormal.png";
         }

         return "ic_imailgelesen.png";
      }

      /// <summary>
      /// Gives the base class m_XmlTimestamp as the timestamp of this item.
      /// </summary>
      protected override XmlElementDataValueZeitstempel GetXmlZeitstempel()
      {
         return m_XmlTimestamp;
      }

      /// <summary>
      /// Each m_-prefixed property below is read-only and is worked out again on every get; nothing
      /// is cached, so changes to the fields show on the next read.
      /// </summary>
      public Thickness m_RelativeFrameMargin
      {
         get
         {
            return GetRelativeFrameMargin();
         }
      }

      /// <summary>
      /// A sent mail gets 0.15 on the left and a received mail 0.15 on the right; top and bottom
      /// are 0.6 in both cases. This matches the End or Start alignment in
      /// GetFrameHorizontalOption.
      /// </summary>
      private Thickness GetRelativeFrameMargin()
      {
         double rel1 = 0.15;
         double rel2 = 0.6;
         if (!IstEmpfangeneIMail())
         {
            return new Thickness(rel1, rel2, 0.0, rel2);      // left, top, right, bottom
         }
         return new Thickness(0.0, rel2, rel1, rel2);         // left, top, right, bottom
      }

      public LayoutOptions m_FrameHorizontalOption
      {
         get
         {
            return GetFrameHorizontalOption();
         }
      }

      private LayoutOptions GetFrameHorizontalOption()
      {
         if (IstEmpfangeneIMail())
         {
            return LayoutOptions.Start;
         }
         return LayoutOptions.End;
      }

      public string m_Zeile1Text
      {
         get
         {
            return GetZeile1Text();
         }
      }

      /// <summary>
      /// Gives "&lt;timestamp&gt; von &lt;sender&gt;" for a received mail and "&lt;timestamp&gt; an
      /// &lt;recipient&gt;" for a sent one, both with names taken from the shortened properties.
      /// </summary>
      private string GetZeile1Text()
      {
         StringBuilder text = new StringBuilder();
         text.Append(m_XmlTimestamp.GetZeitstempelAlsText());
         text.Append(" ");
         if (IstEmpfangeneIMail())
         {
            text.Append("von ");
            text.Append(SenderNameKurz);
         }
         else
         {
            text.Append("an ");
            text.Append(EmpfaengerNameKurz);
         }
         return text.ToString();
      }

      public string m_Zeile2Text
      {
         get
         {
            return GetZeile2Text();
         }
      }

      /// <summary>
      /// Shortens only texts longer than 145 characters: it cuts to 140 and adds "...". A
      /// 150-character message becomes 143 characters, while one of 141 to 145 characters stays
      /// whole.
      /// </summary>
      private string GetZeile2Text()
      {
         StringBuilder text = new StringBuilder();
         text.Append(m_XmlNachricht.Value);
         if (text.Length > 145)
         {
            text.Remove(140, text.Length - 140);
            text.Append("...");
         }
         return text.ToString();
      }

      public FontAttributes m_TextFontAttributes
      {
         get
         {
            return GetTextFontAttributes();
         }
      }

      /// <summary>
      /// Unread mails show in bold; GetWidgetZeilenInfo uses the same rule for bBold.
      /// </summary>
      private FontAttributes GetTextFontAttributes()
      {
         if (!m_XmlGelesen.Value)
         {
            return FontAttributes.Bold;
         }
         return FontAttributes.None;
      }

      public LayoutOptions m_HorizontalOptions
      {
         get
         {
            return GetHorizontalOptions();
         }
      }

      private LayoutOptions GetHorizontalOptions()
      {
         if (IstEmpfangeneIMail())
         {
            return LayoutOptions.Start;
         }
         return LayoutOptions.End;
      }

      public string m_IconDateianhangID
      {
         get
         {
            return GetIconDateianhangID();
         }
      }

      private string GetIconDateianhangID()
      {
         return "ic_dateianhang.png";
      }

      public bool m_IsIconDateianhangVisible
      {
         get
         {
            return IsIconDateianhangVisible();
         }
      }

      private bool IsIconDateianhangVisible()
      {
         return HabeDateianhaenge();
      }

      /// <summary>
      /// The four status icons are worked out from direction, read-back and read flag. Checked case
      /// by case, exactly one of them is visible: sent and read back, sent and waiting, received
      /// and read, or received and unread. The attachment icon is independent of them.
      /// </summary>
      public string m_IconGesendetHabeRueckID
      {
         get
         {
            return GetIconGesendetHabeRueckID();
         }
      }

      private string GetIconGesendetHabeRueckID()
      {
         return "ic_imailgesendethaberueck.png";
      }

      public bool m_IsIconGesendetHabeRueckVisible
      {
         get
         {
            return IsIconGesendetHabeRueckVisible();
         }
      }

      private bool IsIconGesendetHabeRueckVisible()
      {
         return IstGesendeteIMail() && RueckmeldungWurdeGelesen();
      }

      public string m_IconGesendetWarteAufRueckID
      {
         get
         {
            return GetIconGesendetWarteAufRueckID();
         }
      }

      private string GetIconGesendetWarteAufRueckID()
      {
         return "ic_imailgesendetwarteaufrueck.png";
      }

      public bool m_IsIconGesendetWarteAufRueckVisible
      {
         get
         {
            return IsIconGesendetWarteAufRueckVisible();
         }
      }

      private bool IsIconGesendetWarteAufRueckVisible()
      {
         return IstGesendeteIMail() && !RueckmeldungWurdeGelesen();
      }

      public string m_IconGelesenID
      {
         get
         {
            return GetIconGelesenID();
         }
      }

      private string GetIconGelesenID()
      {
         return "ic_imailgelesen.png";
      }

      public bool m_IsIconGelesenVisible
      {
         get
         {
            return IsIconGelesenVisible();
         }
      }

      private bool IsIconGelesenVisible()
      {
         return !IstGesendeteIMail() && m_XmlGelesen.Value;
      }

      public string m_IconUngelesenID
      {
         get
         {
            return GetIconUngelesenID();
         }
      }

      private string GetIconUngelesenID()
      {
         return "ic_imailungelesennormal.png";
      }

      public bool m_IsIconUngelesenVisible
      {
         get
         {
            return IsIconUngelesenVisible();
         }
      }

      /// <summary>
      /// This one is public because XmlElementInterneMailItemArray.GetUngelesenCount uses it to
      /// count unread received mails.
      /// </summary>
      public bool IsIconUngelesenVisible()
      {
         return !IstGesendeteIMail() && !m_XmlGelesen.Value;
      }

      /// <summary>
      /// Returns an empty string when there is no message; otherwise it puts a quote header before
      /// the text for use in a reply.
      /// </summary>
      internal string GetOriginalNachricht()
      {
         if (string.IsNullOrEmpty(m_XmlNachricht.Value))
         {
            return "";
         }

         return "\n\n--- Originalnachricht ---\n" + m_XmlNachricht.Value;
      }

      /// <summary>
      /// Returns null for a sent mail. For a received mail it returns a one-entry list with the
      /// full sender value, not the shortened name.
      /// </summary>
      internal List<string> GetAntwortEmpfaenger()
      {
         if (!IstEmpfangeneIMail())
         {
            return null;
         }

         var Empfaenger = new List<string>();
         Empfaenger.Add(m_XmlSender.Value);

         return Empfaenger;
      }

      /// <summary>
      /// Other must not be null unless it is this same object. Nine fields are compared and
      /// m_XmlKunden is not, so two mails that differ only in customers count as equal.
      /// </summary>
      public bool IsEqual(XmlElementInterneMailItem Other)
      {
         if (this == Other)
         {
            return true;
         }

         if (CCompare.Compare(m_XmlNachricht, Other.m_XmlNachricht) != 0)
         {
            return false;
         }
         if (CCompare.Compare(m_XmlSender, Other.m_XmlSender) != 0)
         {
            return false;
         }
         if (CCompare.Compare(m_XmlEmpfaenger, Other.m_XmlEmpfaenger) != 0)
         {
            return false;
         }
         if (CCompare.Compare(m_XmlGuid, Other.m_XmlGuid) != 0)
         {
            return false;
         }
         if (CCompare.Compare(m_XmlTimestamp, Other.m_XmlTimestamp) != 0)
         {
            return false;
         }
         if (CCompare.Compare(m_XmlDocListe, Other.m_XmlDocListe) != 0)
         {
            return false;
         }
         if (CCompare.Compare(m_XmlSonstDateien, Other.m_XmlSonstDateien) != 0)
         {
            return false;
         }
         if (CCompare.Compare(m_XmlGelesen, Other.m_XmlGelesen) != 0)
         {
            return false;
         }
         if (CCompare.Compare(m_XmlRueckGelesen, Other.m_XmlRueckGelesen) != 0)
         {
            return false;
         }

         return true;
      }

      public int GetWidgetItemIcon()
      {
         return 0;
      }

      /// <summary>
      /// Uses the widget line text and drops the bold flag.
      /// </summary>
      public string GetItemRefData()
      {
         bool Bold;
         return GetWidgetZeilenInfo(out Bold).ToString();
      }

      /// <summary>
      /// Joins the first display line and the shortened second line with a space; bBold is true
      /// while the mail is unread.
      /// </summary>
      public StringBuilder GetWidgetZeilenInfo(out bool bBold)
      {
         StringBuilder Info = new StringBuilder(m_Zeile1Text);
         Info.Append(" ");
         Info.Append(m_Zeile2Text);

         bBold = !m_XmlGelesen.Value;

         return Info;
      }
   }
}
