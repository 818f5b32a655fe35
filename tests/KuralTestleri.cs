using System.Globalization;
using System.Reflection;
using PelvaVik.Phone;
using Xunit;

namespace PelvaVik.Tests;

/// <summary>The rules, branches and error paths that the jobs rest on.</summary>
public class KuralTestleri
{
    /// <summary>
    /// The fixed query date; Sorgula types it as dd.MM.yyyy into the date field.
    /// </summary>
    static readonly DateTime Gun1 = new(2026, 12, 1);

    [Fact]
    public void SorguSayfasininKontrolleri()
    {
        // The limit is set to "1". The empty-result and banned attempts below do not use it up,
        // since the later successful query still goes through, while the one after it hits the
        // limit.
        using (var app = new Uygulama(v => v.Ayarlar.GunlukIpSorguLimiti = "1"))
        {
            Assert.Contains("ALERT: Lütfen sorgulama yapacağınız plakayı yazın", app.Dokun("Araç Çekim Sorgula"));
            app.Yaz("input:", "34ABC123");
            Assert.Contains("ALERT: Lütfen doğrulama kodunu yazın", app.Dokun("Araç Çekim Sorgula"));
            // "0000" is passed in place of the code read off the screen and is expected to be
            // rejected.
            Assert.Contains("ALERT: Doğrulama kodunu hatalı girdiniz!", app.Sorgula("34ABC123", Gun1, "0000"));
            // None of the three rejections reached a YF_ service method, so these checks run on
            // the phone before any service lookup.
            Assert.DoesNotContain(app.Servis.Calls, c => c.Method.StartsWith("YF_"));

            Assert.Contains("ALERT: Seçilen tarihte 99ZZZ999 plakalı araca ait çekim bilgisi bulunmamaktadır", app.Sorgula("99ZZZ999", Gun1));
            Assert.Equal("KayitBos", Assert.Single(app.Cagrilar("Log_VatandasLogAracSorgu")).Parameters["CekimTuru"]);

            // The phone's IP is read from its first mobile log. Adding it to the banned list
            // blocks the next query, and removing it afterwards lets the following query succeed.
            string ip = app.Cagrilar("Log_VatandasLogMobil")[0].Parameters["IP"];
            app.Servis.Data.YasakliIpler.Add(ip);
            Assert.Contains("ALERT: İşlem yapmanız sistem tarafından engellendi!", app.Sorgula("34ABC123", Gun1));
            app.Servis.Data.YasakliIpler.Remove(ip);

            Assert.Contains("SORGU SONUCU EKRANI", app.Sorgula("34ABC123", Gun1));
            // Going back returns to the query page, so Sorgula can find its inputs again.
            app.Yap("back");
            Assert.Contains("ALERT: İşleminize devam edilemiyor Günlük Sorgu Limitini aştınız!", app.Sorgula("34ABC123", Gun1));
        }
        using (var app = new Uygulama(v => v.Ayarlar.SorguAcik = "Hayır"))
        {
            Assert.Contains("ALERT: Şuan için Araç Sorgulama Hizmeti verilmemektedir", app.Sorgula("34ABC123", Gun1));
            // With the service closed, no ban check is called, so the open/closed setting is
            // checked first.
            Assert.Empty(app.Cagrilar("YF_IPBanVarMi"));
        }
    }

    [Fact]
    public void OtoparkUcretiCekimTurunuGore()
    {
        using var app = new Uygulama();
        var sayfa = new AracSorgu();
        // The fee method is private, so it is reached by reflection on a page built directly
        // rather than through the screen.
        var hesapla = typeof(AracSorgu).GetMethod("OtoparkUcretiHesapla", BindingFlags.NonPublic | BindingFlags.Instance);
        decimal Ucret(string cins, string tur) => (decimal)hesapla.Invoke(sayfa, new object[] { cins, tur, DateTime.Today.AddDays(-2).AddHours(10) });
        // 3 × 150.50 = 451.50 for a car under "Diğer Men", doubled to 903.00 under "Yakalamalı". A
        // "Kamyonet" under "Genel Güvenlik" pays nothing.
        Assert.Equal(3 * 150.50m, Ucret("Otomobil", "Diğer Men"));
        Assert.Equal(3 * 301.00m, Ucret("Otomobil", "Yakalamalı"));
        Assert.Equal(0m, Ucret("Kamyonet", "Genel Güvenlik"));
    }

    [Fact]
    public void KartNumarasiDorderliGruplanir()
    {
        using var app = new Uygulama();
        app.OdemeFormunuDoldur();
        // Letters are dropped, digits are grouped in fours, and input stops at 16 digits, so the
        // 17th digit "5" never shows.
        foreach (var (yazilan, gorunen) in new[] { ("4111a", "4111"), ("41112", "4111 2"), ("411122223", "4111 2222 3"), ("4111222233334", "4111 2222 3333 4"), ("41112222333344445", "4111 2222 3333 4444") })
            Assert.Contains("input (Kart Numarası): " + gorunen + "\n", app.Yaz("Kart Numarası", yazilan));
        // Fifteen digits are shown but refused when the payment is tapped.
        app.Yaz("Kart Numarası", "411122223333444");
        Assert.Contains("ALERT: 16 haneli Kart numarası yazınız", app.Dokun("Ödeme Yap"));
    }

