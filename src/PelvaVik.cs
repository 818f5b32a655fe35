/*
 * Calls operations of a SOAP 1.1 web service over HTTP and turns their replies into strings,
 * integers, booleans or string arrays. Each GetVeri_ method first checks PingAt, turns a
 * name-to-value dictionary into XML child elements, and wraps them in an envelope whose header
 * carries two MauiProgram values and the Guid stored in Preferences. It then posts the envelope
 * synchronously and reads the element named after the operation plus Result. The internal wrappers
 * only pick the operation name, build the dictionary from their arguments and choose which
 * GetVeri_ method decodes the reply. Without internet access every GetVeri_ call returns a default
 * value and contacts no server.
 */
using System;
using Microsoft.Maui.Controls;
using Microsoft.Maui.Networking;
using Microsoft.Maui.Storage;
using System.Net.Http;
using System.Xml;
using System.Xml.Linq;
using System.Linq;
using System.Text;
using System.Collections.Generic;

namespace PelvaVik;

/// <summary>
/// Holds no state between calls apart from the endpoint address; each call builds its own envelope
/// and its own HttpClient.
/// </summary>
public static class WS
{
    /// <summary>
    /// Read once, during type initialisation, from the PELVAVIK_WS environment variable; if that
    /// variable is unset the fixed address after ?? is used. Changing the variable later has no
    /// effect on a running process.
    /// </summary>
    static string serviceUrl = Environment.GetEnvironmentVariable("PELVAVIK_WS") ?? "https://www.parking-service.example/VatandasMobilWS/VatandasWS.asmx";//WS ADRES

    /// <summary>
    /// Returns true only when MAUI's connectivity state is exactly NetworkAccess.Internet;
    /// ConstrainedInternet, Local, None and Unknown all count as offline. It only reads the
    /// platform's connectivity state and sends nothing, so true does not prove the service is
    /// reachable.
    /// </summary>
    public static bool PingAt()
    {
        if (Connectivity.Current.NetworkAccess != NetworkAccess.Internet)
        {

            return false;

        }
        return true;
    }





