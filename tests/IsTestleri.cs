using Xunit;

namespace PelvaVik.Tests;

/// <summary>One test for each job of the app, typed and tapped as a person would.</summary>
public class IsTestleri
{
    /// <summary>
    /// Query day used below for records 1001 and 1003. The service compares only the date part, so
    /// a query on another day finds nothing.
    /// </summary>
    static readonly DateTime Gun1 = new(2026, 12, 1);

    [Fact]
    public void AcilistaSorguSayfasiAcilirVeCihazKaydiGider()
    {
        using var app = new Uygulama();
        Assert.Contains("Araç Çekim Sorgula", app.Ekran);
        var kayit = Assert.Single(app.Cagrilar("Log_VatandasLogMobil")).Parameters;
        // The device id field is sent, but empty.
        Assert.Equal("", kayit["IMEIveyaSIM"]);
        Assert.Equal("StandIn Phone 1", kayit["MarkaModel"]);
        Assert.Equal(Plugin.FirebasePushNotifications.CrossFirebasePushNotification.Current.Token, kayit["Token"]);
        // 204 is the app's version; the update test below must set a higher one.
        Assert.Equal("204", kayit["Versiyon"]);
        Assert.Equal("Android", kayit["Platform"]);
        // Accepts only lowercase hex digits, dots and colons, so both an IPv4 and an IPv6 address
        // pass.
        Assert.Matches(@"^[0-9a-f.:]+$", kayit["IP"]);
    }

    [Fact]
    public void InternetYokkenMesajGelirGelinceSorguSayfasiAcilir()
    {
        using var app = new Uygulama(internetVar: false);
        Assert.Contains("Uygulama için internet bağlantısı gereklidir!", app.Ekran);
        // With no connection the app must make no service call at all, not even the device log.
        Assert.Empty(app.Servis.Calls);
        app.Yap("internet on");
        Assert.Contains("Araç Çekim Sorgula", app.Ekran);
        app.Dokun("Duyurular");
        // A second "internet on" while already online must keep the open announcements page rather
        // than reopen the query page.
        Assert.Contains("== Duyurular ==", app.Yap("internet on"));
    }

    [Fact]
    public void ZorunluYeniSurumdeGuncelleMagazayiAcar()
    {
        // 205 is above the app's 204, and Evet makes the update required, which gives the blocking
        // update page.
        using var app = new Uygulama(v => { v.Android.SonVersiyon = "205"; v.Android.Zorunlu = "Evet"; });
        Assert.Contains("Play Store'dan güncelleyiniz", app.Ekran);
        Assert.Contains("[activity] android.intent.action.VIEW market://details?id=com.TELTAVIAVatandas", app.Dokun("Güncelle"));
    }

    [Fact]
    public void SurumSayiDegilseHataSayfasiVeHataKaydi()
    {
        // A version that is not a number makes startup fail, and the FormatException text must
        // reach the service through Log_Hata.
        using var app = new Uygulama(v => v.Android.SonVersiyon = "yeni");
        Assert.Contains("Uygulama açılırken hata oluştu", app.Ekran);
        Assert.Contains("FormatException", Assert.Single(app.Cagrilar("Log_Hata")).Parameters["GelenMesaj"]);
    }

    [Fact]
    public void YasakParkSorgusuSonucuVeUcretiGosterir()
    {
        var giris = DateTime.Today.AddDays(-2);
        using var app = new Uygulama(v =>
        {
            // The dates are moved relative to today because the car park day count uses
            // DateTime.Today. With the entry two days back, YF_HesaplaKacGun gives 2 + 1 = 3 days,
            // and at 50 percent the expected 225,75 TL is half of three days' price.
            var k = v.Kayitlar.Single(k => k.CekimId == 1001);
            k.CekimTarihSaat = giris.AddHours(9);
            k.OtoparkGirisTarihSaat = giris.AddHours(10);
            v.TurYuzdeleri["Yasak Park"] = "50";
        });
        // The plate is typed with spaces. The service drops them before comparing, and the screen
        // shows 34ABC123.
        string ekran = app.Sorgula("34 ABC 123", giris);
        Assert.Contains("SORGU SONUCU EKRANI", ekran);
        foreach (var beklenen in new[] { "34ABC123", giris.AddHours(9).ToString("dd.MM.yyyy HH:mm:ss"), "Yaya geçidine park",
            "Aracınız YENİKAPI  Otoparkındadır", "0212 555 00 00", "Kennedy Cad. No:12", "850 TL\n", "225,75 TL", "850 TL ÇEKİCİ ÜCRETİNİ ÖDE" })
            Assert.Contains(beklenen, ekran);
    }

