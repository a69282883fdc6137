/*
 * A gallery row that shows a single line of error or notice text, with its heading hidden. The
 * static helpers append such rows to a row list, one for a plain message and several for a
 * multi-line error.
 */
using System.Text;
using PlattformSpecific.GalleryAccess;

namespace ObbeNex.GalleryAccess;
public class CShowGallerieLineItem_ErrorItem : CShowGallerieLineItem
{
    #region Var

    private string m_SubText;
    #endregion
    #region Init

    public CShowGallerieLineItem_ErrorItem(string _SubText)
    {
        m_SubText = _SubText;
    }
    #endregion
    #region Override

    protected override bool GetHasErrorTextLine()
    {
        return true;
    }
    protected override string GetErrorTextLine()
    {
        return m_SubText;
    }
    #endregion
    #region Public

    public static void AddToShowItemArray_H(
        List<CShowGallerieLineItem> ShowItemArray,
        string _SubText)
    {
        CShowGallerieLineItem_ErrorItem newItem = new CShowGallerieLineItem_ErrorItem(_SubText);
        newItem._IstUeberschriftSichtbar = false;
        ShowItemArray.Add(newItem);
    }
    /// <summary>
    /// Emits a fixed header row, then splits the error name into rows. A newline ends a row and is
    /// itself dropped. Otherwise a row is cut once it reaches 31 characters, because the check is
    /// length greater than 30 after appending. Example: 40 characters without newlines give rows of
    /// 31 and 9. Two consecutive newlines produce an empty row.
    /// </summary>
    public static void BuildShowItemArray_H(
        List<CShowGallerieLineItem> ShowItemArray,
        CGalleryErrorItem ErrorItem)
    {
        AddToShowItemArray_H(ShowItemArray, "Fehler beim Aufbau der Galerie");

        StringBuilder sb = new StringBuilder(ErrorItem.m_Name);
        StringBuilder sbout = new StringBuilder();

        while (sb.Length > 0)
        {
            char c = sb[0];
            sb.Remove(0, 1);
            if (c != '\n')
            {
                sbout.Append(c);
            }
            if (c == '\n' || sbout.Length > 30)
            {
                AddToShowItemArray_H(ShowItemArray, sbout.ToString());
                sbout.Clear();
            }
        }
        // Flushes the trailing partial chunk. Text that ends in a newline has already been
        // flushed, so it adds no extra empty row.
        if (sbout.Length > 0)
        {
            AddToShowItemArray_H(ShowItemArray, sbout.ToString());
        }
    }
    #endregion
}
