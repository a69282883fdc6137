/*
 * Editor page for the photo of one FotoDoku item, with drawn markers and a text. The constructor
 * loads the item's image file, copies its markers into the image's completed paths and copies its
 * text into m_CurrentText. When the edit is finished, OnNewData stores the edited picture as a new
 * JPEG file and replaces the item's markers with copies of the drawn paths. It then writes
 * m_CurrentText back and marks the parent view modified.
 */
using PelbeRen.FotoDoku.DocView;
using PelbeRen.FotoDoku.XmlElement;
using ObbeNex.AcrIOReplacement;
using ObbeNex.Base;
using ObbeNex.Controls;
using ObbeNex.Gestures;
using ObbeNex.Pages;

namespace PelbeRen.FotoDoku.Pages;

/// <summary>
/// Seite zum Bearbeiten von einem Bild eines Items
/// </summary>
public class PageFotoDokuImageEditor : PageBearbeiteGrafikFromBase64OrFile
   {
   public XmlElement_FotoDoku_SingleItem m_Item;
   protected CFotoDokuItemView_BearbeitenBase m_Parent_FotoDokuItemView_BearbeitenBase;
   /// <summary>
   /// Working copy of the item text. It is public and is written into the item only in OnNewData.
   /// </summary>
   public string m_CurrentText;
   public PageFotoDokuImageEditor(CFotoDokuItemView_BearbeitenBase _Parent, XmlElement_FotoDoku_SingleItem _Item) :
      base(null, _Item.m_ImageFilename)
      {
      m_Item = _Item;
      m_Parent_FotoDokuItemView_BearbeitenBase = _Parent;
      m_CurrentText = m_Item.m_XmlSingleText.Value;
      m_Image.m_bSupportMove = true;
      m_bIntegriereMarkierungGleichInBild = false;
      // Each path gets a new object, so the image and the item keep separate marker lists.
      foreach (CDrawingObjectPath DrawingObjectPath in _Item.m_XmlMarkierungen.GetList())
         {
         CDrawingObjectPath dest = new CDrawingObjectPath();
         dest.CopyFrom(DrawingObjectPath);
         m_Image.completedPaths.Add(dest);
         }
      }

   private void OnEditText()
      {
      StartNewPage(new PageFotoDokuTextEditor_EditImageText(this, m_CurrentText));
      }

   protected override void AddBearbeitenShortcutMenueEintraege()
      {
      AddShortcutImageButton("Text.png", OnEditText);
      base.AddBearbeitenShortcutMenueEintraege();
      }

   protected override void OnNewData(string strBase64, string Filename,List<CDrawingObjectPath> completedPaths)
      {
      // With no image data the photo link stays as it is, but the markers and text below are still
      // stored.
      if (!String.IsNullOrEmpty(strBase64))
         {
         try
            {
            T_Datum CurrDatum = new T_Datum();
            CurrDatum.SetCurrent();
            // The file is written to AppData/VonBearbeitung/<current date>. If decoding or writing
            // throws, the exception is dropped and the item keeps its previous link.
            MFFSDirectory TempVerzeichnis = MFFSFileSystem.Current.AppData.CreateSubdirectory("VonBearbeitung").CreateSubdirectory($"{CurrDatum}");
            string TempFilename;
            MFFSFile TempFile;
            CTempFileHelper.CreateTempFile("jpg", TempVerzeichnis, out TempFilename, out TempFile);
            using (Stream TempFile_Stream = TempFile.OpenWrite())
               {
               using (Stream Base64_Stream = new MemoryStream(Convert.FromBase64String(strBase64)))
                  {
                  Base64_Stream.CopyTo(TempFile_Stream);
                  }
               }
            m_Item.m_XmlRelAppDataFotoLink.InitFromFullPath(TempFile.FullName);
            }
         catch (Exception)
            {
            }
         }
      m_Item.m_XmlMarkierungen.GetList().Clear();
      foreach (CDrawingObjectPath DrawingObjectPath in completedPaths)
         {
         CDrawingObjectPath dest = new CDrawingObjectPath();
         dest.CopyFrom(DrawingObjectPath);
         m_Item.m_XmlMarkierungen.GetList().Add(dest);
         }
      m_Item.m_XmlSingleText.Value = m_CurrentText;
      m_Parent_FotoDokuItemView_BearbeitenBase.SetModified(true);
      }

   }
