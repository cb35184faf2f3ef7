namespace FENVOVEL.Utils.Enums;

/// <summary>
/// Whether the user marked a country as favorite.
/// </summary>
public static class UserCountryFavorite
{
    public enum IsFavorite
    {
        False,
        True
    }
}