    /// <summary>
    /// Sends one SOAP call and returns the text of its Result element, or an empty string when
    /// offline or when the reply has no such element. Network failures, timeouts and non-XML
    /// replies surface as exceptions, not as the empty default. MetotAdi is used unescaped as an
    /// element name, in the SOAPAction header and in the Result lookup, so it must be a valid XML
    /// name matching the service operation.
    /// </summary>
    public static string GetVeri_string(string MetotAdi, Dictionary<string, object> parametreler = null)
    {
        // The empty string stands both for offline and for no Result element, so callers cannot
        // tell the two apart from the return value.
        string veri = "";
        // The offline check comes before any serialisation, so when PingAt is false no envelope is
        // built and nothing is sent.
        if (!PingAt()) { return veri; }

        // Holds one child element per dictionary entry, in the dictionary's enumeration order;
        // when parametreler is null it stays empty and the operation element is sent with no
        // children.
        StringBuilder parametrelerXml = new StringBuilder();

        if (parametreler != null)
        {
            // Each key becomes an element name without escaping, so keys must be valid XML names.
            // The type tests below run top to bottom and the first match wins.
            foreach (var parametre in parametreler)
            {

                // Dates are written as yyyy-MM-ddTHH:mm:ss with the invariant culture.
                // Milliseconds are dropped and no time-zone offset is added, whatever the value's
                // Kind.
                if (parametre.Value is DateTime)
                {
                    parametrelerXml.AppendLine($"<{parametre.Key}>{((DateTime)parametre.Value).ToString("yyyy-MM-ddTHH:mm:ss", System.Globalization.CultureInfo.InvariantCulture)}</{parametre.Key}>");
                }



                else if (parametre.Value is DateTime?)
                {
                    DateTime? tarih = parametre.Value as DateTime?;
                    if (tarih.HasValue)
                    {
                        parametrelerXml.AppendLine($"<{parametre.Key}>{tarih.Value.ToString("yyyy-MM-ddTHH:mm:ss", System.Globalization.CultureInfo.InvariantCulture)}</{parametre.Key}>");
                    }
                    else
                    {
                        parametrelerXml.AppendLine($"<{parametre.Key}></{parametre.Key}>");
                    }
                }

                else if (parametre.Value is byte[])
                {
                    // Binary values travel as base64 text; for example the bytes 1, 2 and 3 become
                    // AQID.
                    string base64String = Convert.ToBase64String((byte[])parametre.Value);
                    parametrelerXml.AppendLine($"<{parametre.Key}>{base64String}</{parametre.Key}>");
                }
                else if (parametre.Value is int[])
                {

                    // Integer arrays become a wrapper element with one int child per item, so key
                    // Ids with {4, 7} produces <Ids><int>4</int><int>7</int></Ids>. An empty array
                    // leaves only the opening and closing tags.
                    parametrelerXml.AppendLine($"<{parametre.Key}>");
                    foreach (var item in (int[])parametre.Value)
                    {
                        parametrelerXml.AppendLine($"<int>{item}</int>");
                    }
                    parametrelerXml.AppendLine($"</{parametre.Key}>");
                }
                else if (parametre.Value is string[])
                {

                    parametrelerXml.AppendLine($"<{parametre.Key}>");
                    foreach (var item in (string[])parametre.Value)
                    {
                        // Each item is escaped for <, >, &, quotes and apostrophes before it is
                        // wrapped in a string element, so text such as a&b cannot break the
                        // envelope.
                        parametrelerXml.AppendLine($"<string>{System.Security.SecurityElement.Escape(item)}</string>");
                    }
                    parametrelerXml.AppendLine($"</{parametre.Key}>");
                }
                else if (parametre.Value is bool)
                {
                    // bool.ToString gives True or False; lower-casing produces the true and false
                    // spelling that XML Schema booleans use.
                    parametrelerXml.AppendLine($"<{parametre.Key}>{((bool)parametre.Value).ToString().ToLower()}</{parametre.Key}>");
                }
                else if (parametre.Value is double)
                {
                    // The invariant culture keeps the dot as decimal separator, so 1234.5 is sent
                    // as 1234.5 and not as 1234,5 on a device with a Turkish or similar culture.
                    string doubleString = ((double)parametre.Value).ToString(System.Globalization.CultureInfo.InvariantCulture);
                    parametrelerXml.AppendLine($"<{parametre.Key}>{doubleString}</{parametre.Key}>");
                }

                else if (parametre.Value is decimal)
                {
                    // Decimals get the same invariant formatting and keep the trailing zeros of
                    // their scale, so 12.50m is sent as 12.50.
                    string decimalString = ((decimal)parametre.Value).ToString(System.Globalization.CultureInfo.InvariantCulture);
                    parametrelerXml.AppendLine($"<{parametre.Key}>{decimalString}</{parametre.Key}>");
                }
                else
                {

                    // Everything else, including int, long and plain strings, goes through
                    // Convert.ToString and is then escaped. A null value becomes an empty string,
                    // so its element is sent empty rather than left out.
                    parametrelerXml.AppendLine($"<{parametre.Key}>{System.Security.SecurityElement.Escape(Convert.ToString(parametre.Value))}</{parametre.Key}>");
                }
            }



        }
        // The parameter XML is inserted as raw markup, while the two MauiProgram values and the
        // stored Guid are inserted without escaping. The Guid falls back to an empty string when
        // Preferences holds none. The header and operation elements use the same namespace that
        // the Result lookup below expects.
        string soapEnvelope = $@"<?xml version=""1.0"" encoding=""utf-8""?>
<soap:Envelope xmlns:xsi=""http://www.w3.org/2001/XMLSchema-instance""
               xmlns:xsd=""http://www.w3.org/2001/XMLSchema""
               xmlns:soap=""http://schemas.xmlsoap.org/soap/envelope/"">
  <soap:Header>
    <SHG xmlns=""http://tempuri.org/"">
      <KIKI>{MauiProgram.MauiPlatformCfgu}</KIKI>
      <SESE>{MauiProgram.MauiPlatformCfgp}</SESE>
      <Guid>{Preferences.Get("Guid", "")}</Guid>
    </SHG>
  </soap:Header>
  <soap:Body>
    <{MetotAdi} xmlns=""http://tempuri.org/"">
      {parametrelerXml}
    </{MetotAdi}>
  </soap:Body>
</soap:Envelope>";

        // A new HttpClient is created and disposed for every call and uses its default timeout.
        using (HttpClient client = new HttpClient())
        {
            var content = new StringContent(soapEnvelope, Encoding.UTF8, "text/xml");
            // Clearing and re-adding replaces the Content-Type set by the StringContent
            // constructor with exactly text/xml; charset=utf-8 before the SOAPAction header is
            // added.
            content.Headers.Clear();
            content.Headers.Add("Content-Type", "text/xml; charset=utf-8");
            // SOAP 1.1 selects the operation through this action, which is the service namespace
            // followed by MetotAdi, wrapped in double quotes.
            content.Headers.Add("SOAPAction", "\"http://tempuri.org/" + MetotAdi + "\"");

            // Blocks the calling thread until the reply is read. The HTTP status is not checked,
            // so a SOAP fault sent with an error status is still parsed below; it has no Result
            // element, so the default is returned.
            var result = client.PostAsync(serviceUrl, content).Result;
            var responseXML = result.Content.ReadAsStringAsync().Result;
            // XDocument.Parse throws on a body that is not well-formed XML, including one with
            // characters illegal in XML, and that exception reaches the caller.
            XDocument xdoc = XDocument.Parse(responseXML);

            XNamespace ns = "http://tempuri.org/";
            // Searches the whole document for the first element named MetotAdi plus Result in the
            // service namespace, for example YF_IPBanVarMiResult, at any depth.
            XElement responseElement = xdoc.Descendants(ns + MetotAdi + "Result").FirstOrDefault();
            if (responseElement != null)
            {
                // Value joins all descendant text, so a structured result comes back as its text
                // run together.
                veri = responseElement.Value;

            }

        }
        return veri;

    }


