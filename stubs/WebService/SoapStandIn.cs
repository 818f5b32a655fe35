// Stand-in of the app's SOAP 1.1 web service, which cannot be had here: answers the app's methods on loopback from veri.json.
using System.Globalization;
using System.Net;
using System.Net.Sockets;
using System.Text;
using System.Text.Json;
using System.Xml.Linq;

namespace PelvaVik.WebService;

public class Cagri
{
    public string Method;
    public Dictionary<string, string> Parameters;
    public string Result;
    public DateTime Time;
}

public class SoapStandIn : IDisposable
{
    static readonly XNamespace Soap = "http://schemas.xmlsoap.org/soap/envelope/";
    static readonly XNamespace Tns = "http://tempuri.org/";
    static readonly CultureInfo Inv = CultureInfo.InvariantCulture;
    static readonly string[] MenTurleri = { "Diğer Men", "Yakalamalı" };

    HttpListener listener;
    int sonOdemeId;
    readonly Dictionary<int, int> odemeler = new(); // payment id -> CekimId

    public Veri Data { get; }
    public List<Cagri> Calls { get; } = new();
    public string Url { get; private set; }

    public SoapStandIn(string dataFile = null)
    {
        dataFile ??= Path.Combine(AppContext.BaseDirectory, "veri.json");
        var secenek = new JsonSerializerOptions { PropertyNameCaseInsensitive = true, ReadCommentHandling = JsonCommentHandling.Skip, AllowTrailingCommas = true };
        Data = JsonSerializer.Deserialize<Veri>(File.ReadAllText(dataFile), secenek);
    }

    public void Start(int port)
    {
        if (port == 0)
        {
            var tcp = new TcpListener(IPAddress.Loopback, 0);
            tcp.Start();
            port = ((IPEndPoint)tcp.LocalEndpoint).Port;
            tcp.Stop();
        }
        Url = $"http://127.0.0.1:{port}/";
        listener = new HttpListener();
        listener.Prefixes.Add(Url);
        listener.Start();
        Task.Run(Dinle);
    }

    public void Dispose()
    {
        try { listener?.Close(); } catch (ObjectDisposedException) { }
    }

    async Task Dinle()
    {
        while (listener.IsListening)
        {
            HttpListenerContext ctx;
            try { ctx = await listener.GetContextAsync(); }
            catch (Exception) { return; }
            _ = Task.Run(() => Isle(ctx));
        }
    }

    void Isle(HttpListenerContext ctx)
    {
        int durum = 200;
        XElement govde;
        try
        {
            string istek;
            using (var okuyucu = new StreamReader(ctx.Request.InputStream, Encoding.UTF8)) istek = okuyucu.ReadToEnd();
            var metot = XDocument.Parse(istek).Root?.Element(Soap + "Body")?.Elements().FirstOrDefault();
            string ad = metot?.Name.LocalName ?? ctx.Request.Headers["SOAPAction"]?.Trim('"').Split('/').Last();
            var p = new Dictionary<string, string>(StringComparer.OrdinalIgnoreCase);
            foreach (var e in metot?.Elements() ?? Enumerable.Empty<XElement>())
                p[e.Name.LocalName] = e.HasElements ? string.Join("|", e.Elements().Select(x => x.Value)) : e.Value;
            object sonuc;
            lock (Calls)
            {
                sonuc = Calistir(ad, k => p.TryGetValue(k, out var d) ? d : "");
                string yazi = sonuc switch
                {
                    null => "FAULT: unknown method",
                    string[] dizi => string.Join("|", dizi),
                    bool b => b ? "true" : "false",
                    _ => Convert.ToString(sonuc, Inv),
                };
                Calls.Add(new Cagri { Method = ad, Parameters = p, Result = yazi, Time = DateTime.Now });
                Console.WriteLine($"[WS] {ad}({string.Join(", ", p.Select(x => x.Key + "=" + x.Value))}) -> {yazi}");
            }
            if (sonuc == null)
            {
                durum = 500;
                govde = Hata("soap:Client", $"Server did not recognize the value of HTTP Header SOAPAction: http://tempuri.org/{ad}.");
            }
            else
            {
                object icerik = sonuc is string[] s ? s.Select(x => new XElement(Tns + "string", x ?? "")) : sonuc;
                govde = new XElement(Tns + ad + "Response", new XAttribute("xmlns", Tns.NamespaceName), new XElement(Tns + ad + "Result", icerik));
            }
        }
        catch (Exception ex)
        {
            durum = 500;
            govde = Hata(ex is System.Xml.XmlException || ex is FormatException ? "soap:Client" : "soap:Server", ex.Message);
            Console.WriteLine($"[WS] FAULT: {ex.Message}");
        }
        var zarf = new XElement(Soap + "Envelope",
            new XAttribute(XNamespace.Xmlns + "soap", Soap.NamespaceName),
            new XAttribute(XNamespace.Xmlns + "xsi", "http://www.w3.org/2001/XMLSchema-instance"),
            new XAttribute(XNamespace.Xmlns + "xsd", "http://www.w3.org/2001/XMLSchema"),
            new XElement(Soap + "Body", govde));
        byte[] bayt = new UTF8Encoding(false).GetBytes("<?xml version=\"1.0\" encoding=\"utf-8\"?>" + zarf.ToString(SaveOptions.DisableFormatting));
        try
        {
            ctx.Response.StatusCode = durum;
            ctx.Response.ContentType = "text/xml; charset=utf-8";
            ctx.Response.ContentLength64 = bayt.Length;
            ctx.Response.OutputStream.Write(bayt);
            ctx.Response.Close();
        }
        catch (Exception) { }
    }

