/*
 * Carries one text value, which the private setter fixes at construction.
 */
namespace FENVOVEL.Models.DataTemplate
{
    public class EmptyData
    {
        public EmptyData(string text)
        {
            Text = text;
        }

        public string Text { get; private set; }
    }
}
