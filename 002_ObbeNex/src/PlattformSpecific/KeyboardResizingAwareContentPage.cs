using Microsoft.Maui.Controls;

namespace PlattformSpecific
{
	/// <summary>
	/// Base of every page: a ContentPage that remembers how it should react when the soft keyboard
	/// is shown (the iOS keyboard modes) and which editor shrinks with it. Android resizes the
	/// window itself, so here the settings are only kept for the keyboard logic of the platform.
	/// </summary>
	public class KeyboardResizingAwareContentPage : ContentPage
	{
		public enum T_IOS_ON_KEYBOARD_SHOW
		{
			NONE,
			NoScroll,
			TO_ORIGINAL_PLACE_ON_LEAVE,
		}

		/// <summary>
		/// Mode used the next time the keyboard is shown; pages switch it temporarily (e.g. while
		/// the e-mail composer is open).
		/// </summary>
		public T_IOS_ON_KEYBOARD_SHOW m_IOS_ON_KEYBOARD_SHOW = T_IOS_ON_KEYBOARD_SHOW.NONE;

		/// <summary>
		/// Editor whose height is reduced instead of scrolling the page when the keyboard opens.
		/// </summary>
		protected Editor m_ShrinkForIOSKeyboardEditor = null;

		/// <summary>
		/// The last editor set wins; null switches shrinking off.
		/// </summary>
		public void SetShrinkForIOSKeyboard(Editor _Editor)
		{
			m_ShrinkForIOSKeyboardEditor = _Editor;
		}

		/// <summary>
		/// Called after the visible area changed (keyboard shown or hidden, views faded in) so a
		/// page can arrange its content again; the base page has nothing to arrange.
		/// </summary>
		public virtual void UpdateLayout()
		{
		}
	}
}
