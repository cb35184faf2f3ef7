/*
 * Contract for a template model with settable Title and ShareUrl strings.
 */
namespace FENVOVEL.Models.DataTemplate;

public interface IDataTemplate
{
    public string Title { get; set; }
    public string ShareUrl { get; set; }
}
