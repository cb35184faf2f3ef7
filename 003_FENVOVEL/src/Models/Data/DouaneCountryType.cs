/*
 * Three country categories: NonEu, Eu and EuException, stored as 0, 1 and 2.
 */
namespace FENVOVEL.Models.Data
{
    public enum DouaneCountryType
    {
        NonEu = 0,
        Eu = 1,
        EuException = 2
    }
}
