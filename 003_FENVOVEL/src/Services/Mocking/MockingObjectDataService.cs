/*
 * Supplies fixed, in-memory sample data for each query this service overrides, instead of whatever
 * the base class does for those calls. Each override ignores its RetrievalMode argument, builds a
 * brand-new object graph on every call, and wraps it in an already completed Task through
 * Task.FromResult, so awaiting it does no I/O. Every returned DataResult reports
 * DataResultOrigin.Network with IsDataAvailable set to true. GetCountryAsync hands back the same
 * country whatever id it is given. The Dutch text is stored as plain strings and can contain
 * inline HTML anchor markup, which any consumer receives unchanged.
 */
using System;
using System.Collections.Generic;
using System.Threading.Tasks;
using FENVOVEL.Models.Data;
using FENVOVEL.Models.Data.Content;
using FENVOVEL.Models.Enums;

namespace FENVOVEL.Services.Mocking
{
    /// <summary>
    /// Derives from MockingJsonDataService and overrides seven query methods with hard-coded
    /// results: countries, one country, emergency info, news, world map, conversion data and the
    /// "more" section. Any member not overridden here keeps the base class behaviour. This class
    /// declares no fields and shares no state between its methods, so the queries can be called in
    /// any order. One call's result never depends on an earlier call, and changing a returned
    /// object does not affect later results, because each call builds its objects again.
    /// </summary>
    public class MockingObjectDataService : MockingJsonDataService
    {
        #region Queries

        /// <summary>
        /// Returns the country overview list and ignores retrievalMode. The list order is the order
        /// written below, since List&lt;T&gt; keeps insertion order and nothing sorts it here.
        /// Adding or removing a country means adding or removing one initializer block in this
        /// list.
        /// </summary>
        public override Task<DataResult<List<CountrySummary>>> GetCountriesAsync(RetrievalMode retrievalMode)
        {
            // Task.FromResult produces a task that has already completed, so the await in a caller
            // continues at once. The DataResult and its list are created fresh on each call, so a
            // caller that sorts or filters Result in place changes only its own copy.
            return Task.FromResult(new DataResult<List<CountrySummary>>
            {
                DataResultOrigin = DataResultOrigin.Network,
                IsDataAvailable = true,
                Result = new List<CountrySummary>
                {
                    new CountrySummary
                    {
                        // Each summary sets Id and Name. IsFavorite is set to true on some entries
                        // only; the others leave it at its default. Tags is set on a single entry
                        // further down, as a list of lowercase alternative spellings; every other
                        // entry leaves Tags unset.
                        Id = 1,
                        Name = "Afghanistan"
                    },
                    new CountrySummary
                    {
                        Id = 2,
                        Name = "Albanië",
                        IsFavorite = true
                    },
                    new CountrySummary
                    {
                        Id = 3,
                        Name = "Algerije"
                    },
                    new CountrySummary
                    {
                        Id = 4,
                        Name = "Amerikaanse Maagdeneilanden"
                    },
                    new CountrySummary
                    {
                        Id = 5,
                        Name = "Amerikaans-Samoa",
                        IsFavorite = true
                    },
                    new CountrySummary
                    {
                        Id = 6,
                        Name = "Andorra"
                    },

                    new CountrySummary
                    {
                        Id = 7,
                        Name = "Angola"
                    },

                    new CountrySummary
                    {
                        Id = 8,
                        Name = "Bahama's"
                    },
                    new CountrySummary
                    {
                        Id = 9,
                        Name = "Bahrein",
                        IsFavorite = true
                    },
                    new CountrySummary
                    {
                        Id = 10,
                        Name = "Bangladesh",
                        IsFavorite = true
                    },

                    new CountrySummary
                    {
                        Id = 11,
                        Name = "Belarus (Wit-Rusland)",
                        IsFavorite = true
                    },

                    new CountrySummary
                    {
                        Id = 12,
                        Name = "Bosnië en Herzegovina",
                        IsFavorite = true
                    },

                    new CountrySummary
                    {
                        Id = 13,
                        Name = "Centraal-Afrikaanse Republiek",
                        IsFavorite = true
                    },

                    new CountrySummary
                    {
                        Id = 14,
                        Name = "Congo, Democratische Republiek",
                        IsFavorite = true
                    },

                    new CountrySummary
                    {
                        Id = 15,
                        Name = "Heilige Stoel / Vaticaanstad"
                    },
                    new CountrySummary
                    {
                        Id = 16,
                        Name = "Réunion",
                    },

                    new CountrySummary
                    {
                        Id = 17,
                        Name = "Roemenië",
                        IsFavorite = true
                    },

                    new CountrySummary
                    {
                        Id = 18,
                        Name = "Saint Vincent en de Grenadines"
                    },

                    new CountrySummary
                    {
                        Id = 19,
                        Name = "Salamonseilanden"
                    },
                    new CountrySummary
                    {
                        Id = 21,
                        Name = "Verenigd Koningrijk",
                        Tags = new List<string>{ "engeland", "groot britannie", "groot britannië"}
                    },

                    new CountrySummary
                    {
                        Id = 21,
                        Name = "Verenigde Staten van Amerika",
                        IsFavorite = true
                    },

                    new CountrySummary
                    {
                        Id = 22,
                        Name = "Zwitserland"
                    }
                }
            });
        }

