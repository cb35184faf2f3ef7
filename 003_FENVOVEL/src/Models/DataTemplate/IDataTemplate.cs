/*
 * Contract requiring a settable Title and ShareUrl string on implementers.
 */
namespace FENVOVEL.Models.DataTemplate
{
    public interface IDataTemplate
    {
        string Title { get; set; }
        string ShareUrl { get; set; }
    }
}
