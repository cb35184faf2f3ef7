using BraroNix.Configuration;
using BraroNix.Exceptions;
using BraroNix.Logging;
using Microsoft.Maui.Storage;
using SQLite;
using SQLitePCL;

namespace BraroNix.Database;

/// <summary>
/// Contains static methods that are used for testing and connecting to the database
/// </summary>
public static class Database
{
    /// <summary>
    /// Initializes the SQLite platform
    /// </summary>
    private static void PlatformInitialize()
    {
        // Registers the bundled SQLite provider, which has to happen before any SQLite connection
        // is created.
        Batteries_V2.Init();
    }

    /// <summary>
    /// Creates a connection to the encrypted database using the sqlite-net library
    /// </summary>
    /// <param name="databasePath"></param>
    /// <param name="encryptionKey"></param>
    /// <param name="wipeInvalidDatabase"></param>
    /// <param name="storeDateTimeAsTicks"></param>
    /// <returns>SQLiteConnectionWithLock object for the database</returns>
    public static SQLiteConnectionWithLock CreateConnection(string databasePath, string encryptionKey, bool wipeInvalidDatabase, bool storeDateTimeAsTicks = false)
    {
        // Create the directory if it does not already exist
        var databaseDirectory = Path.GetDirectoryName(databasePath);
        // SQLite does not create missing parent folders. An empty directory name means a bare file
        // name, so nothing is created.
        if (!string.IsNullOrEmpty(databaseDirectory) && !Directory.Exists(databaseDirectory))
        {
            Directory.CreateDirectory(databaseDirectory);
        }

        var result = ValidateDatabase(databasePath, encryptionKey, storeDateTimeAsTicks);

        // FileNotFound, ValidDatabase and MigratedDatabase fall through and are opened normally.
        if (result is ValidateResult.InvalidDatabase or ValidateResult.UnknownError)
        {
            if (!wipeInvalidDatabase)
            {
                throw new SqlCipherDecryptionException("Failed opening the database, the encryption key may be invalid or it may be corrupted.");
            }

            // Wipe the invalid database
            File.Delete(databasePath);
        }

        // After a wipe the file is gone, so this creates a new empty database under the given key.
        var connectionString = new SQLiteConnectionString(databasePath, storeDateTimeAsTicks, key: encryptionKey);

        var connection = new SQLiteConnectionWithLock(connectionString)
        {
        };

        return connection;
    }

    /// <summary>
    /// Creates a connection to the encrypted database using the sqlite-net library
    /// </summary>
    /// <param name="databasePath"></param>
    /// <param name="encryptionKey"></param>
    /// <param name="storeDateTimeAsTicks"></param>
    /// <returns>SQLiteAsyncConnection object for the database</returns>
    public static SQLiteAsyncConnection CreateAsyncConnection(string databasePath, string encryptionKey, bool storeDateTimeAsTicks = false)
    {
        var connectionString = new SQLiteConnectionString(databasePath, storeDateTimeAsTicks, key: encryptionKey);

        var connection = new SQLiteAsyncConnection(connectionString)
        {
        };

        return connection;
    }

    /// <summary>
    /// The database is encrypted, therefore we need to validate whether 
    /// the encryption key provided is valid using a 'test query'
    /// </summary>
    /// <param name="databasePath"></param>
    /// <param name="encryptionKey"></param>
    /// <param name="storeDateTimeAsTicks"></param>
    /// <returns>ValidateResult</returns>
    public static ValidateResult ValidateDatabase(string databasePath, string encryptionKey, bool storeDateTimeAsTicks = false)
    {
        // The database file didnt exist anyway
        if (!File.Exists(databasePath))
        {
            // No file to test; CreateConnection then lets SQLite create it.
            return ValidateResult.FileNotFound;
        }

        var connectionResult = ValidateResult.ValidDatabase;
        var connectionString = new SQLiteConnectionString(databasePath, storeDateTimeAsTicks, key: encryptionKey);

        var sqliteConnectionWithLock = new SQLiteConnectionWithLock(connectionString);

        try
        {
            // Try with the current encryption key
            sqliteConnectionWithLock.Query<TableInfo>("SELECT name FROM sqlite_master");
        }
        catch (Exception exception)
        {
            // SQLite reports a wrong key or an older cipher format as "not a database", so
            // migration is tried before giving up.
            if (exception?.Message?.Contains("not a database") == true)
            {
                Logging.Logging.InternalLog(LogLevel.Warning, "Failed opening database, attempting to migrate");
                try
                {
                    sqliteConnectionWithLock.Close();
                    sqliteConnectionWithLock = new SQLiteConnectionWithLock(connectionString);

                    // Single quotes are doubled to stay inside the SQL literal; a key ab'c is sent
                    // as 'ab''c'.
                    sqliteConnectionWithLock.ExecuteScalar<int>($"PRAGMA key = '{encryptionKey?.Replace("'", "''")}'");
                    // 0 means the migration succeeded; any other value marks the file invalid
                    // below.
                    var migrateResult = sqliteConnectionWithLock.ExecuteScalar<int>("PRAGMA cipher_migrate");

                    // Repeats the test read; if it still fails, the catch below marks the file
                    // invalid.
                    sqliteConnectionWithLock.Query<TableInfo>("SELECT name FROM sqlite_master");

                    // An error occurred if the migrate result is not 0
                    // Check if we could open the database
                    connectionResult = migrateResult == 0 ? ValidateResult.MigratedDatabase : ValidateResult.InvalidDatabase;
                }
                catch
                {
                    Logging.Logging.InternalLog(LogLevel.Warning, "Migrating database did not solve issue, invalid database");
                    // It is an invalid database
                    connectionResult = exception.Message.Contains("not a database") ? ValidateResult.InvalidDatabase : ValidateResult.UnknownError;
                }
            }
            else
            {
                Logging.Logging.InternalLog(LogLevel.Warning, "Failed opening database");
                connectionResult = ValidateResult.UnknownError;
            }
        }

        // Closed on every path, so the caller can delete or reopen the file.
        sqliteConnectionWithLock.Close();

        return connectionResult;
    }

    /// <summary>
    /// A helper method to initialize sqlcipher and register its license key
    /// </summary> 
    internal static void InitializeSqlCipher()
    {
        // Initialze the platform
        // Note: It is necessary to have this here because we use SQLitePCLRaw,
        // but the platform may not have been set up properly when called from
        // somewhere else than Init
        PlatformInitialize();

        // A random name, so separate runs do not share a file.
        var tempDatabasePath = $"{Guid.NewGuid()}.db";
        var path = Path.Combine(FileSystem.CacheDirectory, tempDatabasePath);

        // Remove the temp file in case it was not removed properly (this should be rare)
        if (File.Exists(tempDatabasePath))
        {
            File.Delete(path);
        }

        var licenseKey = $"{Configuration.Configuration.SQLCipherLicenseKey}".Replace("'", "''");

        var sqliteConnectionWithLock = new SQLiteConnectionWithLock(new SQLiteConnectionString(path, true, Guid.NewGuid().ToString()));
        using (sqliteConnectionWithLock.Lock())
        {
            sqliteConnectionWithLock.ExecuteScalar<int>($"PRAGMA cipher_license = '{licenseKey}';");
        }

        // Closed before the delete below, so no open handle remains on the file.
        sqliteConnectionWithLock.Close();

        // Delete the temporary database regardless of if the license key was correctly loaded, no need to care
        File.Delete(path);
    }
}
