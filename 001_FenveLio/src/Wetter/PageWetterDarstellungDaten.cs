/*
 * Holds the weather page's stored provider and action choices in one lazily created instance,
 * which loads its saved values the first time Current is read.
 */
using ObbeNex.Data;

namespace FenveLio.Wetter
{
    public class PageWetterDarstellungDaten : CAppProperties
    {
        /// <summary>
        /// Lazy&lt;T&gt; in its default mode is thread-safe, so CreateCurrent runs once and LoadNow
        /// finishes before any caller gets the instance.
        /// </summary>
        private static System.Lazy<PageWetterDarstellungDaten> _Current = new(CreateCurrent);
        public static PageWetterDarstellungDaten Current { get { return _Current.Value; } }
        static private PageWetterDarstellungDaten CreateCurrent()
        {
            PageWetterDarstellungDaten Result = new PageWetterDarstellungDaten();
            Result.LoadNow();
            return Result;
        }


        public CAppPropertyString m_PropWetterProvider;
        public CAppPropertyString m_PropWetterAktion;


        private PageWetterDarstellungDaten() : base("PageWetter")
        {
            // These properties are built in the constructor, before CreateCurrent calls LoadNow,
            // so they exist when values are loaded.
            m_PropWetterProvider = new CAppPropertyString(this, "WP", "");
            m_PropWetterAktion = new CAppPropertyString(this, "WA", "");
        }
    }
}
