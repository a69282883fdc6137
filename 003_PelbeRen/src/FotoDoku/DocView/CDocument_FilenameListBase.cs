/*
 * Abstract document that holds a file list in m_XmlDateiliste and is stored under the given data
 * filename. Subclasses supply the document type and a direct-access flag.
 */
using PelbeRen.Dokument.Base;
using ObbeNex.Base;
using ObbeNex.DocView;
using ObbeNex.Pages;
using WebServerBase.XMLElement;

namespace PelbeRen.FotoDoku.DocView;
public abstract class CDocument_FilenameListBase : CSimpleOnlyDataDocument
   {
   public abstract CDocumentTyp GetDocumentTyp();
   protected abstract bool HabeZugangsrecht_DirektZugang();
   public XmlElement_Dateiliste m_XmlDateiliste = new XmlElement_Dateiliste();
   public CDocument_FilenameListBase(string _DataFilename) : base("XINI", "System", _DataFilename)
      {
      }
   public override string GetProjektTitle()
      {
      return this.m_DataFilename;
      }
   protected override void UpdateComponentsForLoadOrSave(bool bSave, int Version)
      {
      AddXmlElement(m_XmlDateiliste);
      }

   public override bool HabeZugangsrecht()
      {
      // True exactly when the subclass's direct-access check returns false.
      return !HabeZugangsrecht_DirektZugang();
      }
   }
