/*
 * Lets shared code obtain a SQLite connection from the platform.
 */
using SQLite;

namespace WifiPrison.Interfaces
{
    public interface ISQLite
    {
        SQLiteConnection GetConnection();
    }
}
