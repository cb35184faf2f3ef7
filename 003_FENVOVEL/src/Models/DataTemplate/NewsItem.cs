/*
 * Pairs a content block with the command to run when the item is tapped.
 */
using FENVOVEL.Models.Data.Content;
using System.Windows.Input;

namespace FENVOVEL.Models.DataTemplate
{
    public class NewsItem
    {
        public NewsItem(ContentBlock contentBlock, ICommand command)
        {
            ContentBlock = contentBlock;
            Command = command;
        }

        public ContentBlock ContentBlock { get; set; }

        public ICommand Command { get; set; }

        /// <summary>
        /// Read through ContentBlock on each access; null when ContentBlock is null. Replacing
        /// ContentBlock raises no change notification for Title.
        /// </summary>
        public string Title => ContentBlock?.Title;
    }
}
