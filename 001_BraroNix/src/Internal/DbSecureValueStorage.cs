/*
 * SQLite table row that maps a unique string Id to a stored Value.
 */
using SQLite;

namespace BraroNix.Internal;

class DbSecureValueStorage
{
    [PrimaryKey]
    public string? Id { get; set; }
    public string? Value { get; set; }
}
