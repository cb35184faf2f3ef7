/*
 * Holds the fixed strings the analytics tracking uses: event categories, a dimension key, event
 * actions, event names and page names. The constant names can be changed freely, but the quoted
 * values are the text itself, so editing a value changes every event or page that uses it. Being
 * const, the values are compiled into each caller, so callers in other assemblies must be rebuilt
 * to pick up a change. Several values hold composite-format placeholders ({0}, {1}, {2}) that must
 * be filled by position; string.Format throws FormatException if it is given fewer arguments than
 * the highest placeholder needs.
 */
namespace FENVOVEL.Constants;

public static class AnalyticsConstants
{
    #region Categories

    /// <summary>
    /// Category values are Dutch display text, not keys, so they must stay exactly as they are for
    /// events to be grouped consistently.
    /// </summary>
    public const string Category_UX = "UX Vraagstuk";
    public const string Category_App_General = "Reisapp algemeen";
    public const string Category_Connection = "Verbinding Reisapp";
    public const string Category_Notification_Opened = "Notificatie geopend";

    #endregion

    #region Diemnsions

    /// <summary>
    /// Dimension key, written in English unlike the Dutch values around it.
    /// </summary>
    public const string Language = "Language";

    #endregion
    #region Action

    public const string Action_Lifecycle_AppStarted = "App opgestart";

    public const string Lifecycle_AppLaunch = "Opgestart";
    public const string Lifecycle_Resumed = "Hervat";
    
    public const string Lifecycle_Connected = "Verbonden";
    public const string Lifecycle_Disconnected = "Niet verbonden";

    // Kassabon
    public const string Action_ActiveUseage_Receipts = "Actief gebruik bonnenboekje";

    // Favorieten
    public const string Action_ActiveUseage_Favorites = "Actief gebruik favorieten";
    /// <summary>
    /// One placeholder: formatting with 3 gives "Totaal 3 landen".
    /// </summary>
    public const string Name_Favorites = "Totaal {0} landen";

    // Meldingen
    public const string Action_ActiveUseage_Notifications = "Actief gebruik meldingen";
    /// <summary>
    /// Formatting with 5 gives "Wel notificaties met 5 landen"; the next constant is the variant
    /// without a placeholder.
    /// </summary>
    public const string Name_Notifications_WithPermission = "Wel notificaties met {0} landen";
    public const string Name_Notifications_NoPermission = "Geen notificaties toestemming";
    /// <summary>
    /// Formatting with 12 gives "Totaal 12 bonnen".
    /// </summary>
    public const string Name_ReceiptCount = "Totaal {0} bonnen";

    #endregion

    #region PageName
    /// <summary>
    /// Two placeholders filled in order: string.Format(PageName_Home, "x", 2) gives "WS01 x 2
    /// favorieten".
    /// </summary>
    public const string PageName_Home = "WS01 {0} {1} favorieten";
    public const string PageName_ChooseCountry = "WS02";
    public const string PageName_WorldMap = "WS04";
    public const string PageName_CountryDetails = "WSA01";
    public const string PageName_CountryDetailsDouane = "WSA02";
    public const string PageName_CountryDetailsBZ = "WSA03";
    /// <summary>
    /// One placeholder after the WSA04 code; the content block travel advice page name reuses this
    /// code with two placeholders.
    /// </summary>
    public const string PageName_TravelAdvice = "WSA04 {0}";
    public const string PageName_TravelMap_Information = "WSA05 Help Legenda wereldkaart";
    /// <summary>
    /// Shares the WSA05 code with several other page names, so only the text after the code tells
    /// them apart.
    /// </summary>
    public const string PageName_CountryMap = "WSA05 {0} Kaart";
    public const string PageName_CountryMap_Information = "WS05 Help Legenda landkaart";
    public const string PageName_Favoriet_Information = "WS06 Help Favoriet";
    /// <summary>
    /// Three placeholders filled in order: the arguments a, b, c give "WSA05 a b c".
    /// </summary>
    public const string PageName_EmbassyDetail = "WSA05 {0} {1} {2}";

    public const string PageName_More = "MR01";
    public const string PageName_More_About = "MR02";
    public const string PageName_More_Settings = "MR03";
    public const string PageName_More_Contact = "MR04";
    public const string PageName_More_Disclaimer = "MR02B";
    public const string PageName_More_SafetyUse = "MR02A";
    public const string PageName_More_Opensource = "MR02E";
    public const string PageName_More_Accessibility = "MR02C";
    public const string PageName_More_Privacy = "MR02D";
    public const string PageName_More_About_BZ = "MR04A";
    public const string PageName_More_Contact_BZ = "MR04B";
    public const string PageName_More_About_Douane = "MR05A";
    public const string PageName_More_Controle_Douane = "MR05B";
    public const string PageName_More_Contact_Douane = "MR05C";

    public const string Action_CountryDetails_OutdatedContent = "Landinfo mogelijk verouderd";
    public const string Action_WorldMap = "Wereldkaart";
    public const string Action_CountryMap = "Landkaart";
    /// <summary>
    /// Formatting with "x" gives "Reisadvies Legenda x".
    /// </summary>
    public const string Name_WorldMap_Legend = "Reisadvies Legenda {0}";

    public const string Other_Legend_Collapsed = "Omlaag";

    public const string Other_Legend_Expand = "Omhoog";

    public const string Action_ChooseCountry = "Zoek land toetsenbord";
    public const string Name_ChooseCountry_KeyboardUsed = "Zoekwaarde ingetikt";
    public const string Name_ChooseCountry_ScrollingUsed = "Scrollen en toetsenbord omlaag";

    public const string PageName_EmergencyInfo = "HN01";
    /// <summary>
    /// HN03 and HN02 each take one argument after the code.
    /// </summary>
    public const string PageName_EmergencyInfo_Detail = "HN03 {0}";
    public const string PageName_EmergencyInfo_Contact_Bz = "HN02 {0}";

    public const string PageName_Receipt = "AB06 Kassabon bekijken";
    /// <summary>
    /// Formatting with "x" and 4 gives "AB01 x 4 bonnen".
    /// </summary>
    public const string PageName_Receipts = "AB01 {0} {1} bonnen";
    public const string PageName_Receipts_Add = "AB02 Kassabon toevoegen";
    public const string PageName_Receipts_Rename = "AB16 Naam wijzigen";
    public const string PageName_Receipts_Delete = "AB19 Kassabon verwijderen";
    public const string Action_Receipts_Swipe = "Swipe in de lijst Kassabon";
    public const string PageName_Receipts_Information = "AB08 Bon bewaren";

    /// <summary>
    /// Two placeholders: the arguments a and b give "WSA04 a Reisadvies b".
    /// </summary>
    public const string PageName_ContentBlockDetailPage_TravelAdvice = "WSA04 {0} Reisadvies {1}";
    public const string PageName_ContentBlockDetailPage_Country_Buza = "WSA05 {0} Buza {1}";
    public const string PageName_ContentBlockDetailPage_Country_Douane = "WSA05 {0} Douane {1}";
    public const string PageName_ContentBlockDetailPage_NewsItem = "WSA05 Nieuws {0}";
    public const string PageName_ConversionPage = "OM01 {0}";
    public const string PageName_Conversion_Currency_Information = "OM03 Help valuta";
    public const string Hyperlink_Category = "Externe links";
    public const string Hyperlink_Action = "Geklikt op externe link";
    #endregion
}
