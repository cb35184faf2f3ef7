/*
 * Pairs a content block with a command. Title reads the block's title and is null when no block is
 * set.
 */
using System.Windows.Input;
using FENVOVEL.Models.Data.Content;

namespace FENVOVEL.Models.DataTemplate;

public class NewsItem
{
    public NewsItem(ContentBlock contentBlock, ICommand command)
    {
        ContentBlock = contentBlock;
        Command = command;
    }

    public ContentBlock ContentBlock { get; set; }
    public ICommand Command { get; set; }
    public string Title => ContentBlock?.Title;
}
