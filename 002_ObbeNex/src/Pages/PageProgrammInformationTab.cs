/*
 * Defines an abstract tab base for program information pages, which passes no icon to its base. It
 * also defines CBuildTime, which reads the build time text from an embedded resource once and
 * caches it.
 */
using ObbeNex.Base;
using ObbeNex.Controls;
using ObbeNex.DocView;
using System.Reflection;

namespace ObbeNex.Pages
{
  public abstract class PageProgrammInformationTab : CTabHeaderCtrlItem_FrameContentList
  {
    public PageProgrammInformationTab(PageBaseWithProgress _Parent, string _Title)
      : base(_Parent, _Title, null)
    {
    }
  }

  public class CBuildTime
  {
    public static string Current
    {
      get
      {
        return _Current.Value;
      }
    }

    /// <summary>
    /// Lazy runs CreateCurrent only on the first access to Current; later reads reuse the same
    /// string.
    /// </summary>
    private static Lazy<string> _Current = new Lazy<string>(CreateCurrent);
    private static string CreateCurrent()
    {
      CBuildTime pStatic = new CBuildTime();
      return pStatic.GetBuildTime();
    }

    private CBuildTime() { }
    private string GetBuildTime()
    {
      string sBuildTime = "";
      var assembly = this.GetType().GetTypeInfo().Assembly;
      var resourceNames = assembly.GetManifestResourceNames();
      using (var stream = assembly.GetManifestResourceStream("ObbeNex.PlainData.BuildDate.txt"))
      {
        sBuildTime = new StreamReader(stream).ReadToEnd();
      }
      // Trimmed to drop surrounding whitespace, such as a trailing line break in the resource
      // text.
      return sBuildTime.Trim();
    }
  }
}