        /// <summary>
        /// Ignores both id and retrievalMode and always builds the same Country. Whatever id is
        /// requested, the result carries Id = 21. A caller that checks Result.Id against the id it
        /// asked for will therefore see them match only for 21.
        /// </summary>
        public override Task<DataResult<Country>> GetCountryAsync(int id, RetrievalMode retrievalMode)
        {
            // The Country combines summary fields (Id, IsFavorite, Name) with travel-advice
            // strings, two lists of content blocks (BzContent and DouaneContent) and a list of
            // embassies. TravelAdviceModificationDate is a ready-made display string, not a
            // DateTime, so nothing here parses or formats it.
            return Task.FromResult(new DataResult<Country>
            {
                DataResultOrigin = DataResultOrigin.Network,
                IsDataAvailable = true,
                Result = new Country
                {
                    Id = 21,
                    IsFavorite = true,
                    Name = "Verenigde Staten van Amerika",
                    TravelAdviceCanonicalUrl = "https://www.nederlandwereldwijd.nl/landen/verenigde-staten-van-amerika/reizen/reisadvies",
                    ImageUrl = "https://opendata.nederlandwereldwijd.nl/binaries/content/gallery/nederlandwereldwijd/content-afbeeldingen/reisadviezen/noord-amerika/verenigde-staten-van-amerika/reisadvies_verenigde-staten-van-amerika_12-03-2020.png",
                    TravelAdviceModificationDate = "Laatst gewijzigd op: 19-03-2020 | Nog steeds geldig op: 20-03-2020",
                    TravelAdviceModifications = "De Amerikaanse overheid heeft maatregelen getroffen om het risico op verspreiding van het coronavirus (COVID-19) te verminderen. Er zijn inreisbeperkingen voor reizigers uit de Schengenlanden waar Nederland ook bij hoort. Buitenlandse reizigers die de afgelopen 14 dagen in deze landen zijn geweest kunnen de komende 30 dagen niet naar de VS reizen. Daarom verandert de kleur van het reisadvies van ‘groen’ (geen bijzondere veiligheidsrisico’s) naar ‘oranje’ (alleen noodzakelijke reizen). Neem contact op met uw reisorganisatie of met uw luchtvaartmaatschappij voor mogelijke gevolgen. Nederlanders die al in de Verenigde Staten zijn kunnen daar blijven en ook uit het land uitreizen.",
                    BzContent = new List<ContentBlock>
                    {
                        new ContentBlock
                        {
                            // Icon is a plain string key, and the same value appears again on the
                            // last block of this list, so it does not identify a block. Only this
                            // first block fills Content. The four blocks after it set only Icon
                            // and Title and leave Content unset, so code reading Content must
                            // handle that case.
                            Icon = "3915_waarschuwing",
                            Title = "Veiligheidsrisico’s",
                            Content = new List<IContentItem>
                            {
                                new ContentHeader
                                {
                                    // Content is one flat, ordered list of IContentItem. Headers
                                    // carry their level in ContentItemType (H1 here, then H3 and
                                    // H4 further down), so any sectioning comes only from the
                                    // order of items and their header levels. Paragraphs mostly
                                    // leave ContentItemType unset, and several Text values embed
                                    // HTML anchors inside the string.
                                    ContentItemType = ContentItemType.H1,
                                    Text = "U reist naar de Verenigde Staten"
                                },
                                new ContentParagraph
                                {
                                    Text = "In de Verenigde Staten zijn de veiligheidsrisico's vergelijkbaar met wat u in Nederland gewend bent. Let op uzelf en uw eigendommen. Net zoals u dat in Nederland doet."
                                },
                                new ContentHeader
                                {
                                    ContentItemType = ContentItemType.H3,
                                    Text = "Oranje: alleen noodzakelijke reizen"
                                },
                                new ContentHeader
                                {
                                    ContentItemType = ContentItemType.H3,
                                    Text = "Cornavirus (COVID-19)"
                                },
                                new ContentParagraph
                                {
                                    Text = "De Amerikaanse overheid heeft maatregelen getroffen om het risico op verspreiding van het coronavirus (COVID-19) te verkleinen. Er zijn inreisbeperkingen voor reizigers uit de Schengenlanden   naar Nederland ook bij hoort. Er geldt een inreisverbod vanaf 13 maart 2020."
                                },
                                new ContentParagraph
                                {
                                    Text = "Als u 14 dagen voor deze datum in het <a href=\"https://www.nederlandwereldwijd.nl/documenten/vragen-en-antwoorden/eu-eva-eer-schengen-landenlijst\">Schengenlanden</a> bent geweest mag u de Verenigde Staten niet inreizen."
                                },
                                new ContentParagraph
                                {
                                    Text = "Heeft u een verblijfsvergunning voor de Verenigde Staten? Dan kunt u onder voorwaarden van onder andere quarantainemaatregelen wel inreizen.  Er zijn ook andere uitzonderingen."
                                },
                                new ContentParagraph
                                {
                                    Text = "U kunt alle informatie hierover vinden in de <a href=\"https://www.whitehouse.gov/presidential-actions/proclamation-suspension-entry-immigrants-nonimmigrants-certain-additional-persons-pose-risk-transmitting-2019-novel-coronavirus/\">presidentiele verklaring</a> en op de <a href=\"https://wwwnc.cdc.gov/travel/notices/warning/coronavirus-europe\">website van het Centers for Disease Control and Prevention.</a>"
                                },
                                new ContentParagraph
                                {
                                    Text = "Nederlanders die al in de Verenigde Staten zijn kunnen daar blijven en ook uit het land uitreizen.</p> <p>Maatregelen die er zijn kunnen altijd veranderen en worden aangepast. Volg daarom goed de lokaal beschikbare informatie."
                                },
                                new ContentHeader
                                {
                                    ContentItemType = ContentItemType.H3,
                                    Text = "Terrorisme"
                                },
                                new ContentParagraph
                                {
                                    Text = "In de Verenigde Staten komt terrorisme voor."
                                },
                                new ContentParagraph
                                {
                                    Text = "Via <a href=\"http://www.dhs.gov\">de website van het National Terrorism Advisory System</a> geeft de Amerikaanse overheid officiële waarschuwingen en adviezen voor terrorismedreiging."
                                },
                                new ContentParagraph
                                {
                                    ContentItemType = ContentItemType.H3,
                                    Text = "Criminaliteit"
                                },
                                new ContentParagraph
                                {
                                    Text = "Veel mensen bezitten een vuurwapen. Het is in veel staten toegestaan om in het openbaar een wapen te dragen. Geweld door vuurwapens komt in het hele land voor. Er zijn incidentele gevallen van massale schietincidenten. Deze gevallen zijn niet gericht op toeristen."
                                },
                                new ContentParagraph
                                {
                                    Text = "Sommige delen van grote steden zijn onveilig. Vraag bij uw hotel om informatie. Blijf in steden op hoofdwegen en parkeer op goed verlichte parkeerplaatsen. Informeer voordat u een hotel gaat boeken of het hotel in een veilige buurt ligt."
                                },
                                new ContentParagraph
                                {
                                    Text = "Bezoekt u het zuiden van de staat Florida? Let dan op uw persoonlijke eigendommen. Vooral bij het bezoeken van grote winkelcentra (shopping malls), stranden en pretparken. Laat uw waardevolle spullen niet achter in uw (huur)auto."
                                },
                                new ContentParagraph
                                {
                                    Text = "De handel in drugs is een groot probleem in de staten Arizona, Californië, New Mexico en Texas, die grenzen aan Mexico. Drugsbendes kunnen daarbij geweld gebruiken. Wees u hier van bewust als u in deze gebieden  reist. Volg de aanwijzingen op van de lokale autoriteiten."
                                },
                                new ContentHeader
                                {
                                    ContentItemType = ContentItemType.H3,
                                    Text = "Natuurgeweld"
                                },
                                new ContentHeader
                                {
                                    ContentItemType = ContentItemType.H4,
                                    Text = "Aardbevingen"
                                },
                                new ContentParagraph
                                {
                                    Text = "In de Verenigde Staten kunnen aardbevingen voorkomen. Op 5 en 6 juli 2019 waren er in de stad Ridgecrest  (op 250 kilometer ten noordoosten van de stad Los Angeles) aardbevingen van 6.6 en 7.1 op de Schaal van Richter. Hierbij is flinke schade aan huizen, gebouwen, wegen en bruggen ontstaan."
                                },
                                new ContentParagraph
                                {
                                    Text = "Volg de berichten in de media en informeer u over de situatie. Bijvoorbeeld door het raadplegen van de website van het <a href=\"https://earthquake.usgs.gov/\">USGS Earthquake Hazards Program</a>. Volg de instructie van de autoriteiten op."
                                },
                                new ContentHeader
                                {
                                    ContentItemType = ContentItemType.H4,
                                    Text = "Bosbranden"
                                },
                                new ContentParagraph
                                {
                                    Text = "In de droge gebieden in de Verenigde Staten is een risico op bosbranden. Vooral aan de westkust (vooral in de staat Californië). Bosbranden kunnen onverwacht tot gevaarlijke situaties leiden. De rook kan (ook op plekken ver van de brandhaard) leiden tot erg slechte luchtkwaliteit. Ga voor meer informatie naar de Engelstalige website van <a href=\"http://www.fire.ca.gov/general/firemaps\">de Engelstalige website van CAL FIRE</a>."
                                },
                                new ContentHeader
                                {
                                    ContentItemType = ContentItemType.H4,
                                    Text = "Lawines"
                                },
                                new ContentParagraph
                                {
                                    Text = "In de wintersportgebieden in de Verenigde Staten komen lawines voor. U moet zich houden aan de aanwijzingen van de lokale autoriteiten."
                                },
                                new ContentHeader
                                {
                                    ContentItemType = ContentItemType.H4,
                                    Text = "Orkanen, cyclonen en tornado’s"
                                },
                                new ContentParagraph
                                {
                                    Text = "Ook kunnen van ongeveer juni tot en met ongeveer november orkanen en cyclonen voorkomen. Die kunnen vooral aan de zuidkust en oostkust en op Hawaï veel schade aanrichten. Wilt u tijdens deze periode reizen? Volg dan de berichten in de media en informeer u over de situatie."
                                },
                                new ContentParagraph
                                {
                                    Text = "Tornado’s komen vooral van maart tot juni voor in het midden van de Verenigde Staten."
                                },
                                new ContentHeader
                                {
                                    ContentItemType = ContentItemType.H3,
                                    Text = "Meer weten over de weersomstandigheden in het gebied?"
                                },
                                new ContentParagraph
                                {
                                    Text = "Ga naar:"
                                },
                                new ContentList
                                {
                                    ContentItemType = ContentItemType.UL,
                                    Items = new List<ContentListItem>
                                    {
                                        new ContentListItem
                                        {
                                            // This ContentList sets ContentItemType.UL explicitly,
                                            // and each ContentListItem holds a single anchor
                                            // element as its Text. The list sits between two
                                            // paragraphs in the same flat Content sequence, so its
                                            // position in the sequence decides where it appears
                                            // among them.
                                            Text = "<a href=\"http://www.wrh.noaa.gov/firewx/cafw/\">California Fire Weather</a>"
                                        },
                                        new ContentListItem
                                        {
                                            Text = "<a href=\"http://www.fire.ca.gov\">California Department of Forestry and Fire Protection</a>"
                                        },
                                        new ContentListItem
                                        {
                                            Text = "<a href=\"http://www.fema.gov\">Federal Emergency Management Agency</a>"
                                        },
                                        new ContentListItem
                                        {
                                            Text = "<a href=\"http://www.nhc.noaa.gov\">National Hurricane Center</a>"
                                        },
                                        new ContentListItem
                                        {
                                            Text = "<a href=\"http://www.tropicalstormrisk.com\">Tropical Storm Risk</a>"
                                        }
                                    }
                                },
                                new ContentParagraph
                                {
                                    Text = "Raadpleeg voor extreme weersituaties ook de Engelstalige website van <a href=\"http://www.weather.gov\">het National Weather Service.</a>"
                                },
                                new ContentHeader
                                {
                                    ContentItemType = ContentItemType.H3,
                                    Text = "Wat te doen in een noodsituatie"
                                },
                                new ContentParagraph
                                {
                                    Text = "Bent u in het land en is er een noodsituatie? Laat uw familie & vrienden dan weten hoe het met u gaat. Volg altijd de aanwijzingen op van de lokale autoriteiten. Als u een georganiseerde reis maakt, houd dan contact met uw reisorganisatie."
                                },
                                new ContentParagraph
                                {
                                    Text = "Heeft u hulp nodig? Neem dan contact op met uw reisverzekeraar of met de ambassade via +31 247 247 247, WhatsApp naar nummer +31 682 387 796 of leg contact op Twitter @247BZ."
                                }
                            }
                        },
                        new ContentBlock
                        {
                            Icon = "5003_auto",
                            Title = "Verkeersveiligheid"
                        },
                        new ContentBlock
                        {
                            Icon = "4085_geneesmiddelen",
                            Title = "Gezondheid"
                        },
                        new ContentBlock
                        {
                            Icon = "6024_onderneming",
                            Title = "Tips van de ambassade"
                        },
                        new ContentBlock
                        {
                            Icon = "3915_waarschuwing",
                            Title = "In geval van nood"
                        }
                    },
                    DouaneContent = new List<ContentBlock>
                    {
                        new ContentBlock
                        {
                            // DouaneContent is a separate list from BzContent, with its own
                            // blocks. Each block here sets only Icon and Title, leaving Content
                            // unset, in the same way as the later BzContent blocks.
                            Icon = "8012_reisbagage",
                            Title = "U reist buiten de EU"
                        },
                        new ContentBlock
                        {
                            Icon = "9000_budget",
                            Title = "Contant geld"
                        },
                        new ContentBlock
                        {
                            Icon = "6044_cafe",
                            Title = "Alcohol"
                        },
                        new ContentBlock
                        {
                            Icon = "0000_tabak",
                            Title = "Tabak"
                        }
                    },
                    Embassies = new List<Embassy>
                    {
                        new Embassy
                        {
                            // Only this first embassy is fully populated. It has address lines, a
                            // responsible person, telephone entries, a fax number, two
                            // opening-time content lists and a time-difference display string. The
                            // entries after it set only Id, Order, Title, MapTitle, MapDescription
                            // and coordinates, so consumers must cope with the rest being unset.
                            // Order runs from 1 to 6 in list order. Latitude and Longitude are
                            // signed decimal degrees, with negative longitudes meaning west.
                            Id = 2,
                            Order = 1,
                            Title = "Nederlandse ambassade in Washington D.C.",
                            CanonicalUrl = "https://www.nederlandwereldwijd.nl/landen/verenigde-staten-van-amerika/over-ons/ambassade-washington",
                            MapTitle = "Washington D.C.",
                            MapDescription = "ambassade",
                            Latitude = 38.946360,
                            Longitude = -77.056139,
                            Address = new List<string>
                            {
                                "4200 Linnean Avenue NW",
                                "Washington, DC 20008"
                            },
                            AgencyHead = "Jan Voorbeeld",
                            TelephoneNumbers = new List<string>
                            {
                                "tel:+12022445300",
                                "24 uur per dag, 7 dagen per week bereikbaar"
                            },
                            FaxNumber = "+12023623430",
                            OpeningTimes = new List<IContentItem>
                            {
                                new ContentParagraph
                                {
                                    // OpeningTimes reuses the same IContentItem model as the
                                    // travel advice, so it can mix paragraphs, headers and lists.
                                    // Here it holds three paragraphs, two of which embed anchors.
                                    // The TelephoneNumbers list above mixes a "tel:" URI string
                                    // with a free-text availability line, so its entries are not
                                    // all dialable numbers.
                                    Text = "Gesloten tot 6 april vanwege het cornavirus."
                                },
                                new ContentParagraph
                                {
                                    Text = "Bekijk de <a href=\"https://www.nederlandwereldwijd.nl/landen/verenigde-staten-van-amerika/over-ons/sluitingsdagen\">dagen waarop de ambassade gesloten is</a>."
                                },
                                new ContentParagraph
                                {
                                    Text = "Bent u op reis of verblijft u langere tijd in het buitenland? <a href=\"https://informatieservice.nederlandwereldwijd.nl\">Meld u aan bij de Nederlandse ambassade</a>."
                                }
                            },
                            ConsularOpeningTimes = new List<IContentItem>
                            {
                                new ContentParagraph
                                {
                                    // ConsularOpeningTimes is a richer sequence than OpeningTimes.
                                    // It interleaves H3 headers with paragraphs and ends with a
                                    // ContentList. Its first paragraph has the same text as the
                                    // first OpeningTimes paragraph, but it is a separate object
                                    // instance.
                                    Text = "Gesloten tot 6 april vanwege het cornavirus."
                                },
                                new ContentParagraph
                                {
                                    Text = "Voor alle consulaire diensten is een afspraak vereist."
                                },
                                new ContentHeader
                                {
                                    ContentItemType = ContentItemType.H3,
                                    Text = "Paspoorten, ID-kaarten, DigiD, verklaringen van Nederlanderschap, consulaire verklaringen, opties, kopieën conform origineel, legalisaties handtekening en mvv-aanvagen."
                                },
                                new ContentParagraph
                                {
                                    Text = "Maak <a href=\"https://www.vfsvisaonline.com/Netherlands-Global-Online-Appointment_Zone3/AppScheduling/AppWelcome.aspx?P=tfjsingkEribSs4rV7oF/scDuUI34gycBwnZnV1CgRE=\">een afspraak</a> via ons online afsprakensysteem."
                                },
                                new ContentParagraph
                                {
                                    Text = "Check <a href=\"https://www.vfsvisaonline.com/Netherlands-Global-Online-Tracking_Zone1/TrackLanding.aspx\">de status</a> van uw aanvraag."
                                },
                                new ContentHeader
                                {
                                    ContentItemType = ContentItemType.H3,
                                    Text = "Schengen en Caribische visumaanvragen (via VFS Global)"
                                },
                                new ContentParagraph
                                {
                                    Text = "Bekijk de benodigde documenten en <a href=\"https://visa.vfsglobal.com/usa/en/nld\">maak een afspraak via de website van VFS Global</a>."
                                },
                                new ContentHeader
                                {
                                    ContentItemType = ContentItemType.H3,
                                    Text = "Basisexamens inburgering en naturalisatie verzoeken"
                                },
                                new ContentParagraph
                                {
                                    Text = "Stuur een <a href=\"mailto:was-ca@minbuza.nl\">e-mail</a> om een afspraak te maken."
                                },
                                new ContentHeader
                                {
                                    ContentItemType = ContentItemType.H3,
                                    Text = "Ophalen documenten (zonder afspraak)"
                                },
                                new ContentParagraph
                                {
                                    Text = "Gesloten tot 6 april vanwege het coronavirus."
                                },
                                new ContentParagraph
                                {
                                    Text = "Bekijk de <a href=\"https://www.nederlandwereldwijd.nl/landen/verenigde-staten-van-amerika/over-ons/sluitingsdagen\">dagen waarop de ambassade gesloten is</a>."
                                },
                                new ContentHeader
                                {
                                    ContentItemType = ContentItemType.H3,
                                    Text = "Consulaire vragen?"
                                },
                                new ContentParagraph
                                {
                                    Text = "Stel uw vraag:"
                                },
                                new ContentList
                                {
                                    Items = new List<ContentListItem>
                                    {
                                        new ContentListItem
                                        {
                                            // This ContentList does not set ContentItemType,
                                            // unlike the weather list in the travel advice, which
                                            // sets UL. Any renderer that relies on ContentItemType
                                            // to choose between list styles gets the property's
                                            // default here. Items are plain text strings, and some
                                            // of them contain anchors.
                                            Text = "via telefoonnummer +12022445300. Let op: belt u vanuit Nederland? Bel dan met +31 247 247 247."
                                        },
                                        new ContentListItem
                                        {
                                            Text = "via WhatsApp. <a href=\"https://wa.me/31682387796\">Stuur direct een WhatsApp-bericht</a>. Of voeg ons mobiele nummer +316 8238 7796 toe aan de contactlijst van uw smartphone en stuur ons dan uw bericht."
                                        },
                                        new ContentListItem
                                        {
                                            Text = "per e-mail via <a href=\"https://www.nederlandwereldwijd.nl/contact/contactformulier\">het contactformulier</a>."
                                        }
                                    }
                                }
                            },
                            TimeDifferenceWithNl = "6 uur eerder"
                        },
                        new Embassy
                        {
                            Id = 2,
                            Order = 2,
                            Title = "Netherlands Business Support Office-Texas",
                            MapTitle = "Netherlands Business Support Office",
                            MapDescription = "Houston",
                            Latitude = 29.75999,
                            Longitude = -95.38399
                        },
                        new Embassy
                        {
                            Id = 3,
                            Order = 3,
                            Title = "Honorair Consulaat in New Orleans",
                            MapTitle = "Honorair Consulaat",
                            MapDescription = "New Orleans",
                            Latitude = 29.949627,
                            Longitude = -90.069757
                        },
                        new Embassy
                        {
                            Id = 4,
                            Order = 4,
                            Title = "Honorair Consulaat in Dallas",
                            MapTitle = "Honorair Consulaat",
                            MapDescription = "Dallas",
                            Latitude = 33.068844,
                            Longitude = -96.756691
                        },
                        new Embassy
                        {
                            Id = 5,
                            Order = 5,
                            Title = "Honorair Consulaat in Anchorage",
                            MapTitle = "Honorair Consulaat",
                            MapDescription = "Anchorage",
                            Latitude = 61.144003,
                            Longitude = -149.151835
                        },
                        new Embassy
                        {
                            Id = 6,
                            Order = 6,
                            Title = "Honorair Consulaat in Honolulu",
                            MapTitle = "Honorair Consulaat",
                            MapDescription = "Honolulu",
                            Latitude = 21.30755,
                            Longitude = -157.85641
                        }
                    }
                }
            });
        }

