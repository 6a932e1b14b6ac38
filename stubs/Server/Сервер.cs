// Stand-in for the office's back-end server ("globalservice" over SOAP) and for the licence server.
// Written from the client's calls in evdetro (KlientDB.API.WebServiceSOAP and its callers).
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Net;
using System.Net.Sockets;
using System.Text;
using System.Threading.Tasks;
using System.Xml.Linq;
using KlientDB.API;

namespace Server
{
    /// <summary>
    /// HTTP на 127.0.0.1: принимает SOAP-конверт, отдает ответ операции или SOAP Fault.
    /// </summary>
    public abstract class СерверSOAP
    {
        static readonly XNamespace soap = "http://schemas.xmlsoap.org/soap/envelope/";
        const string ПространствоИмен = "http://evdetro/globalservice";
        HttpListener слушатель;
        public int Порт { get; private set; }

        /// <summary>
        /// Порт 0: свободный порт этой машины.
        /// </summary>
        public void Запустить(int порт = 0)
        {
            if (порт == 0)
            {
                var t = new TcpListener(IPAddress.Loopback, 0);
                t.Start();
                порт = ((IPEndPoint)t.LocalEndpoint).Port;
                t.Stop();
            }
            Порт = порт;
            слушатель = new HttpListener();
            слушатель.Prefixes.Add("http://127.0.0.1:" + порт + "/");
            слушатель.Start();
            Task.Run(Принимать);
        }

        public void Остановить()
        {
            слушатель?.Close();
        }

        async Task Принимать()
        {
            while (слушатель.IsListening)
            {
                HttpListenerContext к;
                try { к = await слушатель.GetContextAsync(); }
                catch (Exception) { return; }
                _ = Task.Run(() => Ответить(к));
            }
        }

        void Ответить(HttpListenerContext к)
        {
            string операция = "";
            XElement тело;
            try
            {
                string текст;
                using (var r = new StreamReader(к.Request.InputStream, Encoding.UTF8)) текст = r.ReadToEnd();
                var документ = XDocument.Parse(текст);
                var элемент = документ.Descendants(soap + "Body").First().Elements().First();
                операция = элемент.Name.LocalName;
                var параметры = элемент.Elements().ToDictionary(e => e.Name.LocalName, e => e.Value);
                string пользователь = "", пароль = "";
                var auth = к.Request.Headers["Authorization"];
                if (auth != null && auth.StartsWith("Basic "))
                {
                    var ч = Encoding.UTF8.GetString(Convert.FromBase64String(auth.Substring(6))).Split(new[] { ':' }, 2);
                    пользователь = ч[0];
                    пароль = ч.Length > 1 ? ч[1] : "";
                }
                string результат = Обработать(операция, параметры, к.Request.Url.AbsolutePath, пользователь, пароль);
                XNamespace m = ПространствоИмен;
                тело = new XElement(m + (операция + "Response"), new XElement(m + "return", результат));
                к.Response.StatusCode = 200;
            }
            catch (Exception e)
            {
                тело = new XElement(soap + "Fault", new XElement("faultcode", "soap:Server"), new XElement("faultstring", e.Message));
                к.Response.StatusCode = 500;
            }
            var конверт = new XDocument(new XElement(soap + "Envelope", new XAttribute(XNamespace.Xmlns + "soap", soap.NamespaceName), new XElement(soap + "Body", тело)));
            var байты = Encoding.UTF8.GetBytes(конверт.ToString(SaveOptions.DisableFormatting));
            к.Response.ContentType = "text/xml; charset=utf-8";
            // Без keep-alive: HttpListener закрывает простаивающее соединение (15 с), и запрос клиента по нему же получал сброс.
            к.Response.KeepAlive = false;
            к.Response.ContentLength64 = байты.Length;
            к.Response.OutputStream.Write(байты, 0, байты.Length);
            к.Response.Close();
        }

        protected abstract string Обработать(string операция, Dictionary<string, string> параметры, string путь, string пользователь, string пароль);
    }

    /// <summary>
    /// Сервер лицензий: на каждый запрос отказ. Ключей и лицензий он не выдает.
    /// </summary>
    public class СерверЛицензий : СерверSOAP
    {
        public const string ТекстОтказа = "Сервер лицензий отказал: код подключения не зарегистрирован";

        protected override string Обработать(string операция, Dictionary<string, string> параметры, string путь, string пользователь, string пароль)
        {
            throw new Exception(ТекстОтказа);
        }
    }
}