    [Fact]
    public void OtoparkaGelmemisAracUcretsizVeOdemesiz()
    {
        using var app = new Uygulama();
        // This record is expected to have no car park entry time. The service then sends an empty
        // entry date, and the screen must show no fee and no button.
        string ekran = app.Sorgula("34DEF456", new DateTime(2026, 12, 2));
        Assert.Contains("Aracınız çekilmiştir fakat henüz otoparka teslim edilmemiştir.", ekran);
        Assert.DoesNotContain("ÜCRET BİLGİLERİ", ekran);
        Assert.DoesNotContain("button:", ekran);
    }

    [Fact]
    public void GenelGuvenlikUcretsizdirVeNedeniSoylenir()
    {
        using var app = new Uygulama();
        Assert.Contains("button: ÜCRETSİZDİR", app.Sorgula("35JKL012", new DateTime(2026, 12, 3)));
        // The free button only explains itself with an alert and stays on the result page.
        string cikti = app.Dokun("ÜCRETSİZDİR");
        Assert.Contains("ALERT: Aracınız Genel Güvenlik amacıyla çekilmiştir", cikti);
        Assert.Contains("SORGU SONUCU EKRANI", app.Ekran);
    }

    [Fact]
    public void MenSorgusuSasiNoIleSonucAcar()
    {
        using var app = new Uygulama();
        // Get_CekimBilgisi skips men tow types, so the app opens the men form. The chassis number
        // then finds the record through Get_CekimBilgisiMen, which matches both plate and chassis
        // number.
        Assert.Contains("Menli Araç Sorgulama Formu", app.Sorgula("34MNO345", new DateTime(2026, 12, 4)));
        app.Yaz("input:", "VF3LCYHZPHS123405", 2);
        string ekran = app.Dokun("Devam Et");
        Assert.DoesNotContain("(popup)", ekran);
        Assert.Contains("Aracınız trafikten men edilmiştir, işlemler için FATİH İLÇE EMNİYET MÜDÜRLÜĞÜ birimine müracaat ediniz", ekran);
        Assert.Contains("VF3LCYHZPHS123405", ekran);
        Assert.Contains("Muayenesiz araç", ekran);
    }

    [Fact]
    public void SonucSayfasiYolTarifiAramaVeFotograflar()
    {
        using var app = new Uygulama();
        app.Sorgula("34ABC123", Gun1);
        Assert.Contains("[map] Driving directions to 41.004, 28.951", app.Dokun("YOL TARİFİ AL"));
        Assert.Contains("[dialer] calling 0212 555 00 00", app.Dokun("OTOPARKI ARA"));
        string ekran = app.Dokun("1001_2.jpg");
        Assert.Contains("== Fotoğraf Görüntüle ==", ekran);
        Assert.Contains("image: http://127.0.0.1/arsiv/1001_1.jpg\nimage: http://127.0.0.1/arsiv/1001_2.jpg", ekran);
    }

