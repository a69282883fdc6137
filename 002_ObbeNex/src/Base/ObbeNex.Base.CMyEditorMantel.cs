/*
 * Owns a single CMyEditor created along with the wrapper. Callers place GetView() in their layout
 * and use the wrapper to defer text, read it, focus, and attach change handlers.
 */
namespace ObbeNex.Base
{
	public class CMyEditorMantel
	{
		public CMyEditor GetView() { return m_Editor; }

		CMyEditor m_Editor = CMyEditor.CreateObject();

		public void SetTextLater(string Text)
		{
			m_Editor.SetTextLater(Text);
		}

		public void PrepareForAddContent() { m_Editor.PrepareForAddContent(); }

		public string GetText()
		{
			return m_Editor.Text;
		}

		public void SetCursorToBeginWhenFocused(bool bValue)
		{
			m_Editor.m_bSetCursorToBeginWhenFocused = bValue;
		}

		public void AddTextChanged(EventHandler<TextChangedEventArgs> handler)
		{
			m_Editor.TextChanged += handler;
		}

		public bool Focus()
		{
			return m_Editor.Focus();
		}
	}
}
