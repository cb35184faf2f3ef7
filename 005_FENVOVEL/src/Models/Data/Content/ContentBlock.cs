/*
 * Holds one titled block of content. Its id, title, URL, category, raw text, icon and parsed items
 * are serialized. Members marked JsonIgnore are UI-only, and Newtonsoft.Json skips them. The list
 * type of a block is not stored: it is worked out from the block's source on each read.
 */
using System.Collections.Generic;
using System.Windows.Input;
using FENVOVEL.Models.Enums;
using Newtonsoft.Json;

namespace FENVOVEL.Models.Data.Content;

public class ContentBlock
{
    private string _icon;
    
    public int Id { get; set; }
    public string Title { get; set; }
    public string CanonicalUrl { get; set; }
    public string Category { get; set; }

    /// <summary>
    /// Maps the source to a list type. For example, Embassy gives Buza and MoreDouaneBorderControl
    /// gives Douane; any source not listed falls to Default.
    /// </summary>
    public ContentBlockListType ContentBlockListType
    {
        get
        {
            switch (ContentBlockSource)
            {
                case ContentBlockSource.CountryBz:
                case ContentBlockSource.MoreBzContent:
                case ContentBlockSource.Embassy:
                    return ContentBlockListType.Buza;
                case ContentBlockSource.EmergencyInfo:
                    return ContentBlockListType.Emergency;
                case ContentBlockSource.CountryDouane:
                case ContentBlockSource.MoreDouaneContent:
                case ContentBlockSource.MoreDouaneBorderControl:
                    return ContentBlockListType.Douane;
                default:
                    return ContentBlockListType.Default;
            }
        }
    }

    public string RawContent { get; set; }

    public string Icon
    {
        // A null, empty or whitespace-only icon falls back to the fixed default icon name, so the
        // getter never returns a blank value.
        get => string.IsNullOrWhiteSpace(_icon) ? "icon_3914_melding" : _icon;
        set => _icon = value;
    }

    /// <summary>
    /// Starts as an empty list so items can be added without a null check, but the public setter
    /// can still replace it.
    /// </summary>
    public IList<IContentItem> Content { get; set; } = new List<IContentItem>();

    [JsonIgnore]
    public ICommand NavigateToCommand { get; set; }

    /// <summary>
    /// This is not serialized, so after a JSON round trip it returns to its default value, and
    /// ContentBlockListType is then worked out from that default.
    /// </summary>
    [JsonIgnore]
    public ContentBlockSource ContentBlockSource { get; set; }

    [JsonIgnore]
    public int Order { get; set; }
}
