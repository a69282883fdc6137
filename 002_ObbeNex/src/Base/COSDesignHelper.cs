namespace ObbeNex.Base
{
    using System;
    using Microsoft.Maui.ApplicationModel;
    using Microsoft.Maui.Devices;
    using Microsoft.Maui.Storage;

    /// <summary>Methoden zum Bestimmen des Content-Designs und der Header-Größe im App-Content</summary>
    public static class COSDesignHelper
    {
        /// <summary> Initialisiert nur, nicht immer zuverlässig.</summary>
        public static bool m_bOSIsDark = false;

        /// <summary>Annäherung an m_bOSIsDark</summary>
        public static AppTheme GetSafeAppTheme()
        {
            // Any exception while reading the theme is swallowed so startup code can call this
            // without its own try block.
            try
            {
                return AppInfo.RequestedTheme;
            }
            catch (Exception)
            {
                // Hier passiert was Merkwürdiges text in Null ist immer Defaultwert, Crash odet TextInputLayout (schwebendes Label)
                // entsteht plötzlich NICHT mehr, wenn es nicht in einem try catch steht.
            }

            // Reached only after an exception; callers comparing against Dark then treat the theme
            // as light.
            return AppTheme.Unspecified;
        }

        /// <summary>Annäherung an m_DisplayInfo </summary>
        private static DisplayInfo? GetSafeDisplayInfo()
        {
            try
            {
                // May throw or be unavailable early in startup, hence the guard and the nullable
                // return.
                return DeviceDisplay.Current.MainDisplayInfo;
            }
            catch (Exception)
            {
                // Hier passiert was Merkwürdiges text in Null ist immer Defaultwert, Crash odet TextInputLayout (schwebendes Label)
                // entsteht plötzlich NICHT mehr, wenn es nicht in einem try catch steht.
            }
            return null;
        }


        /// <summary>Nicht immer zuverlässig. Siehe auch: m_Density </summary>
        public static DisplayInfo? m_DisplayInfo = null;

        /// <summary>GetSafeDensity hat schlechte Zuverlässigkeit, liefert aber im Fehlerfall immer 1.0, siehe: m_DisplayInfo.</summary>
        public static double m_Density => GetSafeDensity();
       
        /// <summary>
        /// Falls back to 1.0 when no display info was captured or the reported density is zero or
        /// negative, so callers can divide or scale by it without guarding.
        /// </summary>
        private static double GetSafeDensity()
        {
            if (m_DisplayInfo is null) return 1.0;
            if (m_DisplayInfo.Value.Density < 0.001) return 1.0;
            return m_DisplayInfo.Value.Density;
        }

        /// <summary> App-Start initialisieren</summary>
        public static void InitCurrentDesign()
        {
            // Both values are snapshots taken once; later theme or display changes are not picked
            // up unless this is called again.
            m_bOSIsDark = GetSafeAppTheme() == AppTheme.Dark;
            m_DisplayInfo = GetSafeDisplayInfo();
        }
    }
}