    public static int GetVeri_int(string MetotAdi, Dictionary<string, object> parametreler = null)
    {
        // Zero is returned offline and when the Result element is missing, and callers cannot tell
        // that from a genuine zero.
        int veri = 0;
        if (!PingAt()) { return veri; }

        StringBuilder parametrelerXml = new StringBuilder();

        if (parametreler != null)
        {
            foreach (var parametre in parametreler)
            {

                if (parametre.Value is DateTime)
                {
                    parametrelerXml.AppendLine($"<{parametre.Key}>{((DateTime)parametre.Value).ToString("yyyy-MM-ddTHH:mm:ss", System.Globalization.CultureInfo.InvariantCulture)}</{parametre.Key}>");
                }



                else if (parametre.Value is DateTime?)
                {
                    DateTime? tarih = parametre.Value as DateTime?;
                    if (tarih.HasValue)
                    {
                        parametrelerXml.AppendLine($"<{parametre.Key}>{tarih.Value.ToString("yyyy-MM-ddTHH:mm:ss", System.Globalization.CultureInfo.InvariantCulture)}</{parametre.Key}>");
                    }
                    else
                    {
                        parametrelerXml.AppendLine($"<{parametre.Key}></{parametre.Key}>");
                    }
                }

                else if (parametre.Value is byte[])
                {
                    string base64String = Convert.ToBase64String((byte[])parametre.Value);
                    parametrelerXml.AppendLine($"<{parametre.Key}>{base64String}</{parametre.Key}>");
                }
                else if (parametre.Value is int[])
                {

                    parametrelerXml.AppendLine($"<{parametre.Key}>");
                    foreach (var item in (int[])parametre.Value)
                    {
                        parametrelerXml.AppendLine($"<int>{item}</int>");
                    }
                    parametrelerXml.AppendLine($"</{parametre.Key}>");
                }
                else if (parametre.Value is string[])
                {

                    parametrelerXml.AppendLine($"<{parametre.Key}>");
                    foreach (var item in (string[])parametre.Value)
                    {
                        parametrelerXml.AppendLine($"<string>{System.Security.SecurityElement.Escape(item)}</string>");
                    }
                    parametrelerXml.AppendLine($"</{parametre.Key}>");
                }
                else if (parametre.Value is bool)
                {
                    parametrelerXml.AppendLine($"<{parametre.Key}>{((bool)parametre.Value).ToString().ToLower()}</{parametre.Key}>");
                }
                else if (parametre.Value is double)
                {
                    string doubleString = ((double)parametre.Value).ToString(System.Globalization.CultureInfo.InvariantCulture);
                    parametrelerXml.AppendLine($"<{parametre.Key}>{doubleString}</{parametre.Key}>");
                }

                else if (parametre.Value is decimal)
                {
                    string decimalString = ((decimal)parametre.Value).ToString(System.Globalization.CultureInfo.InvariantCulture);
                    parametrelerXml.AppendLine($"<{parametre.Key}>{decimalString}</{parametre.Key}>");
                }
                else
                {

                    parametrelerXml.AppendLine($"<{parametre.Key}>{System.Security.SecurityElement.Escape(Convert.ToString(parametre.Value))}</{parametre.Key}>");
                }
            }



        }
        string soapEnvelope = $@"<?xml version=""1.0"" encoding=""utf-8""?>
<soap:Envelope xmlns:xsi=""http://www.w3.org/2001/XMLSchema-instance""
               xmlns:xsd=""http://www.w3.org/2001/XMLSchema""
               xmlns:soap=""http://schemas.xmlsoap.org/soap/envelope/"">
  <soap:Header>
    <SHG xmlns=""http://tempuri.org/"">
      <KIKI>{MauiProgram.MauiPlatformCfgu}</KIKI>
      <SESE>{MauiProgram.MauiPlatformCfgp}</SESE>
      <Guid>{Preferences.Get("Guid", "")}</Guid>
    </SHG>
  </soap:Header>
  <soap:Body>
    <{MetotAdi} xmlns=""http://tempuri.org/"">
      {parametrelerXml}
    </{MetotAdi}>
  </soap:Body>
</soap:Envelope>";

        using (HttpClient client = new HttpClient())
        {
            var content = new StringContent(soapEnvelope, Encoding.UTF8, "text/xml");
            content.Headers.Clear();
            content.Headers.Add("Content-Type", "text/xml; charset=utf-8");
            content.Headers.Add("SOAPAction", "\"http://tempuri.org/" + MetotAdi + "\"");

            var result = client.PostAsync(serviceUrl, content).Result;
            var responseXML = result.Content.ReadAsStringAsync().Result;
            XDocument xdoc = XDocument.Parse(responseXML);

            XNamespace ns = "http://tempuri.org/";
            XElement responseElement = xdoc.Descendants(ns + MetotAdi + "Result").FirstOrDefault();
            if (responseElement != null)
            {
                // Convert.ToInt32 parses with the current culture. An empty Result element or text
                // such as 12.0 throws FormatException, and values beyond the int range throw
                // OverflowException.
                veri = Convert.ToInt32(responseElement.Value);

            }

        }
        return veri;

    }


