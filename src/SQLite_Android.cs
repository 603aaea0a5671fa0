/*
 * Gives the shared code a SQLite connection on Android and is registered with the Xamarin.Forms
 * dependency service for ISQLite. When the database file is missing from the personal documents
 * folder, it first copies a database packaged as a raw resource there. Each call then opens a new
 * connection to that one file.
 */
using System;
using Xamarin.Forms;
using SQLite;
using System.IO;
using WifiPrison.Droid.Services;
using WifiPrison.Interfaces;

[assembly: Xamarin.Forms.Dependency(typeof(SQLite_Android))]
namespace WifiPrison.Droid.Services
{
    public class SQLite_Android: ISQLite
    {
        public SQLite_Android()
        {
        }

        public SQLiteConnection GetConnection()
        {
            var sqliteFilename = "WifiMagicSQLite.db3";
            string documentPath = System.Environment.GetFolderPath(System.Environment.SpecialFolder.MyDocuments);
            var path = Path.Combine(documentPath, sqliteFilename);
           
            Console.WriteLine(path);
           
            // The copy runs only when the file is absent, so an existing database and the data
            // written to it are never replaced by the packaged copy.
            if (!File.Exists(path))
            {
                var s = Forms.Context.Resources.OpenRawResource(Resource.Raw.WifiMagicSQLite);
               
                // create a write stream
                FileStream writeStream = new FileStream(path, FileMode.OpenOrCreate, FileAccess.Write);
                // write to the stream
                ReadWriteStream(s, writeStream);
            }

            // In sqlite-net, passing true stores DateTime values as ticks.
            var conn = new SQLite.SQLiteConnection(path, true);

            // Return the database connection 
            return conn;
        }

        /// <summary>
        /// helper method to get the database out of /raw/ and into the user filesystem
        /// </summary>
        void ReadWriteStream(Stream readStream, Stream writeStream)
        {
            // Copies at most 256 bytes per pass until Read returns 0 at the end of the stream.
            // Only bytesRead bytes are written, so a short final read of 100 bytes doesn't also
            // write stale bytes left in the buffer.
            int Length = 256;
            Byte[] buffer = new Byte[Length];
            int bytesRead = readStream.Read(buffer, 0, Length);
           
            while (bytesRead > 0)
            {
                writeStream.Write(buffer, 0, bytesRead);
                bytesRead = readStream.Read(buffer, 0, Length);
            }
            // Both streams are closed here, so the caller must not use them after this returns.
            readStream.Close();
            writeStream.Close();
        }
    }
}
