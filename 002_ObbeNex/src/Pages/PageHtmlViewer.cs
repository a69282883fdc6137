/*
 * Displays HTML text from a resource reader in a WebView that fills the page. Loading happens in
 * two steps. LadeDaten_CanBlock waits synchronously for the reader's load task and stores the
 * result. AfterLoadData_UITask then turns that result into HTML through GetText and assigns it as
 * the WebView source. Links starting with http are opened in the system browser instead of inside
 * the WebView.
 */
using ObbeNex.Base;
using ObbeNex.Controls;
using ObbeNex.DocView;

namespace ObbeNex.Pages
{
  public class PageHtmlViewer : CBaseView
  {
    private CBaseResourceStringReader m_HtmlReader;
    private CSuccessResult m_ResultLaden;
    private WebView m_WebView;

    public PageHtmlViewer(CBaseResourceStringReader _HtmlReader)
    {
      this.m_HtmlReader = _HtmlReader;

      m_WebView = new WebView() { HorizontalOptions=LayoutOptions.FillAndExpand, VerticalOptions=LayoutOptions.FillAndExpand };
      m_WebView.Navigating += (s, e) =>
      {
        if (e.Url.StartsWith("http"))
        {
          try
          {
            Uri uri = new Uri(e.Url);
            Browser.Default.OpenAsync(uri, BrowserLaunchMode.SystemPreferred);
          }
          catch (Exception) { };
          // Set even when building the Uri or launching the browser throws, so http and https
          // pages are not loaded inside the WebView.
          e.Cancel = true;
        }
      };
    }

    protected override void LadeDaten_CanBlock()
    {
      var task = m_HtmlReader.LadeDaten();
      task.Wait();
      m_ResultLaden = task.Result;
    }

    protected override void AfterLoadData_UITask()
    {
      m_WebView.Source = new HtmlWebViewSource()
      { 
        Html = m_HtmlReader.GetText(m_ResultLaden) 
      };
    }

    protected override void AddContent(bool bIsHoriz, CStackLayout Parent)
    {
      CGrid pGrid = new CGrid() { HorizontalOptions = LayoutOptions.FillAndExpand, VerticalOptions=LayoutOptions.FillAndExpand };
      pGrid.AddColumnDefinition(GridLength.Star);
      pGrid.AddRowDefinition(GridLength.Star);
      pGrid.Add(m_WebView, 0, 0);

      Parent.Add(pGrid);
    }
  }
}