    public static bool GetVeri_bool(string MetotAdi, Dictionary<string, object> parametreler = null)
    {
        // False is returned offline and when the Result element is missing, the same value a false
        // reply from the service gives.
        bool veri = false;
        if (!PingAt()) { return veri; }

        StringBuilder parametrelerXml = new StringBuilder();

        if (parametreler != null)
        {
            foreach (var parametre in parametreler)
            {

                if (parametre.Value is DateTime)
                {
                    parametrelerXml.AppendLine($"<{parametre.Key}>{((DateTime)parametre.Value).ToString("yyyy-MM-ddTHH:mm:ss", System.Globalization.CultureInfo.InvariantCulture)}</{parametre.Key}>");
                }



                else if (parametre.Value is DateTime?)
                {
                    DateTime? tarih = parametre.Value as DateTime?;
                    if (tarih.HasValue)
                    {
                        parametrelerXml.AppendLine($"<{parametre.Key}>{tarih.Value.ToString("yyyy-MM-ddTHH:mm:ss", System.Globalization.CultureInfo.InvariantCulture)}</{parametre.Key}>");
                    }
                    else
                    {
                        parametrelerXml.AppendLine($"<{parametre.Key}></{parametre.Key}>");
                    }
                }

                else if (parametre.Value is byte[])
                {
                    string base64String = Convert.ToBase64String((byte[])parametre.Value);
                    parametrelerXml.AppendLine($"<{parametre.Key}>{base64String}</{parametre.Key}>");
                }
                else if (parametre.Value is int[])
                {

                    parametrelerXml.AppendLine($"<{parametre.Key}>");
                    foreach (var item in (int[])parametre.Value)
                    {
                        parametrelerXml.AppendLine($"<int>{item}</int>");
                    }
                    parametrelerXml.AppendLine($"</{parametre.Key}>");
                }
                else if (parametre.Value is string[])
                {

                    parametrelerXml.AppendLine($"<{parametre.Key}>");
                    foreach (var item in (string[])parametre.Value)
                    {
                        parametrelerXml.AppendLine($"<string>{System.Security.SecurityElement.Escape(item)}</string>");
                    }
                    parametrelerXml.AppendLine($"</{parametre.Key}>");
                }
                else if (parametre.Value is bool)
                {
                    parametrelerXml.AppendLine($"<{parametre.Key}>{((bool)parametre.Value).ToString().ToLower()}</{parametre.Key}>");
                }
                else if (parametre.Value is double)
                {
                    string doubleString = ((double)parametre.Value).ToString(System.Globalization.CultureInfo.InvariantCulture);
                    parametrelerXml.AppendLine($"<{parametre.Key}>{doubleString}</{parametre.Key}>");
                }

                else if (parametre.Value is decimal)
                {
                    string decimalString = ((decimal)parametre.Value).ToString(System.Globalization.CultureInfo.InvariantCulture);
                    parametrelerXml.AppendLine($"<{parametre.Key}>{decimalString}</{parametre.Key}>");
                }
                else
                {

                    parametrelerXml.AppendLine($"<{parametre.Key}>{System.Security.SecurityElement.Escape(Convert.ToString(parametre.Value))}</{parametre.Key}>");
                }
            }



        }
        string soapEnvelope = $@"<?xml version=""1.0"" encoding=""utf-8""?>
<soap:Envelope xmlns:xsi=""http://www.w3.org/2001/XMLSchema-instance""
               xmlns:xsd=""http://www.w3.org/2001/XMLSchema""
               xmlns:soap=""http://schemas.xmlsoap.org/soap/envelope/"">
  <soap:Header>
    <SHG xmlns=""http://tempuri.org/"">
      <KIKI>{MauiProgram.MauiPlatformCfgu}</KIKI>
      <SESE>{MauiProgram.MauiPlatformCfgp}</SESE>
      <Guid>{Preferences.Get("Guid", "")}</Guid>
    </SHG>
  </soap:Header>
  <soap:Body>
    <{MetotAdi} xmlns=""http://tempuri.org/"">
      {parametrelerXml}
    </{MetotAdi}>
  </soap:Body>
</soap:Envelope>";

        using (HttpClient client = new HttpClient())
        {
            var content = new StringContent(soapEnvelope, Encoding.UTF8, "text/xml");
            content.Headers.Clear();
            content.Headers.Add("Content-Type", "text/xml; charset=utf-8");
            content.Headers.Add("SOAPAction", "\"http://tempuri.org/" + MetotAdi + "\"");

            var result = client.PostAsync(serviceUrl, content).Result;
            var responseXML = result.Content.ReadAsStringAsync().Result;
            XDocument xdoc = XDocument.Parse(responseXML);

            XNamespace ns = "http://tempuri.org/";
            XElement responseElement = xdoc.Descendants(ns + MetotAdi + "Result").FirstOrDefault();
            if (responseElement != null)
            {
                // Convert.ToBoolean accepts true or false in any letter case, with surrounding
                // whitespace. An empty element, 1 or 0 throws FormatException.
                veri = Convert.ToBoolean(responseElement.Value);

            }

        }
        return veri;

    }





