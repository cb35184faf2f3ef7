/*
 * A country record for lists. The id, name, tags and modification time are serialized. Favorite
 * state, update flags, commands and sort helpers are UI-only. Only IsFavorite raises
 * PropertyChanged.
 */
using System.Windows.Input;
using FENVOVEL.Utils;
using Newtonsoft.Json;

namespace FENVOVEL.Models.Data;


public class CountrySummary : ObservableModel
{
    [JsonIgnore]
    private bool _isFavorite;

    /// <summary>
    /// Lazy caches for NormalizedNameByCurrentLanguage and NameSort. Nothing clears them, so a
    /// later change to Name does not reach them.
    /// </summary>
    private string _normalizedName;
    private string _nameSort;

    public int Id { get; set; }
    public string Name { get; set; }
    public string NormalizedName { get; set; }
    public IList<string> Tags { get; set; }
    public DateTime LastModifiedUtc { get; set; }

    [JsonIgnore]
    public bool IsFavorite
    {
        get => _isFavorite;
        set
        {
            _isFavorite = value;
            OnPropertyChanged();
        }
    }

    [JsonIgnore]
    public bool IsNotificationsEnabled { get; set; }
    [JsonIgnore] 
    public string RequiresUpdateText { get; set; }
    [JsonIgnore] 
    public bool RequiresUpdate { get; set; }
    
    [JsonIgnore]
    public string NameSort
    {
        get
        {
            // Returns the upper-cased, cached first letter of the normalized name; a normalized
            // name starting with 'b' gives 'B'. A blank normalized name gives '?'.
            return !string.IsNullOrWhiteSpace(_nameSort)
                ? _nameSort
                : (_nameSort = string.IsNullOrWhiteSpace(NormalizedNameByCurrentLanguage)
                    ? "?"
                    : NormalizedNameByCurrentLanguage[0].ToString().ToUpper());
        }
    }

    [JsonIgnore]
    public string NormalizedNameByCurrentLanguage => !string.IsNullOrWhiteSpace(_normalizedName)
        ? _normalizedName
        : (_normalizedName = Name.GetNormalizedValue());

    [JsonIgnore] 
    public ICommand CountryCommand { get; set; }
    
    [JsonIgnore] 
    public ICommand FavoriteCommand { get; set; }
}
