/*
 * Template data holding a single text that is fixed at construction.
 */
namespace FENVOVEL.Models.DataTemplate;

public class EmptyData
{
    public EmptyData(string text)
    {
        Text = text;
    }
    
    public string Text { get; private set; }
}