    /// <summary>
    /// Builds and sends the request the same way as GetVeri_string, but reads the reply with
    /// XmlDocument and an exact XPath and returns the Result element's string children as an array.
    /// </summary>
    public static string[] GetVeri_stringdizisi(string MetotAdi, Dictionary<string, object> parametreler = null)
    {
        // The empty array is the default for offline calls and missing results, so callers can
        // iterate the value without a null check.
        string[] veri = new string[0];
        if (!PingAt()) { return veri; }

        StringBuilder parametrelerXml = new StringBuilder();

        if (parametreler != null)
        {
            foreach (var parametre in parametreler)
            {

                if (parametre.Value is DateTime)
                {
                    parametrelerXml.AppendLine($"<{parametre.Key}>{((DateTime)parametre.Value).ToString("yyyy-MM-ddTHH:mm:ss", System.Globalization.CultureInfo.InvariantCulture)}</{parametre.Key}>");
                }



                else if (parametre.Value is DateTime?)
                {
                    DateTime? tarih = parametre.Value as DateTime?;
                    if (tarih.HasValue)
                    {
                        parametrelerXml.AppendLine($"<{parametre.Key}>{tarih.Value.ToString("yyyy-MM-ddTHH:mm:ss", System.Globalization.CultureInfo.InvariantCulture)}</{parametre.Key}>");
                    }
                    else
                    {
                        parametrelerXml.AppendLine($"<{parametre.Key}></{parametre.Key}>");
                    }
                }

                else if (parametre.Value is byte[])
                {
                    string base64String = Convert.ToBase64String((byte[])parametre.Value);
                    parametrelerXml.AppendLine($"<{parametre.Key}>{base64String}</{parametre.Key}>");
                }
                else if (parametre.Value is int[])
                {

                    parametrelerXml.AppendLine($"<{parametre.Key}>");
                    foreach (var item in (int[])parametre.Value)
                    {
                        parametrelerXml.AppendLine($"<int>{item}</int>");
                    }
                    parametrelerXml.AppendLine($"</{parametre.Key}>");
                }
                else if (parametre.Value is string[])
                {

                    parametrelerXml.AppendLine($"<{parametre.Key}>");
                    foreach (var item in (string[])parametre.Value)
                    {
                        parametrelerXml.AppendLine($"<string>{System.Security.SecurityElement.Escape(item)}</string>");
                    }
                    parametrelerXml.AppendLine($"</{parametre.Key}>");
                }
                else if (parametre.Value is bool)
                {
                    parametrelerXml.AppendLine($"<{parametre.Key}>{((bool)parametre.Value).ToString().ToLower()}</{parametre.Key}>");
                }
                else if (parametre.Value is double)
                {
                    string doubleString = ((double)parametre.Value).ToString(System.Globalization.CultureInfo.InvariantCulture);
                    parametrelerXml.AppendLine($"<{parametre.Key}>{doubleString}</{parametre.Key}>");
                }

                else if (parametre.Value is decimal)
                {
                    string decimalString = ((decimal)parametre.Value).ToString(System.Globalization.CultureInfo.InvariantCulture);
                    parametrelerXml.AppendLine($"<{parametre.Key}>{decimalString}</{parametre.Key}>");
                }
                else
                {

                    parametrelerXml.AppendLine($"<{parametre.Key}>{System.Security.SecurityElement.Escape(Convert.ToString(parametre.Value))}</{parametre.Key}>");
                }
            }



        }
        string soapEnvelope = $@"<?xml version=""1.0"" encoding=""utf-8""?>
<soap:Envelope xmlns:xsi=""http://www.w3.org/2001/XMLSchema-instance""
               xmlns:xsd=""http://www.w3.org/2001/XMLSchema""
               xmlns:soap=""http://schemas.xmlsoap.org/soap/envelope/"">
  <soap:Header>
    <SHG xmlns=""http://tempuri.org/"">
      <KIKI>{MauiProgram.MauiPlatformCfgu}</KIKI>
      <SESE>{MauiProgram.MauiPlatformCfgp}</SESE>
      <Guid>{Preferences.Get("Guid", "")}</Guid>
    </SHG>
  </soap:Header>
  <soap:Body>
    <{MetotAdi} xmlns=""http://tempuri.org/"">
      {parametrelerXml}
    </{MetotAdi}>
  </soap:Body>
</soap:Envelope>";

        using (HttpClient client = new HttpClient())
        {
            var content = new StringContent(soapEnvelope, Encoding.UTF8, "text/xml");
            content.Headers.Clear();
            content.Headers.Add("Content-Type", "text/xml; charset=utf-8");
            content.Headers.Add("SOAPAction", "\"http://tempuri.org/" + MetotAdi + "\"");

            var result = client.PostAsync(serviceUrl, content).Result;
            var responseXML = result.Content.ReadAsStringAsync().Result;
            // Characters that are illegal in XML are removed first, because XmlDocument.LoadXml
            // rejects them and a single bad character in server data would otherwise fail the
            // whole call. Both halves of a surrogate pair (an emoji, say) are kept.
            string cleanXml = new string(responseXML.Where((c, i) => XmlConvert.IsXmlChar(c) || char.IsSurrogatePair(responseXML, i) || (i > 0 && char.IsSurrogatePair(responseXML, i - 1))).ToArray());

            // LoadXml still throws XmlException if the cleaned text is not well-formed, for
            // example when the body is an HTML error page.
            var doc = new XmlDocument();
            doc.LoadXml(cleanXml);

            var nsmgr = new XmlNamespaceManager(doc.NameTable);
            nsmgr.AddNamespace("soap", "http://schemas.xmlsoap.org/soap/envelope/");
            nsmgr.AddNamespace("ns", "http://tempuri.org/");


            // Unlike the lookup in the other three GetVeri_ methods, this path is fixed: Body,
            // then the MetotAdi Response element, then the MetotAdi Result element, all in their
            // namespaces. A Result element placed anywhere else is not found.
            var resultNode = doc.SelectSingleNode("//soap:Body/ns:" + MetotAdi + "Response/ns:" + MetotAdi + "Result", nsmgr);
            // Only direct children whose name is exactly string are kept, each reduced to its
            // text. So <string>a</string><string>b</string> gives {"a", "b"}, and an empty Result
            // element gives an empty array.
            if (resultNode != null)
            {
                // Result node'un alt düğümlerini serialize edip string array'e çevirelim
                veri = resultNode.ChildNodes
                    .OfType<XmlNode>()
                    .Where(n => n.Name == "string")
                    .Select(n => n.InnerText)
                    .ToArray();

            }
            else
            {
                // A missing result is only written to the console; the method still returns the
                // empty array and does not throw.
                Console.WriteLine("Result node bulunamadı.");
            }


        }
        return veri;

    }

