/*
 * Collects the analytics texts as compile-time string constants, grouped as categories, actions,
 * names and page names. The values are Dutch display text and screen codes such as WS01 or AB06.
 * Several values contain composite-format slots like {0} and {1}, which a caller fills before
 * reporting. Because these are const members, each value is copied into referencing code at
 * compile time, so changing one means rebuilding every assembly that uses it.
 */
namespace FENVOVEL.Constants
{
    public static class AnalyticsConstants
    {
        //Categories
        public const string Category_UX = "UX Vraagstuk";
        public const string Category_App_General = "Reisapp algemeen";
        public const string Category_Connection = "Verbinding Reisapp";
        public const string Category_Notification_Opened = "Notificatie geopend";
        public const string Language = "Language";

        //Actions
        public const string Action_Lifecycle_AppStarted = "App opgestart";

        //Lifecycle
        public const string Lifecycle_AppLaunch = "Opgestart";
        public const string Lifecycle_Resumed = "Hervat";
        public const string Lifecycle_Connected = "Verbonden";
        public const string Lifecycle_Disconnected = "Niet verbonden";

        //Active use
        public const string Action_ActiveUseage_Receipts = "Actief gebruik bonnenboekje";
        public const string Action_ActiveUseage_Favorites = "Actief gebruik favorieten";
        public const string Action_ActiveUseage_Notifications = "Actief gebruik meldingen";

        //Names
        public const string Name_Favorites = "Totaal {0} landen";
        public const string Name_Notifications_WithPermission = "Wel notificaties met {0} landen";
        /// <summary>
        /// This has no slot, unlike its WithPermission partner above. string.Format ignores surplus
        /// arguments, so formatting it with a count still returns the text unchanged.
        /// </summary>
        public const string Name_Notifications_NoPermission = "Geen notificaties toestemming";
        public const string Name_ReceiptCount = "Totaal {0} bonnen";

        //Page names
        public const string PageName_Home = "WS01 {0} {1} favorieten";
        public const string PageName_ChooseCountry = "WS02";
        public const string PageName_WorldMap = "WS04";
        public const string PageName_CountryDetails = "WSA01";
        public const string PageName_CountryDetailsDouane = "WSA02";
        public const string PageName_CountryDetailsBZ = "WSA03";
        public const string PageName_TravelAdvice = "WSA04 {0}";
        public const string PageName_TravelMap_Information = "WSA05 Help Legenda wereldkaart";
        /// <summary>
        /// The "WSA05" code is shared by several page names here and below: world-map help, country
        /// map, embassy detail, the country content-block pages and news. Only the text after the
        /// code tells these pages apart in the reported value.
        /// </summary>
        public const string PageName_CountryMap = "WSA05 {0} Kaart";
        public const string PageName_CountryMap_Information = "WS05 Help Legenda landkaart";
        public const string PageName_Favoriet_Information = "WS06 Help Favoriet";
        /// <summary>
        /// This needs three arguments, for slots {0} through {2}. Any fewer makes string.Format
        /// throw.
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


        //Actions
        public const string Action_CountryDetails_OutdatedContent = "Landinfo mogelijk verouderd";
        public const string Action_WorldMap = "Wereldkaart";
        public const string Action_CountryMap = "Landkaart";

        //Names
        public const string Name_WorldMap_Legend = "Reisadvies Legenda {0}";
        public const string Other_Legend_Collapsed = "Omlaag";
        public const string Other_Legend_Expand = "Omhoog";

        //Actions
        public const string Action_ChooseCountry = "Zoek land toetsenbord";

        //Names
        public const string Name_ChooseCountry_KeyboardUsed = "Zoekwaarde ingetikt";
        public const string Name_ChooseCountry_ScrollingUsed = "Scrollen en toetsenbord omlaag";

        //Page names
        public const string PageName_EmergencyInfo = "HN01";
        public const string PageName_EmergencyInfo_Detail = "HN03 {0}";
        public const string PageName_EmergencyInfo_Contact_Bz = "HN02 {0}";
        public const string PageName_Receipt = "AB06 Kassabon bekijken";
        /// <summary>
        /// Like PageName_Home, this needs two arguments. For example, "AB01 {0} {1} bonnen"
        /// formatted with "x" and 4 gives "AB01 x 4 bonnen".
        /// </summary>
        public const string PageName_Receipts = "AB01 {0} {1} bonnen";
        public const string PageName_Receipts_Add = "AB02 Kassabon toevoegen";
        public const string PageName_Receipts_Rename = "AB16 Naam wijzigen";
        public const string PageName_Receipts_Delete = "AB19 Kassabon verwijderen";
        public const string Action_Receipts_Swipe = "Swipe in de lijst Kassabon";
        public const string PageName_Receipts_Information = "AB08 Bon bewaren";
        /// <summary>
        /// The three content-block detail names below each take a {0} and a {1} argument. The news
        /// variant takes only {0}.
        /// </summary>
        public const string PageName_ContentBlockDetailPage_TravelAdvice = "WSA04 {0} Reisadvies {1}";
        public const string PageName_ContentBlockDetailPage_Country_Welnebex = "WSA05 {0} Welnebex {1}";
        public const string PageName_ContentBlockDetailPage_Country_Douane = "WSA05 {0} Douane {1}";
        public const string PageName_ContentBlockDetailPage_NewsItem = "WSA05 Nieuws {0}";
        public const string PageName_ConversionPage = "OM01 {0}";
        public const string PageName_Conversion_Currency_Information = "OM03 Help valuta";

        //Hyperlink
        public const string Hyperlink_Category = "Externe links";
        public const string Hyperlink_Action = "Geklikt op externe link";
    }
}