        /// <summary>
        /// Returns the emergency-help topics and ignores retrievalMode. The result is a list of
        /// eight ContentBlocks with Ids 1 to 8 in ascending order.
        /// </summary>
        public override Task<DataResult<List<ContentBlock>>> GetEmergencyInfoAsync(RetrievalMode retrievalMode)
        {
            // As in the other queries, the list is rebuilt on every call and returned through an
            // already completed task, with the Network origin and IsDataAvailable set to true.
            return Task.FromResult(new DataResult<List<ContentBlock>>
            {
                DataResultOrigin = DataResultOrigin.Network,
                IsDataAvailable = true,
                Result = new List<ContentBlock>
                {
                    new ContentBlock
                    {
                        // Only block 1 sets CanonicalUrl and Content. Blocks 2 to 8 set Id, Icon
                        // and Title only. Icon values are not unique across blocks: block 3 reuses
                        // block 1's key.
                        Id = 1,
                        Icon = "7008_geweld",
                        Title = "Bestolen in het buitenland",
                        CanonicalUrl = "https://www.nederlandwereldwijd.nl/hulp-bij-nood/bestolen-in-het-buitenland",
                        Content = new List<IContentItem>
                        {
                            new ContentParagraph
                            {
                                // The Content starts with an untyped paragraph and continues with
                                // H3 and H4 headers, each followed by paragraphs. As in the travel
                                // advice, the hierarchy is implied only by the header levels in
                                // this flat list.
                                Text = "Bent u bestolen? Doe dan aangifte bij de lokale politie. De Nederlandse ambassade of het consulaat kan u helpen aan een nooddocument. En advies geven over hoe familie en vrienden geld kunnen overmaken."
                            },
                            new ContentHeader
                            {
                                ContentItemType = ContentItemType.H3,
                                Text = "Wat moet u doen bij diefstal?"
                            },
                            new ContentHeader
                            {
                                ContentItemType = ContentItemType.H4,
                                Text = "Blokkeer uw betaalpassen"
                            },
                            new ContentParagraph
                            {
                                Text = "Laat uw betaalpas(sen) en creditcards zo snel mogelijk blokkeren. Bel de alarmlijn van uw bank en creditcardmaatschappij om uw pas te laten blokkeren."
                            },
                            new ContentHeader
                            {
                                ContentItemType = ContentItemType.H4,
                                Text = "Doe aangifte van diefstal"
                            },
                            new ContentParagraph
                            {
                                Text = "Bij verlies of diefstal moet u direct aangifte doen bij de lokale politie. Vraag om een schriftelijk bewijs van aangifte. Dit bewijs heeft u nodig voor uw verzekering."
                            },
                            new ContentHeader
                            {
                                ContentItemType = ContentItemType.H3,
                                Text = "Bemiddeling bij geldnood"
                            },
                            new ContentParagraph
                            {
                                Text = "Ambassades en consulaten kunnen bemiddelen als u in geldnood zit in het buitenland. Bijvoorbeeld na een beroving. Of als u door een noodsituatie terug moet naar Nederland."
                            },
                            new ContentParagraph
                            {
                                Text = "De ambassade of het consulaat geeft advies hoe u geld uit Nederland kunt laten overmaken naar het land waar u verblijft."
                            },
                            new ContentHeader
                            {
                                ContentItemType = ContentItemType.H3,
                                Text = "Hulp ambassade en consulaat is beperkt"
                            },
                            new ContentParagraph
                            {
                                Text = "De hulp van de ambassade en het consulaat bij geldproblemen is beperkt. Zo zullen zij:"
                            },
                            new ContentList
                            {
                                Items = new List<ContentListItem>
                                {
                                    new ContentListItem
                                    {
                                        // This ContentList leaves ContentItemType unset and holds
                                        // three plain-text items. It directly follows the
                                        // paragraph whose text ends with a colon, so its meaning
                                        // depends on staying in that position in the list.
                                        Text = "geen geld geven of lenen om bijvoorbeeld advocaten, hotels, medische kosten of boetes te betalen"
                                    },
                                    new ContentListItem
                                    {
                                        Text = "geen tickets betalen voor uw terugkeer naar Nederland<"
                                    },
                                    new ContentListItem
                                    {
                                        Text = "een onderzoek instellen naar een misdrijf"
                                    }
                                }
                            },
                            new ContentHeader
                            {
                                ContentItemType = ContentItemType.H3,
                                Text = "Kosten consulaire hulp"
                            },
                            new ContentParagraph
                            {
                                Text = "Consulaire hulp in het buitenland is niet gratis. Er gelden vastgestelde <a href=\"https://www.nederlandwereldwijd.nl/wonen-werken/consulaire-tarieven\">prijzen voor consulaire diensten</a>. Zo kost bemiddeling bij financiële problemen in het buitenland € 50."
                            },
                            new ContentHeader
                            {
                                ContentItemType = ContentItemType.H3,
                                Text = "Paspoort gestolen in het buitenland"
                            },
                            new ContentParagraph
                            {
                                Text = "Wanneer uw paspoort of identiteitskaart is gestolen, kunt u  een nooddocument aanvragen. Dit kunt u doen bij een Nederlandse ambassade of consulaat bij u in de regio."
                            }
                        }
                    },
                    new ContentBlock
                    {
                        Id = 2,
                        Icon = "7032_gevangene",
                        Title = "Gearresteerd in het buitenland"
                    },
                    new ContentBlock
                    {
                        Id = 3,
                        Icon = "7008_geweld",
                        Title = "Gedwongen te trouwen of achtergelaten in het buitenland"
                    },
                    new ContentBlock
                    {
                        Id = 4,
                        Icon = "4050_jeugdzorg_met_overnachting",
                        Title = "Internationale kinderontvoering"
                    },
                    new ContentBlock
                    {
                        Id = 5,
                        Icon = "4053_overleiden_en_erven",
                        Title = "Overlijden in het buitenland"
                    },
                    new ContentBlock
                    {
                        Id = 6,
                        Icon = "8036_paspoort",
                        Title = "Paspoort of ID-kaart kwijt of gestolen in het buiteland"
                    },
                    new ContentBlock
                    {
                        Id = 7,
                        Icon = "6004_human_resource",
                        Title = "Vermissing in het buitenland"
                    },
                    new ContentBlock
                    {
                        Id = 8,
                        Icon = "4016_ziekenhuis",
                        Title = "Ziekenhuisopname in het buitenland"
                    }
                }
            });
        }