    [Fact]
    public void OdemeFormuBankayaGiderBasarilidaDekontSunulur()
    {
        using var app = new Uygulama();
        app.Sorgula("34ABC123", Gun1);
        app.Dokun("ÇEKİCİ ÜCRETİNİ ÖDE");
        // Checks run one field at a time: the name first, then, once the card number and code are
        // filled, the expiry date.
        Assert.Contains("ALERT: Kart sahibinin adını soyadını yazınız", app.Dokun("Ödeme Yap"));
        app.Yaz("Adı Soyadı", "Şükrü Öğüt");
        app.Yaz("Kart Numarası", "4111111111111111");
        app.Yaz("3 hane", "123");
        Assert.Contains("ALERT: Son Kul. Tarihi yazınız", app.Dokun("Ödeme Yap"));
        app.Yaz("SKT", "0427");
        app.Yaz("Telefon No", "321234567");
        app.Yaz("input:", "sukru@example.com");
        string cikti = app.Dokun("Ödeme Yap");
        Assert.Contains("[toast] Ödeme sayfasına yönlendiriliyor", cikti);
        Assert.Contains("page posting a form to https://www.payment-gateway.example/Odeme/Ode.aspx", cikti);
        // The form reshapes what was typed. The name is uppercased with Turkish letters made plain
        // and the space made an underscore. Expiry 0427 (month, year) is sent as 2704 (year,
        // month). The amount has a dot and two decimals, and the nine phone digits come back
        // masked.
        foreach (var alan in new[] { "CekimId = 1001", "Tutar = 850.00", "KKAdiSoyadi = SUKRU_OGUT", "KKNo = 4111111111111111", "KKSKT = 2704", "TelefonNo = (532) 123 45 67" })
            Assert.Contains(alan, cikti);
        // Only the last four card digits go to the payment log.
        Assert.Equal("1111", Assert.Single(app.Cagrilar("Log_VatandasLogOdeme")).Parameters["KKSon4"]);

        Assert.Contains("[toast cancelled]", app.Yap("goto https://www.payment-gateway.example/Odeme/SonucBasarili.aspx"));
        Assert.Contains("Ödemeniz başarıyla gerçekleşmiştir.", app.Ekran);
        Assert.Single(app.Cagrilar("Log_VatandasLogOdemeBasarili"));
        Assert.Contains("== Dekont ==", app.Dokun("DEKONTU GÖSTER"));
        app.Yap("back");
        // Two backs reach the result page, which now sees that reference and shows the paid button
        // in place of the pay one.
        Assert.Contains("button: ÜCRET ÖDENDİ. DEKONTU GÖSTER", app.Yap("back"));
    }

    [Fact]
    public void DekontSmsEPostaVePaylasim()
    {
        using var app = new Uygulama();
        // Record 1003 is expected to be paid already, so the receipt is offered at once, and
        // DekontSMSGonder and DekontEPostaGonder both find it paid.
        app.Sorgula("06GHI789", Gun1);
        Assert.Contains("web: https://teltavia.example/Odeme/DekontPDF.aspx?CID=1003", app.Dokun("DEKONTU GÖSTER"));
        // The SMS and e-mail forms open filled with the contact data held for the payment.
        Assert.Contains("input (Telefon No): 0532 555 11 22", app.Dokun("SMS Gönder"));
        app.Yaz("Telefon No", "321112233");
        // The newly typed number is the one sent, in its masked form.
        Assert.Contains("ALERT: Ödeme dekontu (532) 111 22 33 telefon numarasına gönderilmiştir", app.Dokun("Gönder", 1));
        Assert.Contains("input (E-Posta): ayse.yilmaz@example.com", app.Dokun("E-Posta Gönder"));
        Assert.Contains("ALERT: Ödeme dekontu ayse.yilmaz@example.com e-posta adresine gönderilmiştir", app.Dokun("button: Gönder"));
        Assert.Contains("[share] RALTELIX: Dekontu görüntülemek için aşağıdaki bağlantıya tıklayın\n\nhttps://teltavia.example/Odeme/DekontPDF.aspx?CID=1003", app.Dokun("Paylaş"));
        Assert.Equal("(532) 111 22 33", Assert.Single(app.Cagrilar("DekontSMSGonder")).Parameters["GelenTelefonNo"]);
        Assert.Single(app.Cagrilar("DekontEPostaGonder"));
    }

