/*
 * Exposes the KlientDB SOAP client under the app's Services namespace. Each constructor passes its
 * arguments unchanged to the matching base constructor.
 */
namespace evdetro.Services
{
    public class WebServiceSOAP : KlientDB.API.WebServiceSOAP
    {
        public WebServiceSOAP() : base() { }
        public WebServiceSOAP(string SERVER, string NAMESERVER, string NAMESERVIC, string USER, string PASSWORD, string CLASTER, int TIMEOUT) : base(SERVER, NAMESERVER, NAMESERVIC, USER, PASSWORD, CLASTER, TIMEOUT) { }
        public WebServiceSOAP(string URLSERVER, string NAMESERVER, string NAMESERVIC, string USER, string PASSWORD) : base(URLSERVER, NAMESERVER, NAMESERVIC, USER, PASSWORD) { }
    }
}
