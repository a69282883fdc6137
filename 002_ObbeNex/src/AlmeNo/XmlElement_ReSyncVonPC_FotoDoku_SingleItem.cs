/*
 * Represents one photo documentation entry: a text line, a base64 photo and its type, a base64
 * sound recording and its type, a sketch flag with size, and a list of drawing paths. Each value
 * is an XML element registered for load and save, and read-only properties expose them under the
 * names the list row binds to. Beyond that the item matches search terms on its text and compares
 * itself field by field. It plays its sound through a temporary file and estimates its own size.
 */
using ObbeNex.AcrIOReplacement;
using ObbeNex.Base;
using ObbeNex.Pages;
using ObbeNex.SoundRecording;
using ObbeNex.XMLHelper;
using PlattformSpecific.NotificationImpl;
using SkiaSharp;
using System;
using System.Collections.Generic;
using System.IO;

namespace ObbeNex.AlmeNo;

public class XmlElement_ReSyncVonPC_FotoDoku_SingleItem : CStammdatenListViewItem
{
	/// <summary>
	/// The string passed to each value is its XML element name; the sketch flag defaults to false
	/// and the sketch size to 0x0.
	/// </summary>
	public XmlElementDataValueString m_XmlSingleText = new XmlElementDataValueString("T");
	public XmlElementDataValueString m_XmlFotoDirektBase64 = new XmlElementDataValueString("D");
	public XmlElementDataValueString m_XmlFotoDirektBase64Type = new XmlElementDataValueString("DT");
	public XmlElementDataValueString m_XmlSoundRecordFileBase64 = new XmlElementDataValueString("S");
	public XmlElementDataValueString m_XmlSoundRecordFileBase64Type = new XmlElementDataValueString("ST");
	public XmlElementDataValueBoolean m_XmlIstSkizze = new XmlElementDataValueBoolean("SKB", false);
    public XmlElementDataValueInteger m_XmlSkizzeWidth = new XmlElementDataValueInteger("SKW", 0);
    public XmlElementDataValueInteger m_XmlSkizzeHeight = new XmlElementDataValueInteger("SKH", 0);
    public XmlElementValueList_ComplexData<CDrawingObjectPath> m_XmlMarkierungen = new XmlElementValueList_ComplexData<CDrawingObjectPath>("DOP", "");

	public XmlElement_ReSyncVonPC_FotoDoku_SingleItem() : base("")
	{

	}

	public string m_TextZeile
	{
		get
		{
			return m_XmlSingleText.Value;
		}
	}

	public bool m_TextZeileIsVisible
	{
		get
		{
			// Null or empty text hides the text line in the list row.
			return !string.IsNullOrEmpty(m_TextZeile);
		}
	}

    public string m_ImageBase64
    {
        get
        {
            return m_XmlFotoDirektBase64.Value;
        }
    }

    public bool m_ImageCtrlVisible
    {
        get
        {
            // True for every sketch even without photo data, because the sketch is drawn from its
            // size alone.
            return m_XmlIstSkizze.Value || !string.IsNullOrEmpty(m_ImageBase64);
        }
    }

    public string m_SoundBase64
	{
		get
		{
			return m_XmlSoundRecordFileBase64.Value;
		}
	}

	public bool m_SoundCtrlVisible
	{
		get
		{
			return !string.IsNullOrEmpty(m_SoundBase64);
		}
	}

    public List<CDrawingObjectPath> m_Markierungen
    {
        get
        {
            return m_XmlMarkierungen.GetList();
        }
    }

    public bool m_IstSkizze
    {
        get
        {
            return m_XmlIstSkizze.Value;
        }
    }

    public SKSizeI m_SkizzeSize
    {
        get
        {
            // Built from the stored width and height, so an item that is not a sketch usually
            // yields 0x0.
            return new SKSizeI(m_XmlSkizzeWidth.Value, m_XmlSkizzeHeight.Value);
        }
    }

    public override bool Match(string Suchbegriff)
	{
		// Only the text is searched; photo and sound data never match.
		if (CCommon.Contains(m_XmlSingleText.Value, Suchbegriff))
		{
			return true;
		}
		return false;
	}

	protected override void UpdateComponentsForLoadOrSave(bool bSave, int Version)
	{
		// All nine values are registered on both load and save; bSave and Version are not
		// consulted.
		AddXmlElement(m_XmlSingleText);
		AddXmlElement(m_XmlFotoDirektBase64);
		AddXmlElement(m_XmlFotoDirektBase64Type);
		AddXmlElement(m_XmlSoundRecordFileBase64);
		AddXmlElement(m_XmlSoundRecordFileBase64Type);
        AddXmlElement(m_XmlIstSkizze);
        AddXmlElement(m_XmlSkizzeWidth);
        AddXmlElement(m_XmlSkizzeHeight);
        AddXmlElement(m_XmlMarkierungen);
    }

