// Stand-in for the office's back-end server and the licence server: command line entry.
using System;
using System.IO;
using System.Threading;

namespace Server
{
    public static class Program
    {
        /// <summary>
        /// Server --port 8080 [--licence-port 26081] [--data Данные.txt]
        /// </summary>
        public static void Main(string[] args)
        {
            int порт = 8080, портЛицензий = 0;
            string данные = Path.Combine(AppContext.BaseDirectory, "Данные.txt");
            for (int i = 0; i + 1 < args.Length; i += 2)
            {
                if (args[i] == "--port") порт = int.Parse(args[i + 1]);
                else if (args[i] == "--licence-port") портЛицензий = int.Parse(args[i + 1]);
                else if (args[i] == "--data") данные = args[i + 1];
            }
            var сервер = new Сервер(данные);
            сервер.Запустить(порт);
            Console.WriteLine("Сервер: http://127.0.0.1:" + сервер.Порт + "/<база>/ws/globalservice");
            if (портЛицензий > 0)
            {
                var лицензии = new СерверЛицензий();
                лицензии.Запустить(портЛицензий);
                Console.WriteLine("Сервер лицензий (отказывает всегда): 127.0.0.1:" + лицензии.Порт);
            }
            Thread.Sleep(Timeout.Infinite);
        }
    }
}
