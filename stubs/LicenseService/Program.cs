// STAND-IN for the maker's licence web service, the SOAP service that the licence program calls
// through miws.miws, which can't be had here. It answers, on this machine, the operations the
// licence program calls: getLicenseKind, athLicense, getMediaCountAndBrokenCount,
// searchUserIdFromSerial, setMediaCount, cncLicense and athUserInfo. It holds no licences, so it
// knows no serial key and refuses every one of them, each answer in the form its client reads as
// a refusal, the values coded as the client decodes them (CodeCtrl, CODE_FLG1_NW).
//   address: http://localhost:<port>/miws/miws.asmx (port: the first argument, or 8390)
using System;
using System.IO;
using System.Linq;
using System.Net;
using System.Text;
using System.Xml;
using System.Xml.Linq;
using NorreRa.Code;
using NorreRa.ComConst;
using NorreRa.Initialize;

class Program
{
    private class Service : AbAppInitialize
    {
        public override void setModuleName()
        {
            i_ModuleName = "LicenseService";
        }
    }

    // The error ID of an unknown serial key, and its text.
    private const string UnknownSerial = "A001";
    private const string UnknownSerialText = "The serial key is not registered.";

    static void Main(string[] args)
    {
        InitData.Instance.LogOutInstance = new Service();
        HttpListener listener = new HttpListener();
        listener.Prefixes.Add("http://localhost:" + (args.Length > 0 ? args[0] : "8390") + "/miws/");
        listener.Start();
        Console.WriteLine("Licence service stand-in listening on " + listener.Prefixes.First());
        while (true)
        {
            HttpListenerContext context = listener.GetContext();
            XElement answer;
            try
            {
                using (StreamReader reader = new StreamReader(context.Request.InputStream))
                {
                    answer = Refuse(XDocument.Parse(reader.ReadToEnd()).Descendants().First(e => e.Name.LocalName == "Body").Elements().First());
                }
            }
            catch (Exception e) when (e is XmlException || e is InvalidOperationException)
            {
                // A request without a SOAP body (a GET of the address, say) gets a fault, and the
                // service goes on.
                answer = Fault("The request is not a SOAP call.");
            }
            context.Response.StatusCode = answer.Name.LocalName == "Fault" ? 500 : 200;
            context.Response.ContentType = "text/xml; charset=utf-8";
            XNamespace soap = "http://schemas.xmlsoap.org/soap/envelope/";
            XElement envelope = new XElement(soap + "Envelope", new XAttribute(XNamespace.Xmlns + "soap", soap), new XElement(soap + "Body", answer));
            byte[] body = Encoding.UTF8.GetBytes(envelope.ToString());
            context.Response.OutputStream.Write(body, 0, body.Length);
            context.Response.Close();
        }
    }

    // The answer to a call: the operation's response, in the call's namespace, with its result
    // and out values in their order; a value left out reads as null (or 0).
    private static XElement Refuse(XElement call)
    {
        XNamespace ns = call.Name.Namespace;
        object[] values;
        switch (call.Name.LocalName)
        {
            case "getLicenseKind":
                values = new object[] { "licenseKindFlag", Coded("1"), "bootPermitFlag", Coded("0") };
                break;
            case "athLicense":
            case "searchUserIdFromSerial":
                values = new object[0];
                break;
            case "getMediaCountAndBrokenCount":
                values = new object[] { "mediaCnt", 0, "brokenCnt", 0 };
                break;
            case "setMediaCount":
                values = new object[] { "resultCD", -1 };
                break;
            case "cncLicense":
                values = new object[] { "licenseCancelFlag", Coded("0") };
                break;
            case "athUserInfo":
                return new XElement(ns + "athUserInfoResponse",
                    new XElement(ns + "errorID", Coded(UnknownSerial)), new XElement(ns + "errorMsg", Coded(UnknownSerialText)));
            default:
                return Fault("This stand-in does not serve " + call.Name.LocalName + ".");
        }
        XElement response = new XElement(ns + (call.Name.LocalName + "Response"));
        for (int i = 0; i < values.Length; i += 2)
        {
            response.Add(new XElement(ns + (string)values[i], values[i + 1]));
        }
        response.Add(new XElement(ns + "errorID", Coded(UnknownSerial)), new XElement(ns + "errorMsg", Coded(UnknownSerialText)));
        return response;
    }

    private static XElement Fault(string text)
    {
        XNamespace soap = "http://schemas.xmlsoap.org/soap/envelope/";
        return new XElement(soap + "Fault", new XElement("faultcode", "soap:Client"), new XElement("faultstring", text));
    }

    private static string Coded(string value)
    {
        string coded;
        CodeCtrl.CodeString(true, AbComConst.CODE_FLG1_NW, value, out coded);
        return coded;
    }
}
