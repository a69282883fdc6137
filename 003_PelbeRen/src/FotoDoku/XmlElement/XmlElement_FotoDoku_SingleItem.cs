/*
 * Holds one photo or sketch entry of a FotoDoku record under the tag IT: a text, a sketch flag
 * with width and height, a photo link, a sound-file link and a list of drawn path markings. The
 * linked files are resolved to full names through the relative-path elements and looked up in the
 * MFFS file system. Those lookups drive the UI flags for the image and sound controls and their
 * load-error labels. CopyFrom and IsEqual cover every persisted field including each marking, and
 * CalcSizeDokuItem adds the text length to both file sizes.
 */
using ObbeNex.AcrIOReplacement;
using ObbeNex.Base;
using ObbeNex.XMLHelper;
using SkiaSharp;
using System;
using System.Collections.Generic;
using System.Linq;

namespace PelbeRen.FotoDoku.XmlElement
{
    public class XmlElement_FotoDoku_SingleItem : XmlElementStammdaten
    {
        #region Temp Values
        /// <summary>
        /// Not serialized and not touched by CopyFrom or IsEqual, so a copy starts with it false.
        /// </summary>
        public bool m_bReadOnly;
        #endregion
        #region Xml-Struktur
        public XmlElementDataValueString m_XmlSingleText = new XmlElementDataValueString("ST");
        public XmlElementDataValueBoolean m_XmlIstSkizze = new XmlElementDataValueBoolean("SKB", false);
        public XmlElementDataValueInteger m_XmlSkizzeWidth= new XmlElementDataValueInteger("SKW");
        public XmlElementDataValueInteger m_XmlSkizzeHeight = new XmlElementDataValueInteger("SKH");

        /// <summary>
        /// Each CRelPath adds its own parts to this item in UpdateComponentsForLoadOrSave instead
        /// of being added directly like the plain values.
        /// </summary>
        public CRelPath m_XmlRelAppDataFotoLink = new CRelPath("FL", "FLT");
        public CRelPath m_XmlRelAppDataSoundRecordFile = new CRelPath("SF", "SFT");
        public XmlElementValueList_ComplexData<CDrawingObjectPath> m_XmlMarkierungen = 
                    new XmlElementValueList_ComplexData<CDrawingObjectPath>("DOP", "");
        #endregion

        public XmlElement_FotoDoku_SingleItem() : base("IT")
        {
        }

        public XmlElement_FotoDoku_SingleItem(XmlElement_FotoDoku_SingleItem Other) : this()
        {
            CopyFrom(Other);
        }

        public void CopyFrom(XmlElement_FotoDoku_SingleItem Other)
        {
            // Skipping self-copy matters because the markings list is cleared before it is
            // refilled from the source.
            if (this == Other)
                return;

            this.m_XmlSingleText.Value = Other.m_XmlSingleText.Value;
            this.m_XmlIstSkizze.Value = Other.m_XmlIstSkizze.Value;
            this.m_XmlSkizzeWidth.Value = Other.m_XmlSkizzeWidth.Value;
            this.m_XmlSkizzeHeight.Value = Other.m_XmlSkizzeHeight.Value;

            this.m_XmlRelAppDataFotoLink.CopyFrom(Other.m_XmlRelAppDataFotoLink);
            this.m_XmlRelAppDataSoundRecordFile.CopyFrom(Other.m_XmlRelAppDataSoundRecordFile);

            // Markings are rebuilt as new CDrawingObjectPath objects filled by CopyFrom, so the
            // copy owns its own path objects.
            this.m_XmlMarkierungen.GetList().Clear();
            foreach (var it in Other.m_XmlMarkierungen.GetList())
            {
                var newObj = new CDrawingObjectPath();
                newObj.CopyFrom(it);
                m_XmlMarkierungen.GetList().Add(newObj);
            }
        }

