/*
 * Abstract base for one gallery row with up to three slots (left, center, right), each able to
 * carry a thumbnail, caption text, font attributes and selection state, plus an error text line
 * and a date heading. Most public properties do no work themselves and forward to a protected
 * virtual getter. The base getters return false, an empty string, FontAttributes.None or null,
 * meaning nothing is shown, so subclasses override only the parts they fill. Values are not cached
 * but computed on every read, so after changing state a caller must raise PropertyChanged through
 * DoNotifyPropertyChangedNow for bound views to refresh. The timestamp is set when the object is
 * created and feeds both GetZeitstempel and the heading text.
 */
using ObbeNex.Base;
using Microsoft.Maui.Controls;
using System;
using System.ComponentModel;

namespace ObbeNex.GalleryAccess
{
    public abstract class CShowGallerieLineItem : IItemMitZeitstempel, INotifyPropertyChanged
    {
        public event PropertyChangedEventHandler PropertyChanged;

        public DateTime GetZeitstempel()
        {
            return m_ZeitStempel;
        }

        /// <summary>
        /// Raises PropertyChanged for the given property name. Computed properties give no notice
        /// of their own, so call this after any state that a getter reads has changed.
        /// </summary>
        public void DoNotifyPropertyChangedNow(string strPropertyName)
        {
            PropertyChanged?.Invoke(this, new PropertyChangedEventArgs(strPropertyName));
        }

        /// <summary>
        /// Maps a slot index to the suffix used by the per-slot properties: 0 gives "Left", 1 gives
        /// "Center" and 2 gives "Right". Any other index, including a negative one, gives "????".
        /// </summary>
        public static string GetLCR(int SubIndex)
        {
            if ( SubIndex == 0)
            {
                return "Left";
            }
            if (SubIndex == 1)
            {
                return "Center";
            }
            if (SubIndex == 2)
            {
                return "Right";
            }
            return "????";
        }

        #region Interface 

        /// <summary>
        /// Set to the creation time. It is a public field, so it can be reassigned, but doing so
        /// raises no change notice.
        /// </summary>
        public DateTime m_ZeitStempel = DateTime.Now;

        public bool HasErrorTextLine => GetHasErrorTextLine();
        public string ErrorTextLine => GetErrorTextLine();
        public bool HasImageLine => GetHasImageLine();

        public FontAttributes FontAttribute_TextLine_Left => GetFontAttribute_TextLine_Left();
        public FontAttributes FontAttribute_TextLine_Center => GetFontAttribute_TextLine_Center();
        public FontAttributes FontAttribute_TextLine_Right => GetFontAttribute_TextLine_Right();

        public string ImageTextLine_Left => GetImageTextLine_Left();
        public string ImageTextLine_Center => GetImageTextLine_Center();
        public string ImageTextLine_Right => GetImageTextLine_Right();
                                                             
        /// <summary>
        /// The thumbnail is a delegate rather than bytes, so the bytes are only produced when it is
        /// invoked. The base getters return a null delegate.
        /// </summary>
        public Func<byte[]> m_ThumbnailData_Left => GetThumbnailData_Left();
        public Func<byte[]> m_ThumbnailData_Center => GetThumbnailData_Center();
        public Func<byte[]> m_ThumbnailData_Right => GetThumbnailData_Right();

        public int m_WidthHeightRequest => GetWidthHeightRequest();

        public bool HasImage_Left => GetHasImage_Left();
        public bool HasImage_Center => GetHasImage_Center();
        public bool HasImage_Right => GetHasImage_Right();

        public string m_UeberschriftText => GetUeberschriftText();
        /// <summary>
        /// Builds the heading text by classifying the date with T_Datum and CDatumKlassifikation.
        /// Today gives "heute" and yesterday gives "gestern". Any other date is formatted as a
        /// two-digit day, two-digit month and four-digit year, with literal dots between them.
        /// </summary>
        public static string GetUeberschriftText(DateTime ZeitStempel)
        {
            T_Datum T = new T_Datum();
            T.InitFrom(ZeitStempel);
            CDatumKlassifikation DK = new CDatumKlassifikation(T);

            if (DK.GetKlassifikation_Heute())
            {
                return "heute";
            }

            if (DK.GetKlassifikation_Gestern())
            {
                return "gestern";
            }

            return String.Format("{0:dd.MM.yyyy}", ZeitStempel);
        }

        protected virtual string GetUeberschriftText()
        {
            return GetUeberschriftText(m_ZeitStempel);
        }

        /// <summary>
        /// Read through m_IstUeberschriftSichtbar. Changing this field sends no notice, so call
        /// DoNotifyPropertyChangedNow("m_IstUeberschriftSichtbar") afterwards.
        /// </summary>
        public bool _IstUeberschriftSichtbar = true;

        public bool m_IstUeberschriftSichtbar => IstUeberschriftSichtbar();
        private bool IstUeberschriftSichtbar()
        {
            return _IstUeberschriftSichtbar;
        }

        public bool IsSelectable_Left => GetIsSelectable_Left();
        public bool IsSelectable_Center => GetIsSelectable_Center();
        public bool IsSelectable_Right => GetIsSelectable_Right();

        public bool IsSelected_Left => GetIsSelected_Left();
        public bool IsSelected_Center => GetIsSelected_Center();
        public bool IsSelected_Right => GetIsSelected_Right();

        #endregion

        #region virtual Member

        /// <summary>
        /// Defaults from here on describe an empty row: no error line, no image line and no text.
        /// </summary>
        protected virtual bool GetHasErrorTextLine()
        {
            return false;
        }
        protected virtual string GetErrorTextLine()
        {
            return "";
        }

        protected virtual bool GetHasImageLine()
        {
            return false;
        }

        protected virtual string GetImageTextLine_Left()
        {
            return "";
        }
        protected virtual string GetImageTextLine_Center()
        {
            return "";
        }
        protected virtual string GetImageTextLine_Right()
        {
            return "";
        }

        protected virtual FontAttributes GetFontAttribute_TextLine_Left()
        {
            return FontAttributes.None;
        }
        protected virtual FontAttributes GetFontAttribute_TextLine_Center()
        {
            return FontAttributes.None;
        }
        protected virtual FontAttributes GetFontAttribute_TextLine_Right()
        {
            return FontAttributes.None;
        }


        protected virtual Func<byte[]> GetThumbnailData_Left()
        {
            return null;
        }
        protected virtual Func<byte[]> GetThumbnailData_Center()
        {
            return null;
        }
        protected virtual Func<byte[]> GetThumbnailData_Right()
        {
            return null;
        }

        /// <summary>
        /// Default size request of 128 for the image slot, used unless a subclass overrides it.
        /// </summary>
        protected virtual int GetWidthHeightRequest()
        {
            return 128;
        }

        protected virtual bool GetHasImage_Left()
        {
            return false;
        }

        protected virtual bool GetHasImage_Center()
        {
            return false;
        }

        protected virtual bool GetHasImage_Right()
        {
            return false;
        }

        /// <summary>
        /// Selectable and selected are separate flags, so a slot can be selectable without being
        /// selected. The base reports neither.
        /// </summary>
        protected virtual bool GetIsSelectable_Left()
        {
            return false;
        }
        protected virtual bool GetIsSelectable_Center()
        {
            return false;
        }
        protected virtual bool GetIsSelectable_Right()
        {
            return false;
        }
        protected virtual bool GetIsSelected_Left()
        {
            return false;
        }
        protected virtual bool GetIsSelected_Center()
        {
            return false;
        }
        protected virtual bool GetIsSelected_Right()
        {
            return false;
        }

        #endregion
    }
}
