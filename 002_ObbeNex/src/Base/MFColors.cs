/*
 * Central color palette for the app, derived from one blue. Theme-dependent colors are properties
 * that ask CBackgroundForegroundDesignModeItem.IstDarkmode on every read, so they follow a switch
 * between dark and light mode; the static readonly fields are computed once, when the class is
 * first used, and keep that value.
 */
using ObbeNex.Controls;
using Microsoft.Maui.Graphics;

namespace ObbeNex.Base
{
    public class MFColors
    {
        public static readonly Color m_MFBlau = Color.FromArgb("#4D9AEF");
        /// <summary>
        /// Evaluated once at type initialization, so this warning color keeps the red chosen for
        /// the mode active then and does not follow later mode changes.
        /// </summary>
        public static readonly Color m_Warnung = m_GetRedColor;

        /// <summary>
        /// The list selection and swipe backgrounds reuse the blue, and the first item color equals
        /// the window background.
        /// </summary>
        public static Color m_ListViewSelColor => m_MFBlau;
        public static Color m_ListViewItemColor1 => m_ColorWindowBackground;
        public static Color m_ListViewItemColor2
        {
            get
            {
                if (CBackgroundForegroundDesignModeItem.IstDarkmode())
                {
                    return Color.FromRgb(64, 64, 64);
                }
                else
                {
                    // Keeps the hue, saturation and alpha of the blue and sets luminosity to 0.9,
                    // giving a pale tint on a light background.
                    return Color.FromHsla((double)m_MFBlau.GetHue(), (double)m_MFBlau.GetSaturation(), (double)0.9, (double)m_MFBlau.Alpha);
                }
            }
        }


        public static Color m_BackgroundColorSwipe => m_MFBlau;


        /// <summary>
        /// These fields read m_MFBlau during static initialization, which runs in declaration
        /// order, so m_MFBlau must stay declared above them or they would receive null.
        /// </summary>
        public static readonly Color m_MenuBk = m_MFBlau;
        public static readonly Color m_MenuBtnBk = Colors.Transparent;
        public static readonly Color m_MenuBtnText = Colors.White;
        /// <summary>
        /// Same hue and saturation as the blue at 80 % of its luminosity, so a selected menu button
        /// appears darker than the menu background.
        /// </summary>
        public static readonly Color m_MenuBtnBkSelected = Color.FromHsla((double)m_MFBlau.GetHue(), (double)m_MFBlau.GetSaturation(), (double)(0.8 * m_MFBlau.GetLuminosity()), (double)m_MFBlau.Alpha);

        public static readonly Color m_BtnBk = m_MFBlau;
        public static readonly Color m_BtnText = Colors.White;

        public static Color m_ColorWindowBackground
        {
            get
            {
                if (CBackgroundForegroundDesignModeItem.IstDarkmode())
                {
                    return Colors.Black;
                }
                else
                {
                    return Colors.White;
                }
            }
        }

        public static Color m_ColorForeground
        {
            get
            {
                if (CBackgroundForegroundDesignModeItem.IstDarkmode())
                {
                    return Colors.White;
                }
                else
                {
                    return Colors.Black;
                }
            }
        }

        public static Color m_GetGreenColor
        {
            get
            {
                if (CBackgroundForegroundDesignModeItem.IstDarkmode())
                {
                    return Colors.LightGreen;
                }
                else
                {
                    return Colors.DarkGreen;
                }
            }
        }

        public static Color m_GetVioletColor
        {
            get
            {
                if (CBackgroundForegroundDesignModeItem.IstDarkmode())
                {
                    return Color.FromRgb(211, 111, 255);
                }
                else
                {
                    return Colors.DarkViolet;
                }
            }
        }
        public static Color m_GetBlueColor
        {
            get
            {
                if (CBackgroundForegroundDesignModeItem.IstDarkmode())
                {
                    return Colors.SkyBlue;
                }
                else
                {
                    return Colors.DarkBlue;
                }
            }
        }
        public static Color m_GetRedColor
        {
            get
            {
                if (CBackgroundForegroundDesignModeItem.IstDarkmode())
                {
                    return Colors.LightCoral;
                }
                else
                {
                    return Colors.DarkRed;
                }
            }
        }

        public static Color m_GetGoldColor
        {
            get
            {
                if (CBackgroundForegroundDesignModeItem.IstDarkmode())
                {
                    return Color.FromRgb(248, 215, 139);
                }
                else
                {
                    return Colors.DarkGoldenrod;
                }
            }
        }

        public static Color m_GetGrayColor
        {
            get
            {
                if (CBackgroundForegroundDesignModeItem.IstDarkmode())
                {
                    return Colors.LightGray;
                }
                else
                {
                    return Colors.DarkGray;
                }
            }
        }

        /// <summary>
        /// True selects the theme's green and false the normal foreground color.
        /// </summary>
        public static Color GetLineGeschlossenColor(bool bGeschlossen)
        {
            if (bGeschlossen)
            {
                return m_GetGreenColor;
            }
            else
            {
                return m_ColorForeground;
            }
        }

    }
}