    [Fact]
    public void SonKullanmaVeTelefonMaskeKontrolleri()
    {
        using var app = new Uygulama();
        app.OdemeFormunuDoldur();
        // Two-digit years are shown with a leading 20. Month 00 is shown as typed but refused on
        // payment.
        Assert.Contains("input (SKT Ay / Yıl): 00 / 2000", app.Yaz("SKT", "0000"));
        Assert.Contains("ALERT: Son Kul. Tarihi yazınız", app.Dokun("Ödeme Yap"));
        // The slash is ignored, so "04/27" becomes 04 / 2027.
        Assert.Contains("input (SKT Ay / Yıl): 04 / 2027", app.Yaz("SKT", "04/27"));
        // The mask fixes the leading 5, so nine digits fill it; nine zeros are still refused.
        Assert.Contains("input (Telefon No): (5__) ___ __ __", app.Yaz("Telefon No", ""));
        Assert.Contains("ALERT: Geçerli telefon numarası yazınız", app.Dokun("Ödeme Yap"));
        app.Yaz("Telefon No", "000000000");
        Assert.Contains("ALERT: Geçerli telefon numarası yazınız", app.Dokun("Ödeme Yap"));
        // Validation failures stop before any payment log is written.
        Assert.Empty(app.Cagrilar("Log_VatandasLogOdeme"));

        app.Yap("back");
        app.Yap("back");
        // This plate's result offers a receipt, from which SMS sending is reached.
        app.Sorgula("06GHI789", Gun1);
        app.Dokun("DEKONTU GÖSTER");
        app.Dokun("SMS Gönder");
        // Typing nothing into element 1 shows the empty phone mask in the SMS dialog.
        Assert.Contains("input (Telefon No): (5__) ___ __ __", app.Yap("type 1"));
        Assert.Contains("ALERT: Geçerli telefon numarası yazınız", app.Dokun("button: Gönder"));
        app.Yaz("Telefon No", "000000000");
        Assert.Contains("ALERT: Geçerli telefon numarası yazınız", app.Dokun("button: Gönder"));
        Assert.Empty(app.Cagrilar("DekontSMSGonder"));
    }

    [Fact]
    public void BankaHataYonlendirmeleri()
    {
        using var app = new Uygulama();
        app.OdemeFormunuDoldur();
        app.Dokun("Ödeme Yap");
        // Navigating to the gateway's 3D Secure page shows it as a web view.
        Assert.Contains("web: https://www.payment-gateway.example/Odeme/3DSecure.aspx", app.Yap("goto https://www.payment-gateway.example/Odeme/3DSecure.aspx"));
        // The URL-encoded Hata text is shown decoded under its code.
        Assert.Contains("Hata Kodu: 99\nKart reddedildi\n", app.Yap("goto https://www.payment-gateway.example/Odeme/HataSanalPos.aspx?HataKodu=99&Hata=Kart%20reddedildi"));
        app.Yap("back");
        app.Dokun("Ödeme Yap");
        Assert.Contains("Hata Kodu: 77\n[1] button: BİZE YAZIN", app.Yap("goto https://www.payment-gateway.example/Odeme/Hata3DSonrasi.aspx?HataKodu=77"));
        // Both errors are logged in order. A missing Hata is logged as empty, giving "77 ".
        Assert.Equal(new[] { "99 Kart reddedildi", "77 " }, app.Cagrilar("Log_VatandasLogOdemeHata").Select(c => c.Parameters["GelenHataKodu"] + " " + c.Parameters["GelenHata"]));
        Assert.Empty(app.Cagrilar("Log_VatandasLogOdemeBasarili"));
    }

