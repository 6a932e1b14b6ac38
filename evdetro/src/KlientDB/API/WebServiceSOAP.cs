/*
 * Sends one SOAP 1.1 call built from Commanda and the parameters added so far, and returns the
 * text of the first "return" element in the reply. Callers set Commanda and the keys, add
 * parameters, then use either ВыполнитьФоново (the result arrives through the Ответ event) or
 * Выполнить (the calling thread blocks). Both go through ВыполнитьАсинх. They map a server Fault
 * or a non-XML reply to its own text, and any other exception to a fixed connection message.
 * Parameters stay on the instance between calls, so a second call sends them again.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Net.Http;
using System.Net.Http.Headers;
using System.Text;
using System.Threading.Tasks;
using System.Xml.Linq;

namespace KlientDB.API
{
    /// <summary>
    /// Вызов операции веб-сервиса по SOAP 1.1 поверх HTTP: http://СЕРВЕР/БАЗА/ws/СЕРВИС,
    /// пользователь и пароль в Basic. Ответ приходит событием Ответ(данные, ошибка) в другом потоке;
    /// при успехе ошибка = "", при отказе данные = "" и текст ошибки.
    /// </summary>
    public class WebServiceSOAP
    {
        public const string ПространствоИмен = "http://evdetro/globalservice";
        /// <summary>
        /// One static client is shared by every instance. The per-instance timeout is applied
        /// through a cancellation token, not through the client.
        /// </summary>
        static readonly HttpClient клиент = new HttpClient();

        string адрес;
        string пользователь;
        string пароль;
        /// <summary>
        /// The default is 100 seconds. Only a positive TIMEOUT in the longer constructor replaces
        /// it.
        /// </summary>
        TimeSpan таймаут = TimeSpan.FromSeconds(100);
        readonly List<KeyValuePair<string, string>> параметры = new List<KeyValuePair<string, string>>();

        public event Шифрование0.Событие Ответ;
        public string Commanda { get; set; }
        /// <summary>
        /// Константы "Ключ" и "КлючШ" базы: если КлючШ не пуст, параметры уходят зашифрованными.
        /// </summary>
        public string Ключ { get; set; } = "";
        public string КлючШ { get; set; } = "";

        public WebServiceSOAP() : this("", "", "globalservice", "", "") { }

        public WebServiceSOAP(string SERVER, string NAMESERVER, string NAMESERVIC, string USER, string PASSWORD, string CLASTER, int TIMEOUT)
            : this(SERVER, NAMESERVER, NAMESERVIC, USER, PASSWORD)
        {
            // Zero or a negative value keeps the 100-second default.
            if (TIMEOUT > 0) таймаут = TimeSpan.FromSeconds(TIMEOUT);
        }

        public WebServiceSOAP(string URLSERVER, string NAMESERVER, string NAMESERVIC, string USER, string PASSWORD)
        {
            string сервер = (URLSERVER ?? "").TrimEnd('/');
            if (!сервер.StartsWith("http://") && !сервер.StartsWith("https://")) сервер = "http://" + сервер;
            адрес = сервер + "/" + NAMESERVER + "/ws/" + NAMESERVIC;
            пользователь = USER ?? "";
            пароль = PASSWORD ?? "";
        }

        public void ДобавитьПараметр(string имя, string значение)
        {
            // Repeated names are not merged; each one becomes its own element, in the order added.
            параметры.Add(new KeyValuePair<string, string>(имя, значение ?? ""));
        }

        public void ВыполнитьФоново()
        {
            Task.Run(async () =>
            {
                string ошибка = "";
                string данные = "";
                // Every exception is caught inside the task, so the Ответ event fires even when
                // the call fails.
                try { данные = await ВыполнитьАсинх(); }
                catch (SoapОшибка e) { ошибка = e.Message; }
                catch (Exception e) { ошибка = "Невозможно соединиться с удаленным сервером"; System.Diagnostics.Debug.WriteLine(e); }
                Ответ?.Invoke(данные, ошибка);
            });
        }

        /// <summary>
        /// Синхронный вызов для тех, кому ответ нужен сразу. Ошибка возвращается в out-параметре.
        /// </summary>
        public string Выполнить(out string ошибка)
        {
            ошибка = "";
            try { return ВыполнитьАсинх().GetAwaiter().GetResult(); }
            catch (SoapОшибка e) { ошибка = e.Message; }
            catch (Exception) { ошибка = "Невозможно соединиться с удаленным сервером"; }
            return "";
        }

        async Task<string> ВыполнитьАсинх()
        {
            XNamespace soap = "http://schemas.xmlsoap.org/soap/envelope/";
            XNamespace m = ПространствоИмен;
            var операция = new XElement(m + Commanda);
            foreach (var п in параметры)
            {
                string значение = п.Value;
                // Only the "Parametrs" value is encrypted, and only when КлючШ is set; other
                // parameters are sent as plain text.
                if (КлючШ != "" && п.Key == "Parametrs")
                    значение = Шифрование0.Шифрование0.Зашифровать(значение, Ключ, КлючШ, true, Шифрование0.Шифрование0.МетодШифрования);
                операция.Add(new XElement(m + п.Key, значение));
            }
            var конверт = new XDocument(new XElement(soap + "Envelope", new XAttribute(XNamespace.Xmlns + "soap", soap.NamespaceName),
                new XElement(soap + "Body", операция)));

            var запрос = new HttpRequestMessage(HttpMethod.Post, адрес);
            запрос.Content = new StringContent(конверт.ToString(SaveOptions.DisableFormatting), Encoding.UTF8, "text/xml");
            // The header value is the namespace, '#' and the operation name, wrapped in double
            // quotes.
            запрос.Headers.Add("SOAPAction", "\"" + ПространствоИмен + "#" + Commanda + "\"");
            запрос.Headers.Authorization = new AuthenticationHeaderValue("Basic", Convert.ToBase64String(Encoding.UTF8.GetBytes(пользователь + ":" + пароль)));

            // SendAsync buffers the whole response body by default, so the token's timeout also
            // covers downloading the body.
            using (var отмена = new System.Threading.CancellationTokenSource(таймаут))
            using (var ответ = await клиент.SendAsync(запрос, отмена.Token))
            {
                string текст = await ответ.Content.ReadAsStringAsync();
                XDocument документ;
                // The HTTP status is not checked on its own. A non-XML body, such as an error
                // page, becomes an error like "500 Internal Server Error", while well-formed XML
                // is judged only by Fault and return.
                try { документ = XDocument.Parse(текст); }
                catch (Exception) { throw new SoapОшибка(((int)ответ.StatusCode).ToString() + " " + ответ.ReasonPhrase); }
                var отказ = документ.Descendants(soap + "Fault").FirstOrDefault();
                if (отказ != null)
                    throw new SoapОшибка((string)отказ.Element("faultstring") ?? "Ошибка сервера");
                var результат = документ.Descendants(m + "return").FirstOrDefault();
                // A reply without a return element counts as success with empty data.
                string данные = результат == null ? "" : результат.Value;
                // The reply is decrypted whenever КлючШ is set, whatever the parameters were.
                if (КлючШ != "") данные = Шифрование0.Шифрование0.Расшифровать(данные, Ключ, КлючШ);
                return данные;
            }
        }

        /// <summary>
        /// Поле-ссылка ответа "Представление#*#ИД": [0] представление, [1] ид.
        /// </summary>
        public static string[] ПолучитьССылку(string ссылка)
        {
            // Limiting the split to two parts keeps any further separators inside the id:
            // "Склад#*#12#*#3" gives "Склад" and "12#*#3", and a string with no separator gives an
            // empty id.
            var ч = (ссылка ?? "").Split(new string[] { "#*#" }, 2, StringSplitOptions.None);
            return new string[] { ч[0], ч.Length > 1 ? ч[1] : "" };
        }

        /// <summary>
        /// Marks errors that the server reported, so their text reaches the caller instead of the
        /// generic connection message.
        /// </summary>
        class SoapОшибка : Exception
        {
            public SoapОшибка(string текст) : base(текст) { }
        }
    }
}
