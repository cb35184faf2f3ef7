/*
 * Serializable content block made of an id, title, canonical URL, raw content and a list of typed
 * content items, with runtime-only members kept out of JSON.
 */
using FENVOVEL.Models.Data.Content;
using Newtonsoft.Json;
using System.Collections.Generic;
using System.Windows.Input;

namespace FENVOVEL.Models.Data.Content
{
    public class ContentBlock
    {
        private string _icon;
        public int Id { get; set; }

        public string Title { get; set; }

        public string CanonicalUrl { get; set; }

        public string RawContent { get; set; }

        /// <summary>
        /// Icon for home screen.
        /// </summary>
        public string Icon
        {
            // Falls back to the fixed icon name when the stored icon is null, empty or whitespace,
            // so a block always yields an icon.
            get
            {
                if (!string.IsNullOrWhiteSpace(_icon))
                {
                    return _icon;
                }

                return "icon_3914_melding";
            }

            set => _icon = value;
        }

        /// <summary>
        /// Starts as an empty list, so a new block has a non-null Content.
        /// </summary>
        public IList<IContentItem> Content { get; set; } = new List<IContentItem>();

        /// <summary>
        /// The command, source and order are runtime state that Newtonsoft skips during
        /// serialization.
        /// </summary>
        [JsonIgnore]
        public ICommand NavigateToCommand { get; set; }

        [JsonIgnore]
        public ContentBlockSource ContentBlockSource { get; set; }

        [JsonIgnore]
        public int Order { get; set; }
    }
}