	public string GetExtensionSound()
	{
		if (string.IsNullOrEmpty(m_XmlSoundRecordFileBase64Type.Value))
		{
			// An empty type falls back to "3gp" as file extension.
			return "3gp";
		}
		return m_XmlSoundRecordFileBase64Type.Value;
	}

	public string GetExtensionImage()
	{
		if (string.IsNullOrEmpty(m_XmlFotoDirektBase64Type.Value))
		{
			// An empty type falls back to "jpg".
			return "jpg";
		}
		return m_XmlFotoDirektBase64Type.Value;
	}

	public override void GetStrukturbaumZuordnung(List<string> Array)
	{
	}

	public override int Compare(ICompareItem rhs)
	{
		// Returns 0 for every pair, so no item ranks before another.
		return 0;
	}

	public bool IsEqual(XmlElement_ReSyncVonPC_FotoDoku_SingleItem Other)
	{
		// The same reference is equal without comparing fields; otherwise the first differing
		// value returns false.
		if (this == Other)
		{
			return true;
		}
		if (CCompare.Compare(m_XmlSingleText, Other.m_XmlSingleText) != 0)
		{
			return false;
		}
        if (CCompare.Compare(m_XmlFotoDirektBase64, Other.m_XmlFotoDirektBase64) != 0)
        {
            return false;
        }
        if (CCompare.Compare(m_XmlFotoDirektBase64Type, Other.m_XmlFotoDirektBase64Type) != 0)
        {
            return false;
        }
        if (CCompare.Compare(m_XmlSoundRecordFileBase64, Other.m_XmlSoundRecordFileBase64) != 0)
        {
            return false;
        }
        if (CCompare.Compare(m_XmlSoundRecordFileBase64Type, Other.m_XmlSoundRecordFileBase64Type) != 0)
        {
            return false;
        }
        if (CCompare.Compare(m_XmlIstSkizze, Other.m_XmlIstSkizze) != 0)
        {
            return false;
        }
        if (CCompare.Compare(m_XmlSkizzeWidth, Other.m_XmlSkizzeWidth) != 0)
        {
            return false;
        }
        if (CCompare.Compare(m_XmlSkizzeHeight, Other.m_XmlSkizzeHeight) != 0)
        {
            return false;
        }
        List<CDrawingObjectPath> listMyMarkierungen = m_XmlMarkierungen.GetList();
        List<CDrawingObjectPath> listOtherMarkierungen = Other.m_XmlMarkierungen.GetList();
        // Markings are compared by count and then pairwise by position, so the same paths in a
        // different order count as unequal.
        if (listMyMarkierungen.Count != listOtherMarkierungen.Count)
        {
            return false;
        }
        for (int Index = 0; Index < listMyMarkierungen.Count; Index++)
        {
            CDrawingObjectPath path1 = listMyMarkierungen[Index];
            CDrawingObjectPath path2 = listOtherMarkierungen[Index];
            if (!path1.IsEqual(path2))
            {
                return false;
            }
        }
        return true;
    }


    public async void OnSoundClicked(PageBaseWithProgress Parent)
	{
		try
		{
			// The base64 sound is decoded into a temporary file whose extension comes from
			// GetExtensionSound. A playback page is then opened on that file. Any exception along
			// the way only shows a toast.
			string TempFileName = CSoundRecording.GetTempFileForPlayback(GetExtensionSound());
			MFFSFile TempFile = MFFSFileSystem.GetFile(TempFileName);
			// The using blocks close the file before the playback page starts, so the page reads
			// the complete data.
			using (Stream destStream = TempFile.OpenWrite())
			{
				using (MemoryStream srcStream = MemoryStreamFromBase64.Create(m_XmlSoundRecordFileBase64.Value))
				{
					await srcStream.CopyToAsync(destStream);
				}
			}
			await Parent.StartNewPage(new Pages.PageSoundPlayback(TempFileName));
		}
		catch (Exception)
		{
			CNotificator.DoShowToast("nicht gestartet");
		}
	}

	public long CalcSizeDokuItem()
	{
		// Sums string lengths in characters, not decoded bytes: a 4000-character photo,
		// 1000-character sound and 20-character text give 5020.
		return 0 + m_ImageBase64.Length + m_SoundBase64.Length + m_TextZeile.Length;
	}
}
