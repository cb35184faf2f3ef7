/*
 * Fills the embassy detail page from the current Embassy: an optional map, HTML for the agency and
 * consular sections, and lists of tappable hyperlinks for each section. The agency path appends
 * the head's title, the address and the opening times to _agencyContentHtml and adds route, phone,
 * email and fax links to ContentAgency. The consular path does the same for _consulairContentHtml
 * and ContentConsulair, but without a route link. Every method appends to the shared builders and
 * lists, so calling them twice duplicates the content.
 */
using System.Collections.Generic;
using System.Linq;
using System.Text;
using System.Text.RegularExpressions;
using BraroNix.Forms.Command;
using FENVOVEL.Models;
using FENVOVEL.Models.Data;
using FENVOVEL.Models.DataTemplate;
using FENVOVEL.Models.Enums;

namespace FENVOVEL.ViewModels
{
    public partial class EmbassyDetailViewModel
    {
        private void AddEmbassyMap()
        {
            // Without a position no map data is set, and EmbassyMapData keeps its previous value.
            // The map shows only this one embassy and has pin navigation turned off.
            if (Embassy.Position != null)
            {
                EmbassyMapData = new EmbassyMapData
                {
                    Embassies = new List<Embassy>
                    {
                        Embassy
                    },
                    IsPinNavigationDisabled = true
                };
            }
        }

        private void AddAmbassador()
        {
            // The head heading is written only when a name exists and the agency type is known.
            // The address, opening times and links follow regardless, and each of those checks its
            // own input.
            if (!string.IsNullOrEmpty(Embassy.AgencyHead) && Embassy.AgencyType != AgencyType.UnknownAgencyType)
            {
                var title = GetAgencyHeadTitle(Embassy.AgencyType);

                _agencyContentHtml.Append($"<h2>{title}</h2> <p>{Embassy.AgencyHead}</p>");
            }

            AddAddress(Embassy.Address);
            AddOpeningTimes(_agencyContentHtml, Embassy.RawOpeningTimes);
            // Only the agency passes coordinates, so only ContentAgency can get a route link.
            AddHyperlink(ContentAgency, Embassy.TelephoneNumbers, Embassy.EmailAddress, Embassy.FaxNumber, Embassy.Latitude, Embassy.Longitude);
        }

        private void AddConsulair()
        {
            // The consular heading appears when any consular opening times, phone numbers, email
            // or fax exist.
            if (Embassy.ConsularOpeningTimes?.Any() == true || Embassy.ConsularTelephoneNumbers?.Any() == true || string.IsNullOrEmpty(Embassy.ConsularEmailAddress) == false || string.IsNullOrEmpty(Embassy.ConsularFaxNumber) == false)
            {
                _consulairContentHtml.Append($"<h1>{Translate("EmbassyDetailViewModel_Consul")}</h1> </hr>");
            }

            AddOpeningTimes(_consulairContentHtml, Embassy.RawConsularOpeningTimes);
            AddHyperlink(ContentConsulair, Embassy.ConsularTelephoneNumbers, Embassy.ConsularEmailAddress, Embassy.ConsularFaxNumber);
        }

        private void AddAddress(IList<string> addresses)
        {
            var addressString = new StringBuilder();
            if (addresses != null && addresses.Any())
            {
                foreach (var address in addresses)
                {
                    // Parts are joined with single spaces, so ["Main St 1", "1000 City"] gives
                    // "Main St 1 1000 City".
                    addressString.Append(addressString.Length == 0 ? address : " " + address);
                }
                _agencyContentHtml.Append($"<h2>{Translate("EmbassyDetailViewModel_Adres")}</h2> <p>{addressString}<p>");
            }
        }

        private void AddOpeningTimes(StringBuilder stringBuilder, string openingTimes)
        {
            if (!string.IsNullOrEmpty(openingTimes))
            {
                stringBuilder.Append("<h2>" + Translate("EmbassyDetailViewModel_OpeningHours") + "</h2>");
                // The opening times string is appended without encoding, so any markup in it is
                // kept.
                stringBuilder.Append(openingTimes);
            }
        }

        private void AddHyperlink(IList<object> content, IList<string> telephoneNumbers, string email, string faxnumber, double? mapLatitude = null, double? mapLongitude = null)
        {
            var hyperlinks = new List<Hyperlink>();

            // Links are collected in a fixed order: route, then phones, then email, then fax.
            AddExternalMapHyperlink(hyperlinks, mapLatitude, mapLongitude);
            AddTelephoneHyperlink(hyperlinks, telephoneNumbers);
            AddEmailHyperlink(hyperlinks, email);
            AddFaxHyperlink(hyperlinks, faxnumber);

            foreach (var hyperlink in hyperlinks)
            {
                // Each command captures its own hyperlink, because the foreach variable is fresh
                // on every iteration, and passes it to the hyperlink service when tapped.
                hyperlink.HyperlinkCommand = new AsyncCommand(async () => { await _hyperlinkService.HandleHyperlinkAsync(hyperlink); });
                content.Add(hyperlink);
            }
        }

