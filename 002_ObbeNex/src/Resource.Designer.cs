using _Microsoft.Android.Resource.Designer;
namespace ObbeNex
{
	public class Resource:_Microsoft.Android.Resource.Designer.Resource
	{
	}
}