    [Fact]
    public void OdemeHatasindanBizeYazin()
    {
        using var app = new Uygulama();
        app.OdemeFormunuDoldur();
        app.Dokun("Ödeme Yap");
        // Error code 51 is looked up in the service's payment error list, and its text is both
        // shown and logged.
        string ekran = app.Yap("goto https://www.payment-gateway.example/Odeme/Hata3D.aspx?HataKodu=51");
        Assert.Contains("== Hata Oluştu ==", ekran);
        Assert.Contains("Hata Kodu: 51\nYetersiz bakiye", ekran);
        Assert.Equal("Yetersiz bakiye", Assert.Single(app.Cagrilar("Log_VatandasLogOdemeHata")).Parameters["GelenHata"]);

        app.Dokun("BİZE YAZIN");
        app.Yaz("input:", "Ali Veli");
        app.Yaz("input:", "Bakiyem yeterliydi", 2);
        Assert.Contains("ALERT: Mesajınız gönderildi", app.Dokun("GÖNDER"));
        Assert.Contains("== Hata Oluştu ==", app.Ekran);
        var mesaj = Assert.Single(app.Cagrilar("Insert_BizeYazin")).Parameters;
        // The message carries the tow id and the phone typed in the payment form, together with
        // the name and text typed here.
        Assert.Equal(("1001", "Ali Veli", "(532) 123 45 67", "Bakiyem yeterliydi"), (mesaj["G_CekimId"], mesaj["AdSoyad"], mesaj["G_TelefonNo"], mesaj["Mesaj"]));
    }

    [Fact]
    public void DestekTalebiSonrasiSorguCalisir()
    {
        using var app = new Uygulama();
        app.Dokun("Destek Talebi");
        app.Yaz("input:", "Dekont gelmedi");
        string cikti = app.Dokun("toolbar: Gönder");
        Assert.Contains("ALERT: Talebiniz Kaydedildi", cikti);
        Assert.Equal("Dekont gelmedi", Assert.Single(app.Cagrilar("Insert_DestekTalebi")).Parameters["Aciklama"]);
        // After the support request a query must still run normally.
        Assert.Contains("SORGU SONUCU EKRANI", app.Sorgula("34ABC123", Gun1));
    }

    [Fact]
    public void DuyurularListelenir()
    {
        using var app = new Uygulama();
        string ekran = app.Dokun("Duyurular");
        Assert.Contains("== Duyurular ==", ekran);
        Assert.Contains("Otopark ücretlerini artık kredi kartıyla ödeyebilirsiniz.\nBilgi\n01.12.2026 09:00", ekran);
        Assert.Contains("Yılbaşı haftasında otoparklarımız 24 saat açıktır.\nDuyuru\n10.12.2026 08:15", ekran);
    }

    [Fact]
    public void SigortaVeKaskoAyaraGoreGosterilirVeKaydedilir()
    {
        // "0" turns a product off: its button is hidden, while the other product still opens its
        // page and logs the visit.
        using (var app = new Uygulama(v => v.Ayarlar.TrafikSigortaAcik = "0"))
        {
            Assert.DoesNotContain("Zorunlu Trafik", app.Ekran);
            string ekran = app.Dokun("Kasko");
            Assert.Contains("== Kasko Sorgula ==\nweb: https://sigorta.example/kasko", ekran);
            Assert.Single(app.Cagrilar("Log_VatandasLogKasko_v2"));
        }
        using (var app = new Uygulama(v => v.Ayarlar.KaskoAcik = "0"))
        {
            Assert.DoesNotContain("Kasko", app.Ekran);
            Assert.Contains("web: https://sigorta.example/trafik", app.Dokun("Zorunlu Trafik"));
            Assert.Single(app.Cagrilar("Log_VatandasLogTrafikSigorta_v2"));
        }
    }

    [Fact]
    public void YeniPushTokeniCihazKaydiniYenidenGonderir()
    {
        using var app = new Uygulama();
        // A fresh token each run, because the push stub raises TokenRefreshed only when the value
        // changes. The device log sent again must carry the new token.
        string token = "token-" + Guid.NewGuid().ToString("N");
        app.Yap("token " + token);
        Assert.Contains(app.Cagrilar("Log_VatandasLogMobil"), c => c.Parameters["Token"] == token);
    }
}