        /// <summary>
        /// Returns the news items and ignores retrievalMode. The result holds two ContentBlocks,
        /// and both of them set Content.
        /// </summary>
        public override Task<DataResult<List<ContentBlock>>> GetNewsItemsAsync(RetrievalMode retrievalMode)
        {
            // The result shape matches GetEmergencyInfoAsync (a DataResult wrapping a
            // List<ContentBlock>), so both queries can be shown with the same content-block
            // rendering.
            return Task.FromResult(new DataResult<List<ContentBlock>>
            {
                DataResultOrigin = DataResultOrigin.Network,
                IsDataAvailable = true,
                Result = new List<ContentBlock>
                {
                    new ContentBlock
                    {
                        // The Icon key here uses an "icon_" prefix, which the other Icon values in
                        // this service do not have. Any lookup by key must match the string
                        // exactly as written.
                        Id = 1,
                        Icon = "icon_3914_melding",
                        Title = "Coronavirus: veelgestelde vragen reisadvies per land",
                        Content = new List<IContentItem>
                        {
                            new ContentParagraph
                            {
                                // Both paragraphs leave ContentItemType unset, and the second one
                                // embeds an anchor inside its Text.
                                Text = "Veel landen nemen momenteel ingrijpende maatregelen om de verdere verspreiding van het coronavirus tegen te gaan."
                            },
                            new ContentParagraph
                            {
                                Text = "De maatregelen die landen treffen tegen verspreiding van het coronavirus zijn verschillend en kunnen vragen oproepen. Op nederlandwereldwijd.nl houden wij een overzicht bij van de <a href=\"https://nederlandwereldwijd.nl/documenten/vragen-en-antwoorden/vragen-en-antwoorden-reisadviezen-coronavirus\">veelgestelde vragen over de actuele situatie per land</a>."
                            }
                        }
                    },
                    new ContentBlock
                    {
                        Id = 2,
                        Icon = "2005_contact",
                        Title = "In het buitenland? Neem contact op met de ambassade!",
                        Content = new List<IContentItem>
                        {
                            new ContentParagraph
                            {
                                // Item 2's Content holds a single plain paragraph. Nothing in the
                                // result type caps the number of news items, since Result is an
                                // ordinary List<ContentBlock> that can hold any count.
                                Text = "Twee nieuwsberichten is onwaarschijnlijk, maar er is in principe geen limiet aan het aantal berichten."
                            }
                        }
                    }
                }
            });
        }

