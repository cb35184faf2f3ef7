/*
 * Adds the table of DbSecureValueStorage rows to the tables the base database creates.
 */
using BraroNix.Database;
using SQLite;

namespace BraroNix.Internal;

class InternalDatabase : BaseDatabase
{
    protected override void CreateTables(SQLiteConnectionWithLock sqliteConnectionWithLock)
    {
        base.CreateTables(sqliteConnectionWithLock);

        // Table creation runs under the connection lock.
        using (sqliteConnectionWithLock.Lock())
        {
            sqliteConnectionWithLock.CreateTable<DbSecureValueStorage>();
        }
    }
}