    /// <summary>
    /// Sends an e-mail address and an id to the operation of the same name and returns the text of
    /// its reply.
    /// </summary>
    internal static string DekontEPostaGonder(string GelenEPosta, string GelenCekimId)
    {
        return GetVeri_string("DekontEPostaGonder", new Dictionary<string, object> { { "GelenEPosta", GelenEPosta }, { "GelenCekimId", GelenCekimId }
 }); ;
    }

    /// <summary>
    /// Takes the same two-argument shape, but decodes the reply as a boolean, so an offline call or
    /// a missing result reads as false.
    /// </summary>
    internal static bool DekontSMSGonder(string GelenTelefonNo, string GelenCekimId)
    {
        return GetVeri_bool("DekontSMSGonder", new Dictionary<string, object> { { "GelenTelefonNo", GelenTelefonNo }, { "GelenCekimId", GelenCekimId }
 }); ;
    }

    /// <summary>
    /// The DateTime argument goes through the date branch of the serialiser, so fractional seconds
    /// are lost before the service sees it.
    /// </summary>
    internal static int YF_HesaplaKacGun(DateTime OtoparkGiris_TarihSaat)
    {
        return GetVeri_int("YF_HesaplaKacGun", new Dictionary<string, object> { { "OtoparkGiris_TarihSaat", OtoparkGiris_TarihSaat }
 }); ;
    }

