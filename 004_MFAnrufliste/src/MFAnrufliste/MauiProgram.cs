/*
 * Builds the MauiApp through the shared ObbeNex base builder, with App as the application type.
 */
using ObbeNex.Base;
using ObbeNex.DocView;
using Microsoft.Maui.Controls;
using Microsoft.Maui.Hosting;

namespace MFAnrufliste
{
    static public class MauiProgram
    {
        public static MauiApp CreateMauiApp()
        {
            return ObbeNex.MauiProgramBase.CreateMauiAppBase<App>(null);
        }
    }
}
