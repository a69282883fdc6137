/*
 * Provides XML load and save for a document object. Reading parses a stream into an XDocument,
 * checks the root element and its MainVersion attribute, then lets an XmlElementRoot fill this
 * object's data. Saving builds a fresh document, writes the version attribute and the children,
 * and saves the result to a stream. Storage is left to subclasses through virtual hooks for
 * opening streams, finishing a save and looking up a file, which here do nothing or return null.
 * Synchronous ...Now methods do the work, and the async variants run them on the thread pool.
 */
using ObbeNex.AcrIOReplacement;
using ObbeNex.Base;
using ObbeNex.XMLHelper;
using System.Xml.Linq;

namespace ObbeNex.DocView;

/// <summary>
/// Basisklasse für Container im XML Format
/// enthält auch Funktionen zum Lesen und Speichern in einem File
/// </summary>
public abstract class XmlLoadAndSave : XmlElementComplexData
{
    // Versions-Nummer für alle collections
    protected int m_CurrentVersionXmlForSave = 1;
    /// <summary>
    /// Set from the MainVersion attribute while reading and passed to ReadFrom, so components can
    /// branch on the file's version; m_CurrentVersionXmlForSave is the value that gets written.
    /// </summary>
    protected int m_CurrentVersionXmlFromFile = 1;

    public string m_Filename = "";

    public XmlLoadAndSave(string _Name) : base(_Name)
    {
    }

    /// <summary>
    /// Name of the root element that is expected on read and created on save.
    /// </summary>
    protected string RootName = "Root";

    public virtual Stream? OpenStreamForRead(string _Filename)
    {
        return null;
    }

    protected virtual Stream? OpenTmpStreamForWrite(string _Filename, out MFFSFile? TmpFile)
    {
        TmpFile = null;
        return null;
    }
    protected virtual void DoneSaveTo(string _Filename, MFFSFile? TmpFile)
    {
    }

    public virtual MFFSFile? GetFile(string Filename) 
    { 
        return null;
    }

    public virtual CSuccessResult CheckCurrentVersionXmlFromFile()
    {
        return CSuccessResult.OK();
    }

    public virtual CSuccessResult ReadFromStream(Stream stream)
    {
        CSuccessResult sr = null;
        try
        {
            // Any exception here or further on, e.g. malformed XML, becomes a Fehler result
            // carrying the exception message.
            XDocument doc    = XDocument.Load(stream);
            XmlElementRoot           xmlRoot = new XmlElementRoot(this, RootName);
            sr = xmlRoot.Init(doc, out XElement? root);

            if (CSuccessResult.Success(sr))
            {
                ReadAttributes(root);
                // Subclasses can override the version check to reject a file before any of its
                // content is read.
                sr = CheckCurrentVersionXmlFromFile();
                if (CSuccessResult.Success(sr))
                {
                    sr = xmlRoot.ReadFrom(m_CurrentVersionXmlFromFile, root);
                }
            }
        }
        catch (Exception ex)
        {
            sr = CSuccessResult.Fehler("Öffnen fehlgeschlagen:\n" + ex.Message);
        }
        return sr;
    }

    public virtual CSuccessResult OnOpenDocumentNow(string _Filename)
    {
        // Stored before opening, so a later parameterless save targets this name even if reading
        // fails.
        m_Filename = _Filename;
        CSuccessResult sr = null;
        try
        {
            using (Stream stream = OpenStreamForRead(_Filename))
            {
                sr = ReadFromStream(stream);
                if (!CSuccessResult.Success(sr))
                {
                    MFFSFile? emptyFile = GetFile(_Filename);
                    // A zero-length existing file counts as a successful open with nothing read,
                    // so an empty file does not produce an error.
                    if (emptyFile != null && emptyFile.Exists && emptyFile.Length == 0)
                    {
                        return CSuccessResult.OK();
                    }
                }
            }
        }
        catch (Exception ex)
        {
            MFFSFile? file = GetFile(_Filename);
            // The same empty-file rule applies when opening or reading throws.
            if (file != null && file.Exists && file.Length == 0)
            {
                return CSuccessResult.OK();
            }
            return CSuccessResult.Fehler("Öffnen fehlgeschlagen:\n" + ex.Message);
        }
        return sr;
    }

