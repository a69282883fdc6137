// Stand-in for the resource designer that the Android build generates (_Microsoft.Android.Resource.Designer).
// Holds the resource ids the code names; the values are fixed here as aapt would number them.
namespace _Microsoft.Android.Resource.Designer
{
	public partial class Resource
	{
		public partial class Drawable
		{
		}
	}

	public partial class ResourceConstant
	{
		public partial class Drawable
		{
		}
	}
}