        /// <summary>
        /// Returns the world-map description and ignores retrievalMode. Result carries three URL
        /// strings: a full-size image, a thumbnail image and a zip archive of HTML. No file is
        /// downloaded here; only the strings are returned.
        /// </summary>
        public override Task<DataResult<WorldMap>> GetWorldMapAsync(RetrievalMode retrievalMode)
        {
            // A new WorldMap is built on each call and returned in an already completed task.
            return Task.FromResult(new DataResult<WorldMap>
            {
                DataResultOrigin = DataResultOrigin.Network,
                IsDataAvailable = true,
                Result = new WorldMap
                {
                    ImageFullUrl = "https://files.example/fenvovel/files/worldmap.png",
                    ImageThumbUrl = "https://files.example/fenvovel/files/worldmap_thumbnail.png",
                    HtmlZipUrl = "https://files.example/fenvovel/files/worldmap-html.zip"
                }
            });
        }

        /// <summary>
        /// Returns conversion tables for currency, volume and weight, and ignores retrievalMode.
        /// Each table is a List&lt;ConversionItem&gt; of Abbreviation, Description and a decimal
        /// Factor.
        /// </summary>
        public override Task<DataResult<ConversionData>> GetConversionDataAsync(RetrievalMode retrievalMode)
        {
            // LastUpdatedUtc is set to DateTime.UtcNow when the call runs, so each call reports
            // the time of that call, not a fixed timestamp. Two calls made a moment apart return
            // different values.
            return Task.FromResult(new DataResult<ConversionData>
            {
                DataResultOrigin = DataResultOrigin.Network,
                IsDataAvailable = true,
                Result = new ConversionData
                {
                    LastUpdatedUtc = DateTime.UtcNow,
                    CurrencyItems = new List<ConversionItem>
                    {
                        new ConversionItem
                        {
                            // Currency abbreviations are ISO 4217 three-letter codes. Descriptions
                            // are uppercase Dutch labels written as "country - currency". Factors
                            // are decimal literals (M suffix) with six decimals, so they avoid
                            // binary floating-point rounding. ANG and AWG share the same factor
                            // value. The trailing comma after the last item is allowed in a C#
                            // collection initializer.
                            Abbreviation = "AED",
                            Description = "VER.AR.EMIR. -DIRHAM",
                            Factor = 3.975400M
                        },
                        new ConversionItem
                        {
                            Abbreviation = "ANG",
                            Description = "NED.ANTILLEN -GULDEN",
                            Factor = 1.937300M
                        },
                        new ConversionItem
                        {
                            Abbreviation = "AUD",
                            Description = "AUSTRALIE - DOLLAR",
                            Factor = 1.614200M
                        },
                        new ConversionItem
                        {
                            Abbreviation = "AWG",
                            Description = "ARUBA - FLORIN",
                            Factor = 1.937300M
                        },
                        new ConversionItem
                        {
                            Abbreviation = "BDT",
                            Description = "BANGLADESH - TAKA",
                            Factor = 92.049400M
                        },
                        new ConversionItem
                        {
                            Abbreviation = "BGN",
                            Description = "BULGARIJE - LEV",
                            Factor = 1.955800M
                        },
                        new ConversionItem
                        {
                            Abbreviation = "BHD",
                            Description = "BAHREIN - DINAR",
                            Factor = 0.408000M
                        },
                        new ConversionItem
                        {
                            Abbreviation = "BND",
                            Description = "BRUNEI - DOLLAR",
                            Factor = 1.506300M
                        },
                        new ConversionItem
                        {
                            Abbreviation = "BRL",
                            Description = "BRAZILIE - REAL",
                            Factor = 4.718400M
                        },
                    },
                    VolumeItems = new List<ConversionItem>
                    {
                        new ConversionItem
                        {
                            // Volume factors give the amount of each unit that equals one liter,
                            // the unit with Factor 1: 100 centiliters and 1000 milliliters. The
                            // imperial entries are written as decimal divisions. For example,
                            // fl.oz = 33814M / 1000M = 33.814 and us.gal = 264172M / 1000000M =
                            // 0.264172, and because both operands are decimal these results are
                            // exact.
                            Abbreviation = "l",
                            Description = "Liter",
                            Factor = 1
                        },
                        new ConversionItem
                        {
                            Abbreviation = "cl",
                            Description = "Centiliter",
                            Factor = 100
                        },
                        new ConversionItem
                        {
                            Abbreviation = "ml",
                            Description = "Milliliter",
                            Factor = 1000
                        },
                        new ConversionItem
                        {
                            Abbreviation = "fl.oz",
                            Description = "Fluid ounce",
                            Factor = 33814M / 1000M
                        },
                        new ConversionItem
                        {
                            Abbreviation = "us.gal",
                            Description = "US Gallon",
                            Factor = 264172M / 1000000M
                        },
                        new ConversionItem
                        {
                            Abbreviation = "imp.gal",
                            Description = "Imperial Gallon",
                            Factor = 219969M / 1000000M
                        }
                    },
                    WeightItems = new List<ConversionItem>
                    {
                        new ConversionItem
                        {
                            // Weight factors use the kilogram as the unit with Factor 1, so gram
                            // is 1000. For oz, 3527396 / 100000M divides an int by a decimal,
                            // which promotes the int to decimal and gives 35.27396. If both
                            // literals were int, integer division would give 35. Other entries
                            // work the same way: stone = 157473M / 1000000M = 0.157473, and kati =
                            // 8333333M / 10000000M = 0.8333333.
                            Abbreviation = "gr",
                            Description = "Gram",
                            Factor = 1000M
                        },
                        new ConversionItem
                        {
                            Abbreviation = "kg",
                            Description = "Kilo",
                            Factor = 1M
                        },
                        new ConversionItem
                        {
                            Abbreviation = "lb",
                            Description = "Pond",
                            Factor = 2.20462262185M
                        },
                        new ConversionItem
                        {
                            Abbreviation = "oz",
                            Description = "Ounce",
                            Factor = 3527396 / 100000M
                        },
                        new ConversionItem
                        {
                            Abbreviation = "stone",
                            Description = "Stone",
                            Factor = 157473M / 1000000M
                        },
                        new ConversionItem
                        {
                            Abbreviation = "kinn",
                            Description = "Kinn (Japans)",
                            Factor = 1666667M / 1000000M
                        },
                        new ConversionItem
                        {
                            Abbreviation = "jin",
                            Description = "Jinn (Chinees)",
                            Factor = 2M
                        },
                        new ConversionItem
                        {
                            Abbreviation = "kati",
                            Description = "Kati (Thais)",
                            Factor = 8333333M / 10000000M
                        },
                        new ConversionItem
                        {
                            Abbreviation = "catty",
                            Description = "Catty (HongKong)",
                            Factor = 1653467M / 1000000M
                        }
                    }
                }
            });
        }

