/*
 * Holds no data; its only member is an empty parameterless constructor.
 */
namespace FENVOVEL.Models.DataTemplate
{
	public class DouaneBarData
	{
		public DouaneBarData()
		{
		}
	}
}
