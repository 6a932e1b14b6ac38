using System;
using System.IO;
using Xamarin.Forms;
using Xunit;

namespace evdetro.Tests
{
    /// <summary>
    /// Starts the app as example/ does (MainActivity.OnCreate on stubs/Android), its local data in a
    /// temporary folder, opened afresh as on a new phone.
    /// </summary>
    public sealed class ПриложениеFixture
    {
        public ПриложениеFixture()
        {
            ПапкаДанных = Directory.CreateTempSubdirectory("evdetro").FullName;
            Environment.SetEnvironmentVariable("HOME", ПапкаДанных);
            Environment.SetEnvironmentVariable("XDG_DATA_HOME", Path.Combine(ПапкаДанных, ".local", "share"));
            // Each list's refresh loop holds a pool thread for good (as on the phone); many lists stay
            // open over the run, so the pool starts with room for them and a save's reply isn't queued.
            System.Threading.ThreadPool.SetMinThreads(200, 200);
            KlientDB.API.SQLiteBase.dataBase0 = null;
            KlientDB.API.SQLiteBase.dataBase = null;
            Страница = Пример.Запустить();
        }

        public string ПапкаДанных { get; }

        /// <summary>The page shown after the start (for the Shell, its current page).</summary>
        public Page Страница { get; }
    }

    [CollectionDefinition("Приложение")]
    public class ПриложениеCollection : ICollectionFixture<ПриложениеFixture>
    {
    }
}
