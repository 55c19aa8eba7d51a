#pragma warning disable 1591

namespace MAUI
{
	// Required namespace for Android Resources
	public class Resource : global::_Microsoft.Android.Resource.Designer.ResourceConstant
	{
	}
}
#pragma warning restore 1591
