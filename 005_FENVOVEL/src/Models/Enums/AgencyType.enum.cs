/*
 * Agency kinds; UnknownAgencyType is 0, so an unset value reads as it.
 */
namespace FENVOVEL.Models.Enums;

public enum AgencyType
{
    UnknownAgencyType,
    Ambassador,
    Consul,
    ConsulGeneral,
    HonoraryConsul,
    ConsularDepartment,
    Consulair,
    TemporaryCharge
}
