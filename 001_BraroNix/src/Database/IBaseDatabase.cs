namespace BraroNix.Database
{
    /// <summary>
    /// An encrypted, versioned SQLite database (see <see cref="BaseDatabase"/>).
    /// </summary>
    public interface IBaseDatabase : IDisposable
    {
        /// <summary>
        /// Opens the database at the path with the key, creating or migrating it; an invalid
        /// database is wiped.
        /// </summary>
        void Initialize(string databasePath, string encryptionKey);

        /// <summary>
        /// As above; without wipeInvalidDatabase an invalid database throws SqlCipherDecryptionException.
        /// </summary>
        void Initialize(string databasePath, string encryptionKey, bool wipeInvalidDatabase);
    }

    /// <summary>
    /// Outcome of <see cref="Database.ValidateDatabase"/>.
    /// </summary>
    public enum ValidateResult
    {
        FileNotFound,
        ValidDatabase,
        MigratedDatabase,
        InvalidDatabase,
        UnknownError
    }
}