    static XElement Hata(string kod, string mesaj) =>
        new XElement(Soap + "Fault", new XElement("faultcode", kod), new XElement("faultstring", mesaj), new XElement("detail"));

    // Runs one method; null when the method is unknown. The caller holds the lock on Calls.
    object Calistir(string ad, Func<string, string> p)
    {
        var v = Data;
        switch (ad)
        {
            case "Get_AndroidGirisDoldur": return new[] { "1", v.Android.SonVersiyon, v.Android.Zorunlu };
            case "Get_iOSGirisDoldur": return new[] { "1", v.IOS.SonVersiyon, v.IOS.Zorunlu };
            case "Get_AcilisAyarDoldur":
                var a = v.Ayarlar;
                return new[] { "1", a.FotoArsivAdresi, a.FotografAcik, a.HaritaAcik, a.OdemeAcik, a.GunlukIpSorguLimiti, a.SorguAcik,
                    a.MenFormAcik, a.CekiciUcreti, a.TrafikSigortaAcik, a.TrafikSigortaUrl, a.KaskoAcik, a.KaskoUrl };
            case "YF_IPBanVarMi": return v.YasakliIpler.Contains(p("IP").Trim()) ? 1 : 0;
            case "YF_IPSorguSayisi":
                return Calls.Count(c => c.Method == "Log_VatandasLogAracSorgu" && c.Time.Date == DateTime.Today
                    && c.Parameters.TryGetValue("IP", out var ip) && ip == p("IP"));
            case "YF_AracinCekimTurunuGetir":
                var gun = TarihOku(p("SecilenTarih")) ?? throw new FormatException("SecilenTarih is not a valid DateTime.");
                return v.Kayitlar.FirstOrDefault(k => Ayni(k.Plaka, p("Plaka")) && k.CekimTarihSaat.Date == gun.Date)?.CekimTuru ?? "";
            case "Get_CekimBilgisi":
                var t = TarihOku(p("SecilenTarih"));
                var c = v.Kayitlar.FirstOrDefault(k => !MenTurleri.Contains(k.CekimTuru) && Ayni(k.Plaka, p("YazilanPlaka")) && k.CekimTarihSaat.Date == t?.Date);
                return c == null ? Array.Empty<string>() : new[] { "1", c.CekimId.ToString(Inv), c.BirimAdi, c.CekiciOdemeAcikMi, Yaz(c.CekimTarihSaat),
                    Yaz(c.OtoparkGirisTarihSaat), c.CekimSebebi, c.CekimCinsi, c.CekimTuru, c.OtoparkAdi, c.OtoparkId.ToString(Inv), c.OtoparkAdresi,
                    c.OtoparkTelefon, c.OtoparkEnlem, c.OtoparkBoylam, c.OdemeReferansNo, c.OdemeTelefonNo, c.OdemeEPosta };
            case "Get_CekimBilgisiMen":
                var m = v.Kayitlar.FirstOrDefault(k => MenTurleri.Contains(k.CekimTuru) && Ayni(k.Plaka, p("YazilanPlaka")) && Ayni(k.SasiNo, p("YazilanSasiNo")));
                return m == null ? Array.Empty<string>() : new[] { "1", m.CekimId.ToString(Inv), m.BirimAdi, Yaz(m.CekimTarihSaat), m.CekimSebebi,
                    m.MenBirimAdres, m.MenBirimTelefonNo, m.BirimEnlem, m.BirimBoylam, m.OdemeReferansNo };
            case "YF_CekimTuruYuzdeligi": return Bul(v.TurYuzdeleri, p("TurAdi")) ?? "0";
            case "YF_BuTurunNormalFiyati": return Bul(v.Fiyatlar, p("CinsAdi"))?.Normal ?? "0";
            case "YF_BuTurunHacizliFiyati": return Bul(v.Fiyatlar, p("CinsAdi"))?.Hacizli ?? "0";
            case "YF_HesaplaKacGun":
                var giris = TarihOku(p("OtoparkGiris_TarihSaat")) ?? throw new FormatException("OtoparkGiris_TarihSaat is not a valid DateTime.");
                return (DateTime.Today - giris.Date).Days + 1;
            case "Log_VatandasLogMobil":
            case "Log_VatandasLogAracSorgu":
            case "Log_VatandasLogTrafikSigorta_v2":
            case "Log_VatandasLogKasko_v2":
            case "Log_Hata":
            case "Log_VatandasLogOdemeHata":
                return "Başarılı";
            case "Log_VatandasLogOdeme":
                odemeler[++sonOdemeId] = int.TryParse(p("CekimId"), out var cid) ? cid : 0;
                return sonOdemeId;
            case "Log_VatandasLogOdemeBasarili":
                if (!int.TryParse(p("LogOdemeId"), out var oid) || !odemeler.TryGetValue(oid, out var odenen)) return "Hata";
                var o = v.Kayitlar.FirstOrDefault(k => k.CekimId == odenen);
                if (o == null) return "Hata";
                o.OdemeReferansNo = $"REF{oid}{DateTime.Now:HHmmss}";
                return "Başarılı";
            case "DekontSMSGonder": return Odendi(p("GelenCekimId"));
            case "DekontEPostaGonder": return Odendi(p("GelenCekimId")) ? "E-posta gönderilmiştir" : "Kayıt bulunamadı veya ödeme yapılmamış";
            case "Insert_BizeYazin": return string.IsNullOrWhiteSpace(p("Mesaj")) ? "Hata" : "Başarılı";
            case "Insert_DestekTalebi": return string.IsNullOrWhiteSpace(p("Aciklama")) ? "Hata" : "Başarılı";
            case "Get_Duyurular":
                return v.Duyurular.SelectMany(d => new[] { Yaz(d.Tarih), d.Tur, d.Mesaj }).Prepend(v.Duyurular.Count.ToString(Inv)).ToArray();
            case "Get_OdemeHataKodlari":
                return v.OdemeHataKodlari.SelectMany(h => new[] { h.Kod, h.Aciklama }).Prepend(v.OdemeHataKodlari.Count.ToString(Inv)).ToArray();
            default: return null;
        }
    }

