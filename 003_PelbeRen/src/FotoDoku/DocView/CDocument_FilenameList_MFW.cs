/*
 * File-list document for the MFW document type, stored as FileNameListMFW. Its direct-access flag
 * is the main access flag for Wartungen, so HabeZugangsrecht is true only when that flag is not
 * set.
 */
using PelbeRen.Dokument.Base;
using ObbeNex.Base;
using ObbeNex.Pages;
using WebServerBase.Zugriffsrechte;
using WebServerBase.XMLElement;
using WebServerBase.DownloadTask;

namespace PelbeRen.FotoDoku.DocView;
class CDocument_FilenameList_MFW : CDocument_FilenameListBase
   {
   public CDocument_FilenameList_MFW(): base("FileNameListMFW")
      {
      }
   public override CDocumentTyp GetDocumentTyp()
      {
      return CDocumentTyp_MFW.This;
      }
   protected override bool HabeZugangsrecht_DirektZugang()
      {
      return CZugangsrecht.Current.ZugangsInformation_Wartungen.m_MainZugang;
      }
   }
