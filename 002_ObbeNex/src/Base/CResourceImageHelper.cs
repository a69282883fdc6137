/*
 * Copies an image embedded in the assembly to a file below AppData and returns a file image source
 * for it. Each icon's file path is remembered, so the copy happens once per name. The lookup and
 * the copy run under one lock, so concurrent calls of GetAsFileImageResource do not create the
 * same file twice.
 */
namespace ObbeNex.Base
{
    using System.Collections.Generic;
    using System.IO;
    using System.Reflection;
    using Microsoft.Maui.Controls;
    using ObbeNex.AcrIOReplacement;

    /// <summary>Ressource-Bilder out of App in Dateien umwandeln zur weitern Verwendung</summary>
    public static class CResourceImageHelper
    {
        private static object lockObject=new object();

        /// <summary>Etwas schneller, da Dateiname bereit einmalefestgelegt wird und Datei in einen TempOrder gespecihert wird</summary>
        private static Dictionary<string, string> m_Filenames = new Dictionary<string, string>();

        public static FileImageSource GetAsFileImageResource(string strResIcon)
        {
            if (string.IsNullOrEmpty(strResIcon))
            {
                return null;
            }

            lock (lockObject)
            {
                // Only successful copies are cached, so a missing resource is searched for again
                // on every call.
                if (!m_Filenames.TryGetValue(strResIcon, out string strFileName))
                {
                    strFileName = CreateFileFromImageResource(strResIcon);
                    if (!string.IsNullOrEmpty(strFileName))
                    {
                        m_Filenames.Add(strResIcon, strFileName);
                    }
                }
                return (FileImageSource)strFileName;
            }
        }

        private static string CreateFileFromImageResource(string strResIcon)
        {
            // The private empty class serves only to find the assembly that holds this code and
            // its embedded images.
            CTypeHelper C = new CTypeHelper();
            Assembly assembly = IntrospectionExtensions.GetTypeInfo(C.GetType()).Assembly;
            string[] ResourceNamen = assembly.GetManifestResourceNames();

            // The manifest name is the assembly's Images folder plus the file name; a missing
            // resource yields no file.
            string strResName = "ObbeNex.Images." + strResIcon;
            if (System.Array.IndexOf(ResourceNamen, strResName) < 0)
            {
                return null;
            }

            // The file is named after the icon and placed in the TempImgIcons subfolder of
            // AppData, which is created when needed.
            MFFSFile File = MFFSFileSystem.Current.AppData.CreateSubdirectory("TempImgIcons").CreateFile(strResIcon);
            using (Stream stream = assembly.GetManifestResourceStream(strResName))
            using (Stream outStream = File.OpenWrite())
            {
                stream.CopyTo(outStream);
                stream.Flush();
                return File.FullName;
            }
        }
        private class CTypeHelper { }
    }
}