    [Fact]
    public void SoapZarfiParametreleriVeSonuclari()
    {
        using var app = new Uygulama();
        // tr-TR uses a comma for decimals, yet "12.5" and "150.5" are expected below, so numbers
        // are written independently of the culture.
        CultureInfo.CurrentCulture = CultureInfo.GetCultureInfo("tr-TR");
        Assert.Equal("", WS.GetVeri_string("Yanki", new Dictionary<string, object>
        {
            { "Tarih", new DateTime(2026, 12, 14, 9, 30, 5) }, { "Bayt", new byte[] { 1, 2, 3 } }, { "Sayilar", new[] { 1, 2 } },
            { "Metinler", new[] { "a<&", "b" } }, { "Dogru", true }, { "Ondalik", 12.5 }, { "Para", 150.5m }, { "Sayi", 7 },
            { "Metin", "x<y & \"z\"" }, { "Bos", null },
        }));
        var p = Assert.Single(app.Cagrilar("Yanki")).Parameters;
        Assert.Equal(new[] { "2026-12-14T09:30:05", "AQID", "1|2", "a<&|b", "true", "12.5", "150.5", "7", "x<y & \"z\"", "" },
            new[] { "Tarih", "Bayt", "Sayilar", "Metinler", "Dogru", "Ondalik", "Para", "Sayi", "Metin", "Bos" }.Select(k => p[k]));

        Assert.Equal(new[] { "1", "204", "Hayır" }, WS.GetVeri_stringdizisi("Get_AndroidGirisDoldur"));
        Assert.Equal(3, WS.GetVeri_int("YF_HesaplaKacGun", new Dictionary<string, object> { { "OtoparkGiris_TarihSaat", DateTime.Today.AddDays(-2) } }));
        Assert.True(WS.GetVeri_bool("DekontSMSGonder", new Dictionary<string, object> { { "GelenTelefonNo", "1" }, { "GelenCekimId", "1003" } }));

        // Yanki returns nothing usable as int, bool or array, so the getters fall back to 0, false
        // and empty.
        Assert.Equal((0, false), (WS.GetVeri_int("Yanki"), WS.GetVeri_bool("Yanki")));
        Assert.Empty(WS.GetVeri_stringdizisi("Yanki"));

        app.Yap("internet off");
        int cagri = app.Servis.Calls.Count;
        // With the internet off, each getter returns its default without calling the service, as
        // the unchanged call count shows.
        Assert.Equal(("", 0, false, 0), (WS.GetVeri_string("Get_AcilisAyarDoldur"), WS.GetVeri_int("YF_IPBanVarMi"), WS.GetVeri_bool("DekontSMSGonder"), WS.GetVeri_stringdizisi("Get_Duyurular").Length));
        Assert.Equal(cagri, app.Servis.Calls.Count);
    }

    [Fact]
    public void SayiOlmayanAyarSonrakileriEskiHalindeBirakir()
    {
        // A plain start first loads the default settings into App's static fields, which the next
        // start partly overwrites.
        using (new Uygulama())
        {
        }
        using var app = new Uygulama(v =>
        {
            v.Ayarlar.FotoArsivAdresi = "http://127.0.0.1/yeni-arsiv/";
            // "850,00" is not accepted as a number. The new archive address read before it is
            // kept, but the fee stays 850 from the earlier start and the insurance URL after it
            // stays at its old value.
            v.Ayarlar.CekiciUcreti = "850,00";
            v.Ayarlar.TrafikSigortaUrl = "https://sigorta.example/yeni";
        });
        Assert.Equal(("http://127.0.0.1/yeni-arsiv/", 850, "https://sigorta.example/trafik"), (App.OA_AracArsivAdresi, App.Ayar_AracSorgulaCekiciUcreti, App.Ayar_TrafikSigortaURL));
        // The parse failure is logged once through Log_Hata, and startup still reaches the main
        // screen.
        Assert.Contains("FormatException", Assert.Single(app.Cagrilar("Log_Hata")).Parameters["GelenMesaj"]);
        Assert.Contains("Araç Çekim Sorgula", app.Ekran);
    }

    [Fact]
    public void DuyuruYoksaMesajServisHataVerirseHataSayfasi()
    {
        using var app = new Uygulama(v => v.Duyurular.Clear());
        Assert.Contains("Duyuru Bulunmamaktadır", app.Dokun("Duyurular"));
        app.Yap("back");
        app.Servis.Dispose();
        Assert.Contains("Duyurular yüklenirken hata oluştu!", app.Dokun("Duyurular"));
    }

    [Fact]
    public void DestekTalebiKurallari()
    {
        using var app = new Uygulama();
        app.Dokun("Destek Talebi");
        Assert.Contains("ALERT: Lütfen destek talebinizi yazınız!", app.Dokun("toolbar: Gönder"));
        // 201 characters are typed; a toast warns, and the field keeps the first 200.
        string cikti = app.Yaz("input:", new string('a', 199) + "bc");
        Assert.Contains("[toast] Bu alana maksimum 200 karakter yazılabilir", cikti);
        Assert.Contains("input: " + new string('a', 199) + "b\n", cikti);
        // Whitespace-only text passes the empty check but fails on sending, and the form stays
        // open.
        app.Yaz("input:", "   ");
        Assert.Contains("ALERT: Hata Oluştu", app.Dokun("toolbar: Gönder"));
        Assert.Contains("== Yeni Destek Talebi ==", app.Ekran);
    }

    [Fact]
    public void IosSurumKontroluVeGuncellemeSayfasi()
    {
        // A required update to a higher iOS version shows the App Store update screen at startup.
        using var app = new Uygulama(v => { v.IOS.SonVersiyon = "300"; v.IOS.Zorunlu = "Evet"; }, ios: true);
        Assert.Contains("App Store'dan güncelleyiniz", app.Ekran);
        // An iOS start reads only the iOS startup data, never the Android data.
        Assert.Single(app.Cagrilar("Get_iOSGirisDoldur"));
        Assert.Empty(app.Cagrilar("Get_AndroidGirisDoldur"));
    }
}
