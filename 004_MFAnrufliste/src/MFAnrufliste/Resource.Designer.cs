#pragma warning disable 1591

namespace MFAnrufliste
{
	[System.CodeDom.Compiler.GeneratedCodeAttribute("Xamarin.Android.Build.Tasks", "1.0.0.0")]
	public partial class Resource : global::_Microsoft.Android.Resource.Designer.ResourceConstant
	{
		public Resource()
		{
		}
	}
}
#pragma warning restore 1591
