#pragma warning disable 1591

namespace FENVOVEL
{
	public class Resource : _Microsoft.Android.Resource.Designer.ResourceConstant
	{
		public Resource()
		{
		}
	}
}
#pragma warning restore 1591
