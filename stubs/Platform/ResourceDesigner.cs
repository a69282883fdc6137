// Stand-in for the resource designer that the Android build generates (_Microsoft.Android.Resource.Designer).
// Holds the resource ids the code names; the values are fixed here as aapt would number them
// (0x7f type byte, then type index and entry index). ResourceConstant has the constants, Resource
// the same ids as static properties (as the generated designer assembly does).
namespace _Microsoft.Android.Resource.Designer
{
	public partial class Resource
	{
		public partial class Drawable
		{
			public static int ic_action_notification => ResourceConstant.Drawable.ic_action_notification;
			public static int ic_call_incoming => ResourceConstant.Drawable.ic_call_incoming;
			public static int ic_call_missed => ResourceConstant.Drawable.ic_call_missed;
			public static int ic_call_outgoing => ResourceConstant.Drawable.ic_call_outgoing;
		}

		public partial class Id
		{
			public static int widget_titel => ResourceConstant.Id.widget_titel;
			public static int widget_liste => ResourceConstant.Id.widget_liste;
			public static int widget_zeile_text => ResourceConstant.Id.widget_zeile_text;
			public static int widget_zeile_icon => ResourceConstant.Id.widget_zeile_icon;
		}

		public partial class Layout
		{
			public static int widget_textliste => ResourceConstant.Layout.widget_textliste;
			public static int widget_textliste_zeile => ResourceConstant.Layout.widget_textliste_zeile;
		}
	}

	public partial class ResourceConstant
	{
		public partial class Drawable
		{
			public const int ic_action_notification = 0x7f080000;
			public const int ic_call_incoming = 0x7f080001;
			public const int ic_call_missed = 0x7f080002;
			public const int ic_call_outgoing = 0x7f080003;
		}

		/// <summary>View ids of the widget layouts (PlattformSpecific.Android.Widgets).</summary>
		public partial class Id
		{
			public const int widget_titel = 0x7f090000;
			public const int widget_liste = 0x7f090001;
			public const int widget_zeile_text = 0x7f090002;
			public const int widget_zeile_icon = 0x7f090003;
		}

		/// <summary>Widget layouts (PlattformSpecific.Android.Widgets).</summary>
		public partial class Layout
		{
			public const int widget_textliste = 0x7f0b0000;
			public const int widget_textliste_zeile = 0x7f0b0001;
		}
	}
}
