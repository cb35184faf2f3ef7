namespace FENVOVEL.Elements
{
    /// <summary>
    /// A label that shows its text as HTML.
    /// </summary>
    public class HtmlLabel : Label
    {
        public HtmlLabel()
        {
            TextType = TextType.Html;
        }
    }
}
