/*
 * Agency kinds with explicit values 0 to 7; UnknownAgencyType is zero.
 */
namespace FENVOVEL.Models.Enums
{
    public enum AgencyType
    {
        UnknownAgencyType = 0,
        Ambassador = 1,
        Consul = 2,
        ConsulGeneral = 3,
        HonoraryConsul = 4,
        ConsularDepartment = 5,
        Consulair = 6,
        TemporaryCharge = 7
    }
}
