using System.Text;
using System.Text.RegularExpressions;
using PelvaVik.Phone;
using PelvaVik.WebService;
using Xunit;

[assembly: CollectionBehavior(DisableTestParallelization = true)]

namespace PelvaVik.Tests;

/// <summary>
/// The app started as its start program starts it, on a fresh web service stand-in in this process
/// (always on the same loopback port, since WS reads its address once). What the phone prints is
/// read back as the screen.
/// </summary>
public sealed class Uygulama : IDisposable
{
    static int port;
    readonly StringBuilder cikti = new();
    readonly TextWriter eskiCikti = Console.Out;
    readonly Telefon telefon = new();

    public SoapStandIn Servis { get; } = new();

    public Uygulama(Action<Veri> veri = null, bool ios = false, bool internetVar = true)
    {
        Servis.Start(port);
        if (port == 0)
        {
            port = new Uri(Servis.Url).Port;
            Environment.SetEnvironmentVariable("PELVAVIK_WS", Servis.Url);
        }
        veri?.Invoke(Servis.Data);
        Console.SetOut(TextWriter.Synchronized(new StringWriter(cikti)));
        telefon.Baslat(ios, internetVar);
    }

    /// <summary>Everything printed since the start.</summary>
    public string Tumu { get { lock (cikti) return cikti.ToString(); } }

    /// <summary>The screen printed last.</summary>
    public string Ekran => Tumu[(Tumu.LastIndexOf("────") + 4)..];

    /// <summary>Types a command and returns what the phone printed for it.</summary>
    public string Yap(string komut)
    {
        int bas = Tumu.Length;
        telefon.Komut(komut);
        return Tumu[bas..];
    }

    /// <summary>The number of the n-th numbered element on screen whose line holds the text.</summary>
    public int No(string metin, int kacinci = 1) =>
        int.Parse(Regex.Matches(Ekran, @"^\[(\d+)\] .*" + Regex.Escape(metin) + ".*$", RegexOptions.Multiline)[kacinci - 1].Groups[1].Value);

    public string Dokun(string metin, int kacinci = 1) => Yap("tap " + No(metin, kacinci));

    public string Yaz(string metin, string yazi, int kacinci = 1) => Yap($"type {No(metin, kacinci)} {yazi}");

    /// <summary>Fills the query page (plate, date, the code shown) and taps the query.</summary>
    public string Sorgula(string plaka, DateTime tarih, string kod = null)
    {
        Yaz("input:", plaka);
        Yap($"date {No("date:")} {tarih:dd.MM.yyyy}");
        Yaz("input:", kod ?? Regex.Match(Ekran, @"DOĞRULAMA KODU\n(\d{4})").Groups[1].Value, 2);
        return Dokun("Araç Çekim Sorgula");
    }

    /// <summary>Opens the payment form of the unpaid record 34ABC123 and fills it with a valid card.</summary>
    public void OdemeFormunuDoldur()
    {
        Sorgula("34ABC123", new DateTime(2026, 12, 1));
        Dokun("ÇEKİCİ ÜCRETİNİ ÖDE");
        Yaz("Adı Soyadı", "Ali Veli");
        Yaz("Kart Numarası", "4111222233334444");
        Yaz("SKT", "0427");
        Yaz("3 hane", "123");
        Yaz("Telefon No", "321234567");
    }

    public List<Cagri> Cagrilar(string metot)
    {
        lock (Servis.Calls) return Servis.Calls.Where(c => c.Method == metot).ToList();
    }

    public void Dispose()
    {
        Console.SetOut(eskiCikti);
        Servis.Dispose();
    }
}