        /// <summary>
        /// Returns the content for the "more" section and ignores retrievalMode. Result is a More
        /// object with five ContentBlock properties, each holding a Title and a two-item Content
        /// list.
        /// </summary>
        public override Task<DataResult<More>> GetMoreAsync(RetrievalMode retrievalMode)
        {
            // Every block below has the same pair of items: an H3 ContentHeader followed by a
            // ContentParagraph, both with placeholder text. Only the Titles differ between blocks,
            // and ContactBzContent and ContactDouaneContent share the same Title text as well.
            return Task.FromResult(new DataResult<More>
            {
                DataResultOrigin = DataResultOrigin.Network,
                IsDataAvailable = true,
                Result = new More
                {
                    AboutBzContent = new ContentBlock
                    {
                        Title = "Over Buitenlandse Zaken",
                        Content = new List<IContentItem>
                        {
                            new ContentHeader
                            {
                                // AboutBzContent sets only Title and Content. Icon, Id and
                                // CanonicalUrl are left unset, unlike some of the blocks returned
                                // by the other queries.
                                ContentItemType = ContentItemType.H3,
                                Text = "Placeholder Header"
                            },
                            new ContentParagraph
                            {
                                Text = "Placeholder Content"
                            }
                        }
                    },
                    AboutDouaneContent = new ContentBlock
                    {
                        Title = "Over de Douane",
                        Content = new List<IContentItem>
                        {
                            new ContentHeader
                            {
                                // AboutDouaneContent has the same header-then-paragraph structure
                                // as AboutBzContent, built from separate object instances.
                                ContentItemType = ContentItemType.H3,
                                Text = "Placeholder Header"
                            },
                            new ContentParagraph
                            {
                                Text = "Placeholder Content"
                            }
                        }
                    },
                    ContactBzContent = new ContentBlock
                    {
                        Title = "Contact via social media",
                        Content = new List<IContentItem>
                        {
                            new ContentHeader
                            {
                                // ContactBzContent's Title is identical to ContactDouaneContent's.
                                // A consumer that tells the two apart must use the property it
                                // read them from, not the Title.
                                ContentItemType = ContentItemType.H3,
                                Text = "Placeholder Header"
                            },
                            new ContentParagraph
                            {
                                Text = "Placeholder Content"
                            }
                        }
                    },
                    ContactDouaneContent = new ContentBlock
                    {
                        Title = "Contact via social media",
                        Content = new List<IContentItem>
                        {
                            new ContentHeader
                            {
                                // ContactDouaneContent repeats the placeholder H3 header and
                                // paragraph pair, again as new instances.
                                ContentItemType = ContentItemType.H3,
                                Text = "Placeholder Header"
                            },
                            new ContentParagraph
                            {
                                Text = "Placeholder Content"
                            }
                        }
                    },
                    DouaneBorderControlContent = new ContentBlock
                    {
                        Title = "Douane controles",
                        Content = new List<IContentItem>
                        {
                            new ContentHeader
                            {
                                // DouaneBorderControlContent is the last of the five blocks and
                                // follows the same placeholder structure. Adding a section here
                                // means setting another More property, in the same way.
                                ContentItemType = ContentItemType.H3,
                                Text = "Placeholder Header"
                            },
                            new ContentParagraph
                            {
                                Text = "Placeholder Content"
                            }
                        }
                    }
                }
            });
        }
        #endregion
    }
}