        private void AddExternalMapHyperlink(IList<Hyperlink> hyperlinks, double? latitude, double? longitude)
        {
            if (latitude != null && longitude != null)
            {
                hyperlinks.Add(new Hyperlink
                {
                    Title = Translate("EmbassyDetailViewModel_Route"),
                    SubTitle = Title,
                    HyperlinkType = Models.Enums.HyperlinkType.ExternalMap,
                    Latitude = latitude.Value,
                    Longitude = longitude.Value

                });
            }
        }

        private void AddTelephoneHyperlink(List<Hyperlink> hyperlinks, IList<string> telephoneNumbers)
        {
            if (telephoneNumbers != null && telephoneNumbers.Any())
            {
                var telephoneHyperlinks = new List<Hyperlink>();
                var currentTelephoneHyperlink = new Hyperlink();
                // Numbers are grouped into links. A number that contains letters, coming after a
                // started link, becomes that link's subtitle and closes it. A plain number closes
                // the current link and starts a new one. For ["tel:123", "Office hours", "456"]
                // this gives 123 (Url tel:123) with the subtitle "Office hours", and then 456.
                // Only a number that starts an empty link has "tel:" stripped from its title.
                foreach (var number in telephoneNumbers)
                {
                    if (string.IsNullOrEmpty(currentTelephoneHyperlink.Title))
                    {
                        currentTelephoneHyperlink.Title = number.Replace("tel:", "");
                        currentTelephoneHyperlink.Url = number;
                    }
                    else
                    {
                        bool containsAnyLetters = Regex.Matches(number, "[a-zA-Z]").Count > 0;
                        if (containsAnyLetters)
                        {
                            currentTelephoneHyperlink.SubTitle = number;
                            telephoneHyperlinks.Add(currentTelephoneHyperlink);
                            currentTelephoneHyperlink = new Hyperlink();
                        }
                        else
                        {
                            telephoneHyperlinks.Add(currentTelephoneHyperlink);
                            currentTelephoneHyperlink = new Hyperlink
                            {
                                Title = number,
                                Url = number
                            };
                        }
                    }
                }

                // Adds the last pending link unless it was already added. After a subtitle closes
                // a link, the pending link is new and empty, so nothing is added.
                if (!string.IsNullOrEmpty(currentTelephoneHyperlink.Title) && !telephoneHyperlinks.Contains(currentTelephoneHyperlink))
                {
                    telephoneHyperlinks.Add(currentTelephoneHyperlink);
                }

                foreach (var telephoneHyperlink in telephoneHyperlinks)
                {
                    // The Phone type is set once here for every grouped link instead of at each
                    // point where a link is created.
                    telephoneHyperlink.HyperlinkType = Models.Enums.HyperlinkType.Phone;
                }

                hyperlinks.AddRange(telephoneHyperlinks);
            }
        }

        private void AddEmailHyperlink(IList<Hyperlink> hyperlinks, string emailAddress)
        {
            if (!string.IsNullOrEmpty(emailAddress))
            {
                hyperlinks.Add(new Hyperlink
                {
                    Title = emailAddress,
                    HyperlinkType = Models.Enums.HyperlinkType.Email,
                    Url = emailAddress
                });
            }
        }

        private void AddFaxHyperlink(IList<Hyperlink> hyperlinks, string faxNumber)
        {
            if (!string.IsNullOrEmpty(faxNumber))
            {
                hyperlinks.Add(new Hyperlink
                {
                    Title = faxNumber,
                    HyperlinkType = Models.Enums.HyperlinkType.Fax,
                    Url = faxNumber
                });
            }
        }

        private string GetAgencyHeadTitle(AgencyType agencyType)
        {
            // Maps the agency type to a translated heading. ConsularDepartment uses the
            // consul-general text, and any other type yields an empty string.
            switch (agencyType)
            {
                case AgencyType.Ambassador:
                    return Translate("EmbassyDetailViewModel_Ambassador");
                case AgencyType.Consul:
                    return Translate("EmbassyDetailViewModel_Consul");
                case AgencyType.ConsulGeneral:
                    return Translate("EmbassyDetailViewModel_ConsulGeneral");
                case AgencyType.HonoraryConsul:
                    return Translate("EmbassyDetailViewModel_HonoraryConsul");
                case AgencyType.ConsularDepartment:
                    return Translate("EmbassyDetailViewModel_ConsulGeneral");
                case AgencyType.Consulair:
                    return Translate("EmbassyDetailViewModel_Consulair");
                case AgencyType.TemporaryCharge:
                    return Translate("EmbassyDetailViewModel_TemporaryCharge");
                default:
                    return string.Empty;
            }
        }
    }
}
