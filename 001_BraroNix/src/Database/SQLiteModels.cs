using SQLite;

namespace BraroNix.Database
{
    /// <summary>
    /// Stores the latest version for the database to check if migration is necessary
    /// </summary>
    public class DbVersion
    {
        /// <summary>
        /// The Id field is the primary key, we only ever use 1 and this is what determines 
        /// the single row is updated within this table
        /// </summary>
        [PrimaryKey]
        public int Id { get; set; }

        /// <summary>
        /// The field that stores the database version number
        /// </summary>
        public int Version { get; set; }
    }

    /// <summary>
    /// This table stores the name of tables in the database, used by ValidateDatabase method, to test the decryption key
    /// </summary>
    internal class TableInfo
    {
        /// <summary>
        /// Name of the table
        /// </summary>
        public string? Name { get; set; }
    }
}