    /// <summary>
    /// Both IP helpers return 0 when offline, which cannot be told apart from a zero sent by the
    /// server.
    /// </summary>
    internal static int YF_IPBanVarMi(string IP)
    {
        return GetVeri_int("YF_IPBanVarMi", new Dictionary<string, object> { { "IP", IP }
 }); ;
    }

    internal static int YF_IPSorguSayisi(string IP)
    {
        return GetVeri_int("YF_IPSorguSayisi", new Dictionary<string, object> { { "IP", IP }
 }); ;
    }

    /// <summary>
    /// Versiyon is an int and is sent through the default branch as plain digits. The other nine
    /// arguments are escaped strings, and null arguments are sent as empty elements.
    /// </summary>
    internal static int Log_VatandasLogOdeme(string Platform, string IMEIveyaSIM, string Token, int Versiyon, string TlfNo, string MarkaModel, string IP, string CekimId, string Plaka, string KKSon4)
    {
        return GetVeri_int("Log_VatandasLogOdeme", new Dictionary<string, object> { { "Platform", Platform }, { "IMEIveyaSIM", IMEIveyaSIM }, { "Token", Token }, { "Versiyon", Versiyon }, { "TlfNo", TlfNo }, { "MarkaModel", MarkaModel }, { "IP", IP }, { "CekimId", CekimId }, { "Plaka", Plaka }, { "KKSon4", KKSon4 }
 }); ;
    }

    internal static string YF_CekimTuruYuzdeligi(string TurAdi)
    {
        return GetVeri_string("YF_CekimTuruYuzdeligi", new Dictionary<string, object> { { "TurAdi", TurAdi }
 }); ;
    }

    internal static string YF_BuTurunNormalFiyati(string CinsAdi)
    {
        return GetVeri_string("YF_BuTurunNormalFiyati", new Dictionary<string, object> { { "CinsAdi", CinsAdi }
 }); ;
    }

    internal static string YF_BuTurunHacizliFiyati(string CinsAdi)
    {
        return GetVeri_string("YF_BuTurunHacizliFiyati", new Dictionary<string, object> { { "CinsAdi", CinsAdi }
 }); ;
    }

    /// <summary>
    /// SecilenTarih is a DateTime here and is sent in the yyyy-MM-ddTHH:mm:ss form, unlike
    /// Get_CekimBilgisi, whose date is a string that is escaped and sent as given.
    /// </summary>
    internal static string YF_AracinCekimTurunuGetir(DateTime SecilenTarih, string Plaka)
    {
        return GetVeri_string("YF_AracinCekimTurunuGetir", new Dictionary<string, object> { { "SecilenTarih", SecilenTarih }, { "Plaka", Plaka }
 }); ;
    }

    internal static string Log_Hata(string GelenMesaj, string GelenIP)
    {
        return GetVeri_string("Log_Hata", new Dictionary<string, object> { { "GelenMesaj", GelenMesaj }, { "GelenIP", GelenIP }
 }); ;
    }

    internal static string Insert_BizeYazin(string G_CekimId, string AdSoyad, string G_TelefonNo, string G_EPosta, string Mesaj)
    {
        return GetVeri_string("Insert_BizeYazin", new Dictionary<string, object> { { "G_CekimId", G_CekimId }, { "AdSoyad", AdSoyad }, { "G_TelefonNo", G_TelefonNo }, { "G_EPosta", G_EPosta }, { "Mesaj", Mesaj }
 }); ;
    }

    internal static string Insert_DestekTalebi(string Aciklama, string KullaniciKodu)
    {
        return GetVeri_string("Insert_DestekTalebi", new Dictionary<string, object> { { "Aciklama", Aciklama }, { "KullaniciKodu", KullaniciKodu }
 }); ;
    }

    internal static string Log_VatandasLogMobil(string Platform, string IMEIveyaSIM, string Token, int Versiyon, string TlfNo, string MarkaModel, string IP)
    {
        return GetVeri_string("Log_VatandasLogMobil", new Dictionary<string, object> { { "Platform", Platform }, { "IMEIveyaSIM", IMEIveyaSIM }, { "Token", Token }, { "Versiyon", Versiyon }, { "TlfNo", TlfNo }, { "MarkaModel", MarkaModel }, { "IP", IP }
 }); ;
    }