        /// <summary>
        /// Plain values and the markings list are registered first, then the two relative paths,
        /// which receive this item plus bSave and Version to add their own parts.
        /// </summary>
        protected override void UpdateComponentsForLoadOrSave(bool bSave, int Version)
        {
            AddXmlElement(m_XmlSingleText);
            AddXmlElement(m_XmlIstSkizze);
            AddXmlElement(m_XmlSkizzeWidth);
            AddXmlElement(m_XmlSkizzeHeight);

            AddXmlElement(m_XmlMarkierungen);

            this.m_XmlRelAppDataFotoLink.AddXmlElement(this, bSave, Version);
            this.m_XmlRelAppDataSoundRecordFile.AddXmlElement(this, bSave, Version);

        }

        public override string GetName()
        {
            return "FotoDoku";
        }

        /// <summary>
        /// Only the text and the photo link are searched; the sound link, the sketch data and the
        /// markings never produce a match.
        /// </summary>
        public override bool Match(string Suchbegriff)
        {
            if (CCommon.Contains(this.m_XmlSingleText.Value, Suchbegriff))
                return true;
            if (m_XmlRelAppDataFotoLink.Match(Suchbegriff))
                return true;
            return false;
        }

        public override void GetStrukturbaumZuordnung(List<string> Array)
        {
        }

        public override int Compare(ICompareItem rhs)
        {
            return 0;
        }




        #region UI-Werte
        /// <summary>
        /// Turns a null text into an empty string, so CalcSizeDokuItem can read Length without a
        /// null check.
        /// </summary>
        public string m_TextZeile
        {
            get
            {
                if (!string.IsNullOrEmpty(this.m_XmlSingleText.Value))
                    return this.m_XmlSingleText.Value;
                return "";
            }
        }

        public bool m_TextZeileIsVisible
        {
            get
            {
                return !string.IsNullOrEmpty(m_TextZeile);
            }
        }


        public List<CDrawingObjectPath> m_Markierungen
        {
            get
            {
                return this.m_XmlMarkierungen.GetList();
            }
        }

        public bool m_IstSkizze
        {
            get
            {
                return this.m_XmlIstSkizze.Value;
            }
        }

        public SKSizeI m_SkizzeSize
        {
            get
            {
                return new SKSizeI(this.m_XmlSkizzeWidth.Value, this.m_XmlSkizzeHeight.Value);
            }
        }


        public string m_SoundFilename
        {
            get
            {
                return this.m_XmlRelAppDataSoundRecordFile.GetFullname();
            }
        }

        public bool HasSoundRecord
        {
            get
            {
                return !string.IsNullOrEmpty(m_SoundFilename);
            }
        }

        /// <summary>
        /// Needs a sound file name and an existing file. m_IsLabelSoundLadenFehlerVisible is its
        /// counterpart, true only when a name is set but the file is missing. With no name both are
        /// false.
        /// </summary>
        public bool m_SoundCtrlVisible
        {
            get
            {
                if (!HasSoundRecord)
                    return false;

                var file = MFFSFileSystem.GetFile(m_SoundFilename);
                return file.Exists;
            }
        }
 
        public bool m_IsLabelSoundLadenFehlerVisible
        {
            get
            {
                string Filename = m_SoundFilename;
                if (string.IsNullOrEmpty(Filename))
                    return false;

                MFFSFile file = MFFSFileSystem.GetFile(Filename);
                return !file.Exists;
            }
        }


        public string m_ImageFilename
        { 
            get
            {
                return this.m_XmlRelAppDataFotoLink.GetFullname();
            }
        }

 
        public bool HasFoto
        {
            get
            {
                return !string.IsNullOrEmpty(m_ImageFilename);
            }
        }

        /// <summary>
        /// A sketch shows the image control without any file check; otherwise a photo name must be
        /// set and the file must exist.
        /// </summary>
        public bool m_ImageCtrlVisible
        {
            get
            {
                if (this.m_XmlIstSkizze.Value)
                    return true;

                if (!HasFoto)
                    return false;

                ObbeNex.AcrIOReplacement.MFFSFile file = ObbeNex.AcrIOReplacement.MFFSFileSystem.GetFile(m_ImageFilename);
                return file.Exists;
            }
        }