    public virtual async Task<CSuccessResult> OnOpenDocument(string _Filename)
    {
        return await Task.Run(() =>
        {
            return OnOpenDocumentNow(_Filename);
        });
    }

    protected virtual void WriteAttributes(XElement Root)
    {
        Root.Add(new XAttribute("MainVersion", m_CurrentVersionXmlForSave));
    }

    public virtual void UpdateRootComponents(XmlElementRoot Root, bool bSave /*else laden*/, int Version)
    {
        // Registers this object as the root's content for both load and save; bSave and Version
        // are not used here.
        Root.AddXmlElement(this);
    }

    protected static CSuccessResult ReadAttribute_Int(XElement Root, string Name, out int Value)
    {
        string s = (string)Root.Attribute(Name);
        // Distinguishes a missing or empty attribute from a non-numeric one, e.g. MainVersion="x"
        // reports that it is not a number; Value is 0 in both cases.
        if (!int.TryParse(s, out Value))
        {
            if (string.IsNullOrEmpty(s))
            {
                return CSuccessResult.Fehler($"Attribut {Name} nicht vorhanden");
            }
            else
            {
                return CSuccessResult.Fehler($"Attributwert {Name}={s} ist keine Zahl");
            }
        }
        return CSuccessResult.OK();
    }

    protected static CSuccessResult ReadAttribute_String(XElement Root, string Name, out string Value)
    {
        // A missing attribute gives an empty string and still counts as success.
        Value = (string)Root.Attribute(Name);
        if (Value == null)
        {
            Value = "";
        }
        return CSuccessResult.OK();
    }

    protected virtual CSuccessResult ReadAttributes(XElement Root)
    {
        CSuccessResult sr = ReadAttribute_Int(Root, "MainVersion", out m_CurrentVersionXmlFromFile);
        if (!CSuccessResult.Success(sr))
        {
            return sr;
        }
        return CSuccessResult.OK();
    }

    public virtual Task<CSuccessResult> OnSaveDocument()
    {
        return OnSaveDocument(m_Filename);
    }

    public CSuccessResult OnSaveDocumentNow(Stream stream)
    {
        // Locks on this instance so that two saves of the same document cannot build and write at
        // the same time.
        lock(this)
        {
            CSuccessResult sr = null;
            try
            { 
                XmlElementRoot     xmlRoot = new XmlElementRoot(this, RootName);
                XDocument xmldoc = new XDocument();
                XElement  root   = new XElement(xmlRoot.m_XmlElementName);
                xmldoc.Add(root);

                WriteAttributes(root);
                sr = xmlRoot.WriteChildren(m_CurrentVersionXmlForSave, root);
                // The document is written and flushed to the stream only when all children were
                // written successfully.
                if (CSuccessResult.Success(sr))
                {
                    xmldoc.Save(stream);
                    stream.Flush();
                }
            }
            catch (Exception ex)
            {
                sr = CSuccessResult.Fehler("Speichern fehlgeschlagen:", ex);
            }
            return sr;
        }
    }

    public virtual CSuccessResult OnSaveDocumentNow(string _Filename)
    {
        m_Filename = _Filename;
        CSuccessResult sr = null;
        try
        {
            using (Stream stream = OpenTmpStreamForWrite(_Filename, out MFFSFile? TmpFile))
            { 
                sr = OnSaveDocumentNow(stream);
                if (CSuccessResult.Success(sr))
                {
                    // Closes the temporary stream before DoneSaveTo, so the temporary file is
                    // closed when the subclass receives it; a failed write skips DoneSaveTo.
                    if (stream != null)
                        stream.Dispose();
                    DoneSaveTo(_Filename, TmpFile);
                }
            }
        }
        catch (Exception ex)
        {
            return CSuccessResult.Fehler("Speichern fehlgeschlagen:", ex);
        }
        return sr;
    }

    public virtual async Task<CSuccessResult> OnSaveDocument(string _Filename)
    {
        return await Task.Run(() =>
        {
            return OnSaveDocumentNow(_Filename);
        });
    }
}