    internal static string Log_VatandasLogAracSorgu(string Platform, string IMEIveyaSIM, string Token, int Versiyon, string TlfNo, string MarkaModel, string IP, string CekimTuru, string YazilanPlaka, string YazilanSasiNo)
    {
        return GetVeri_string("Log_VatandasLogAracSorgu", new Dictionary<string, object> { { "Platform", Platform }, { "IMEIveyaSIM", IMEIveyaSIM }, { "Token", Token }, { "Versiyon", Versiyon }, { "TlfNo", TlfNo }, { "MarkaModel", MarkaModel }, { "IP", IP }, { "CekimTuru", CekimTuru }, { "YazilanPlaka", YazilanPlaka }, { "YazilanSasiNo", YazilanSasiNo }
 }); ;
    }

    internal static string Log_VatandasLogOdemeBasarili(string LogOdemeId)
    {
        return GetVeri_string("Log_VatandasLogOdemeBasarili", new Dictionary<string, object> { { "LogOdemeId", LogOdemeId }
 }); ;
    }

    internal static string Log_VatandasLogOdemeHata(string GelenHataKodu, string GelenHata, string LogOdemeId)
    {
        return GetVeri_string("Log_VatandasLogOdemeHata", new Dictionary<string, object> { { "GelenHataKodu", GelenHataKodu }, { "GelenHata", GelenHata }, { "LogOdemeId", LogOdemeId }
 }); ;
    }

    /// <summary>
    /// The date comes in as a caller-formatted string, so no date conversion happens on this side.
    /// </summary>
    internal static string[] Get_CekimBilgisi(string SecilenTarih, string YazilanPlaka)
    {
        return GetVeri_stringdizisi("Get_CekimBilgisi", new Dictionary<string, object> { { "SecilenTarih", SecilenTarih }, { "YazilanPlaka", YazilanPlaka }
 }); ;
    }

    internal static string[] Get_CekimBilgisiMen(string YazilanPlaka, string YazilanSasiNo)
    {
        return GetVeri_stringdizisi("Get_CekimBilgisiMen", new Dictionary<string, object> { { "YazilanPlaka", YazilanPlaka }, { "YazilanSasiNo", YazilanSasiNo }
 }); ;
    }

    /// <summary>
    /// Operations without arguments pass no dictionary, so the request body holds an empty
    /// operation element.
    /// </summary>
    internal static string[] Get_OdemeHataKodlari()
    {
        return GetVeri_stringdizisi("Get_OdemeHataKodlari");
    }

    internal static string[] Get_Duyurular()
    {
        return GetVeri_stringdizisi("Get_Duyurular");
    }

    internal static string[] Get_iOSGirisDoldur()
    {
        return GetVeri_stringdizisi("Get_iOSGirisDoldur");
    }

    internal static string[] Get_AndroidGirisDoldur()
    {
        return GetVeri_stringdizisi("Get_AndroidGirisDoldur");
    }

    internal static string[] Get_AcilisAyarDoldur()
    {
        return GetVeri_stringdizisi("Get_AcilisAyarDoldur");
    }

    /// <summary>
    /// Each v2 logging wrapper sends the same seven fields as Log_VatandasLogMobil and differs from
    /// it only in the operation name.
    /// </summary>
    internal static string Log_VatandasLogTrafikSigorta_v2(string Platform, string IMEIveyaSIM, string Token, int Versiyon, string TlfNo, string MarkaModel, string IP)
    {
        return GetVeri_string("Log_VatandasLogTrafikSigorta_v2", new Dictionary<string, object> { { "Platform", Platform }, { "IMEIveyaSIM", IMEIveyaSIM }, { "Token", Token }, { "Versiyon", Versiyon }, { "TlfNo", TlfNo }, { "MarkaModel", MarkaModel }, { "IP", IP }
 }); ;
    }

    internal static string Log_VatandasLogKasko_v2(string Platform, string IMEIveyaSIM, string Token, int Versiyon, string TlfNo, string MarkaModel, string IP)
    {
        return GetVeri_string("Log_VatandasLogKasko_v2", new Dictionary<string, object> { { "Platform", Platform }, { "IMEIveyaSIM", IMEIveyaSIM }, { "Token", Token }, { "Versiyon", Versiyon }, { "TlfNo", TlfNo }, { "MarkaModel", MarkaModel }, { "IP", IP }
 }); ;
    }

}


/// <summary>
/// Holds a string helper that does not depend on the service calls above.
/// </summary>
public static class ExtensionManager
{
    /// <summary>
    /// Returns true when the text parses as a 64-bit integer under the current culture's integer
    /// rules. Surrounding whitespace and a leading sign are allowed, so " -42 " passes, while 12.5,
    /// an empty string, null and values beyond long's range return false.
    /// </summary>
    public static bool IsNumeric(this string value)
    {
        return long.TryParse(value, out _);
    }
}
