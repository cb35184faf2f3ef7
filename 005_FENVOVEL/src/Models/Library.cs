/*
 * A library entry with a title, a description and URLs. LicenseAvailable is true only when the
 * license URL is non-empty.
 */
namespace FENVOVEL.Models;

public class Library
{
    public string Title { get; set; }
    public string Description { get; set; }
    public string ProjectUrl { get; set; }
    public string LicenseUrl { get; set; }

    public bool LicenseAvailable => !string.IsNullOrEmpty(LicenseUrl);
}