    bool Odendi(string cekimId) =>
        Data.Kayitlar.Any(k => k.CekimId.ToString(Inv) == cekimId?.Trim() && !string.IsNullOrEmpty(k.OdemeReferansNo));

    static bool Ayni(string a, string b) => Duz(a) == Duz(b);

    static string Duz(string s) => (s ?? "").Replace(" ", "").ToUpperInvariant();

    static T Bul<T>(Dictionary<string, T> sozluk, string anahtar) =>
        sozluk.FirstOrDefault(x => string.Equals(x.Key, anahtar?.Trim(), StringComparison.OrdinalIgnoreCase)).Value;

    static string Yaz(DateTime? t) => t?.ToString("dd.MM.yyyy HH:mm:ss", Inv) ?? "";

    // Reads "yyyy-MM-ddTHH:mm:ss" (DateTime parameters) or Turkish "dd.MM.yyyy[ HH:mm:ss]"; null when neither.
    static DateTime? TarihOku(string s)
    {
        string[] bicimler = { "yyyy-MM-ddTHH:mm:ss", "yyyy-MM-dd", "dd.MM.yyyy", "dd.MM.yyyy HH:mm:ss", "d.M.yyyy", "d.M.yyyy HH:mm:ss" };
        if (DateTime.TryParseExact(s?.Trim(), bicimler, Inv, DateTimeStyles.None, out var t)) return t;
        return DateTime.TryParse(s, Inv, DateTimeStyles.None, out t) ? t : null;
    }
}
