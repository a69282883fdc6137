using ObbeNex.Base;
using Xunit;

namespace Tests.ObbeNex
{
	// CAppProperties stores string lists through CSVHelper: a list must come back as it was written.
	public class CSVHelperTests
	{
		[Fact]
		public void ListWithSeparatorQuoteAndBackslashRoundTrips()
		{
			var csv = new CSVHelper();
			var werte = new List<string> { "a", "b,c", "sag \"ja\"", "", "C:\\x,y" };
			string text = csv.ConvertToString(werte, s => s);
			Assert.True(csv.ConvertFromString(text, out IList<string> zurueck, (string s, out string v) => { v = s; return true; }));
			Assert.Equal(werte, zurueck);
		}
	}
}