        /// <summary>
        /// False for sketches and for entries without a photo name; for photos it is true exactly
        /// when the file is missing, so it and m_ImageCtrlVisible are never both true.
        /// </summary>
        public bool m_IsLabelImageLadenFehlerVisible
        {
            get
            {
                if (this.m_XmlIstSkizze.Value)
                    return false;

                string Filename = m_ImageFilename;
                if (string.IsNullOrEmpty(Filename))
                    return false;

                ObbeNex.AcrIOReplacement.MFFSFile file = ObbeNex.AcrIOReplacement.MFFSFileSystem.GetFile(Filename);
                return !file.Exists;
            }
        }

        #endregion



        #region Methoden

        /// <summary>
        /// Deletes the sound file first, then the image file; a name that is empty or whitespace is
        /// skipped.
        /// </summary>
        public void DeleteFiles()
        {
            DeleteFile(this.m_SoundFilename);
            DeleteFile(this.m_ImageFilename);
        }

        /// <summary>
        /// Any exception from the delete is caught and ignored, so a failure on the sound file does
        /// not stop the image file from being tried.
        /// </summary>
        private void DeleteFile(string Filename)
        {
            if (string.IsNullOrWhiteSpace(Filename))
                return;

            ObbeNex.AcrIOReplacement.MFFSFile file = ObbeNex.AcrIOReplacement.MFFSFileSystem.GetFile(Filename);

            try
            {
                file.Delete();
            }
            catch(Exception)
            {
            }
        }

        /// <summary>
        /// m_bReadOnly takes no part in the comparison; markings must match pairwise in the same
        /// order.
        /// </summary>
        public bool IsEqual(XmlElement_FotoDoku_SingleItem Other)
        {
            if (this == Other)
                return true;

            if (CCompare.Compare(this.m_XmlSingleText, Other.m_XmlSingleText) != 0)
                return false;

            if (CCompare.Compare(this.m_XmlIstSkizze, Other.m_XmlIstSkizze) != 0)
                return false;
            if (CCompare.Compare(this.m_XmlSkizzeWidth, Other.m_XmlSkizzeWidth) != 0)
                return false;
            if (CCompare.Compare(this.m_XmlSkizzeHeight, Other.m_XmlSkizzeHeight) != 0)
                return false;

            if (!m_XmlRelAppDataFotoLink.IsEqual(Other.m_XmlRelAppDataFotoLink))
                return false;

            if (!m_XmlRelAppDataSoundRecordFile.IsEqual(Other.m_XmlRelAppDataSoundRecordFile))
                return false;

            var list1 = this.m_XmlMarkierungen.GetList();
            var list2 = Other.m_XmlMarkierungen.GetList();

            if (list1.Count != list2.Count)
                return false;
            for (int i = 0; i < list1.Count; i++)
            {
                var it1 = list1[i];
                var it2 = list2[i];
                if (!it1.IsEqual(it2))
                    return false;
            }
            return true;
        }


        /// <summary>
        /// Returns 0 for an empty name, a null file object or a missing file, so an absent
        /// attachment adds nothing to the total.
        /// </summary>
        private static long GetFileSize(string Filename)
        {
            if (string.IsNullOrEmpty(Filename))
                return 0;

            var file = ObbeNex.AcrIOReplacement.MFFSFileSystem.GetFile(Filename);
            if (file != null && file.Exists)
                return file.Length;

            return 0;
        }

        /// <summary>
        /// Adds text characters to file bytes, e.g. a 12-character text, a 20000-byte photo and no
        /// sound give 12 + 20000 + 0 = 20012.
        /// </summary>
        public long CalcSizeDokuItem()
        {
            return m_TextZeile.Length + GetFileSize(m_ImageFilename) + GetFileSize(m_SoundFilename);
        }
        #endregion

    }
}
