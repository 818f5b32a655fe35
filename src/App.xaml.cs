/*
 * Keeps the app's shared state in static fields and runs startup. The constructor saves a new
 * GUID, records the platform and runs GirisYap, then runs it again whenever internet access
 * changes. When online, GirisYap reads the newest version and its mandatory flag through
 * Giris_Doldur. A newer mandatory version shows a store update page; otherwise Ayarlari_Doldur
 * loads server settings, LogMobileYaz reports device details and the vehicle query page opens. No
 * internet, or an exception, swaps in a message page, and errors go to the server through
 * HatayiSQLeYaz, while the static Page* helpers build shared loading, error and message views.
 */
using Syncfusion.Licensing;
using Microsoft.Maui;
using System.Diagnostics;
using Plugin.FirebasePushNotifications;
using Microsoft.Maui.Networking;
using Microsoft.Maui.Storage;
using Microsoft.Maui.Graphics.Text;
namespace PelvaVik;

public class App : Application
{
    public static string AlinanToken = "";

    /// <summary>
    /// Local build number. GirisYap compares it with the server's latest version, and each WS log
    /// call sends it.
    /// </summary>
    public static int Versiyon = 204;
    /// <summary>
    /// Device details stay empty until LogMobileYaz fills them; the platform is set in the
    /// constructor instead. WS log calls read them from here, so an error logged earlier goes out
    /// with an empty IP.
    /// </summary>
    public static string Global_IMEIveyaSIM = "";
    public static string Global_TlfNo = "";
    public static string Global_MarkaModel = "";
    public static string Global_IP = "";
    public static string Global_Platform = "";
    /// <summary>
    /// Server settings, filled by Ayarlari_Doldur in a fixed order and reset by Ayarlari_Temizle.
    /// Flags are kept as text, except the three int fields, which are parsed with Convert.ToInt32.
    /// </summary>
    public static string Ayar_FotografAcikMi = "";
    public static string Ayar_HaritaAcikMi = "";
    public static string Ayar_OdemeAcikMi = "";
    public static string Ayar_AracSorgulaIPSinir = "";
    public static string Ayar_AracSorgulaAcikMi = "";
    public static string Ayar_AracSorgulaMenTutanagiAcikMi = "";
    public static int Ayar_AracSorgulaCekiciUcreti = 0;
    public static int Ayar_TrafikSigortaAcikMi = 0;
    /// <summary>
    /// Address the insurance page's WebView loads for TrafikSigorta. It stays empty if settings
    /// have not loaded.
    /// </summary>
    public static string Ayar_TrafikSigortaURL = "";
    public static int Ayar_KaskoAcikMi = 0;
    public static string Ayar_KaskoURL = "";
    public static string OA_AracArsivAdresi = "";
    public static string AracFotograf1 = "";
    public static string AracFotograf2 = "";
    /// <summary>
    /// Shared palette for the app's pages; Renk_Mavi colors the update buttons below.
    /// </summary>
    public static Microsoft.Maui.Graphics.Color Kenarlik_OrtaGri_Renk = Color.FromArgb("E3E3E3");
    public static Microsoft.Maui.Graphics.Color AltBolum_AcikGri_Renk = Color.FromArgb("F6F6F6");
    public static Microsoft.Maui.Graphics.Color Renk_KoyuGriYazi = Color.FromArgb("383838");
    public static Color Renk_Kirmizi = Color.FromArgb("#DB4437");
    public static Color Renk_Turuncu = Color.FromArgb("FF8700");
    public static Color Renk_Mavi = Color.FromArgb("2191FF");
    public static Color Renk_Yesil = Color.FromArgb("27ae60");
    public static Color SayfalarinGriRengi = Color.FromArgb("F1F1F1");

    //Güncelleme Ekranı İçin
    public static string Giris_SQLdekiSonSurum = "";
    /// <summary>
    /// Filled by Giris_Doldur. Only the exact text "Evet" makes a newer version mandatory.
    /// </summary>
    public static string Giris_ZorunluMu = "";

    public App()
	{
        Syncfusion.Licensing.SyncfusionLicenseProvider.RegisterLicense("YOUR-SYNCFUSION-LICENSE-KEY");

        // Preferences.Set overwrites the key, so every start of the app stores a fresh GUID in
        // place of the last one.
        CreateGuid();
        // Gives text such as "iOS" or "Android". GirisYap compares it with "iOS" to pick the
        // update page.
        Global_Platform = Convert.ToString(DeviceInfo.Platform);

        // Gaining or losing the internet reruns the whole startup flow, replacing the main page. A
        // change that keeps the same access, such as moving between Wi-Fi and cellular, does not.
        NetworkAccess sonErisim = Connectivity.NetworkAccess;
        Connectivity.ConnectivityChanged += (s, e) =>
        {
            // sonErisim is captured by the handler, so it keeps the last seen access between
            // events. Repeated events with the same value are ignored.
            if (e.NetworkAccess == sonErisim) return;
            sonErisim = e.NetworkAccess;
            GirisYap();
        };
        // First run of the startup flow; the handler above only covers later changes.
        GirisYap();
    }

    public static void CreateGuid()
    {
        var myGuid = Guid.NewGuid();
        Preferences.Set("Guid", myGuid.ToString());
    }

    private void IlkSayfayaYonlendir()
    {
        // Replaces whatever page is showing, including an error page. The NavigationPage lets
        // AracSorgu push further pages.
        Application.Current.MainPage = new NavigationPage(new AracSorgu());
    }

    public void GirisYap()
    {
        // Only full internet access passes; limited or local-only access also shows the
        // no-internet page.
        if (Connectivity.NetworkAccess == NetworkAccess.Internet)
        {
            // Giris_Doldur catches its own errors and leaves the Giris_ fields as they were. On a
            // first start they stay empty, so Convert.ToInt32("") below throws, which leads to the
            // failure page.
            Giris_Doldur();

            try
            {
                string GuncellemeVarMi = "Yok";
                // Example: server 205, local 204 and "Evet" gives the update page. 205 with any
                // other flag, or 204 or lower, goes on to the first page, so an optional update is
                // never shown.
                if (Convert.ToInt32(Giris_SQLdekiSonSurum) > App.Versiyon && Giris_ZorunluMu == "Evet") { GuncellemeVarMi = "Evet"; }

                if (GuncellemeVarMi == "Evet")
                {
                    // Any platform other than iOS gets the Play Store page.
                    if (Global_Platform == "iOS") { Application.Current.MainPage = GuncellemeVarHataEkraniPageiOS(); }
                    else
                    {
                        Application.Current.MainPage = GuncellemeVarHataEkraniPageAndroid();
                    }
                }
                else
                {
                    // Settings load before the first page opens, so it and later pages see the
                    // flags and URLs. A settings failure is only logged, so the page still opens
                    // with the earlier values.
                    Ayarlari_Doldur();
                    LogMobileYaz();
                    IlkSayfayaYonlendir();
                }
            }
            catch (Exception ex)
            {
                HatayiSQLeYaz(ex.ToString());
                // The exception has already been sent to the server; the user only sees a restart
                // message.
                MainPage = UygulamaAcilmadiHataEkraniPage();
                return;
            }
        }
        else
        {
            Application.Current.MainPage = InternetBaglantisiYokHataEkraniPage();
        }
    }

    /// <summary>
    /// Reads device details from the platform DS_CihazBilgileri service into the Global_ fields,
    /// then sends them with the push token and Versiyon to WS. It runs at startup and again on each
    /// push token refresh. Any exception is logged rather than thrown.
    /// </summary>
    public static void LogMobileYaz()
    {
        try
        {
            if (Connectivity.NetworkAccess == NetworkAccess.Internet)
            {
                Global_IMEIveyaSIM = DependencyService.Get<DS_CihazBilgileri>().GetIMEI();
                Global_TlfNo = DependencyService.Get<DS_CihazBilgileri>().GetTlfNo();
                Global_MarkaModel = DependencyService.Get<DS_CihazBilgileri>().GetMarkaModel();
                Global_IP = DependencyService.Get<DS_CihazBilgileri>().GetIPAddress();


                var Push = CrossFirebasePushNotification.Current; //Garantiye almak için Push'u bu şekilde çağırarak oluşmasını bekliyoruz.
                WS.Log_VatandasLogMobil(Global_Platform, Global_IMEIveyaSIM, CrossFirebasePushNotification.Current.Token, Versiyon, Global_TlfNo, Global_MarkaModel, Global_IP);
                
            }
        }
        catch (Exception ex)
        {
            HatayiSQLeYaz(ex.ToString());
        }
    }
    
    /// <summary>
    /// Single quotes are removed before the message is sent with the current Global_IP. If sending
    /// fails, the failure only goes to debug output, so logging never throws to the caller.
    /// </summary>
    public static void HatayiSQLeYaz(string GelenMesaj)
    {
        try
        {
            WS.Log_Hata(GelenMesaj.Replace("'", ""), Global_IP);
        }
        catch (Exception Hata)
        {
            Debug.WriteLine(Hata.ToString());
        }
    }
  

    public static void PushaYaz(string AliciTCK,string HedefKitle,string HedefUnvan,string HedefBirim,string HedefBolum,string HedefSinif,string Baslik,string Icerik,string HangiSistem)
    {
    }
  
    // Ayarlar
    public static void Giris_Doldur()
    {
        try
        {
            // Both endpoints return an array whose index 0 is skipped: index 1 is the newest
            // version and index 2 the mandatory flag. A shorter array throws, which is logged
            // below, and any field already read keeps its new value.
            if (Microsoft.Maui.Devices.DeviceInfo.Platform == Microsoft.Maui.Devices.DevicePlatform.iOS)
            {
                string[] GirisBilgileri = WS.Get_iOSGirisDoldur();
                int arttir = 1;

                Giris_SQLdekiSonSurum = GirisBilgileri[arttir]; arttir = arttir + 1;
                Giris_ZorunluMu = GirisBilgileri[arttir]; arttir = arttir + 1;
            }
            else
            {
                string[] GirisBilgileri = WS.Get_AndroidGirisDoldur();
                int arttir = 1;

                Giris_SQLdekiSonSurum = GirisBilgileri[arttir]; arttir = arttir + 1;
                Giris_ZorunluMu = GirisBilgileri[arttir]; arttir = arttir + 1;
            }

        }
        catch (Exception Hata)
        {
            App.HatayiSQLeYaz(Hata.ToString());
            // On a first start MainPage may still be null, in which case the ?. chain skips the
            // alert. The returned task is not awaited.
            Current?.MainPage?.DisplayAlert("", "Hata oluştu!", "Tamam");
        }
    }
    public static void Ayarlari_Doldur()
    {
        try
        {
            string[] Ayarlar = WS.Get_AcilisAyarDoldur();
            // Same layout as Giris_Doldur: index 0 is skipped and indexes 1 to 12 map to the
            // fields in this exact order. The server must therefore return them in that order.
            int arttir = 1;

            OA_AracArsivAdresi = Ayarlar[arttir];arttir = arttir + 1; 
            Ayar_FotografAcikMi = Ayarlar[arttir];arttir = arttir + 1;
            Ayar_HaritaAcikMi = Ayarlar[arttir];arttir = arttir + 1;
            Ayar_OdemeAcikMi = Ayarlar[arttir];arttir = arttir + 1;
            Ayar_AracSorgulaIPSinir = Ayarlar[arttir];arttir = arttir + 1;
            Ayar_AracSorgulaAcikMi = Ayarlar[arttir];arttir = arttir + 1;
            Ayar_AracSorgulaMenTutanagiAcikMi = Ayarlar[arttir]; arttir = arttir + 1;
            // Non-numeric text here throws FormatException. Fields above keep their new values and
            // those below keep their old ones; for example, a bad index 8 leaves both insurance
            // URLs unchanged.
            Ayar_AracSorgulaCekiciUcreti = Convert.ToInt32(Ayarlar[arttir]);arttir = arttir + 1;
            Ayar_TrafikSigortaAcikMi = Convert.ToInt32(Ayarlar[arttir]);arttir++;
            Ayar_TrafikSigortaURL = Ayarlar[arttir];arttir++;
            Ayar_KaskoAcikMi = Convert.ToInt32(Ayarlar[arttir]);arttir++;
            Ayar_KaskoURL = Ayarlar[arttir]; arttir++;



        }
        catch (Exception Hata)
        {
            HatayiSQLeYaz(Hata.ToString());
        }
    }

    /// <summary>
    /// Restores every settings field to the same empty or zero value its initializer gives.
    /// </summary>
    public static void Ayarlari_Temizle()
    {
        OA_AracArsivAdresi = "";
        Ayar_FotografAcikMi = "";
        Ayar_HaritaAcikMi = "";
        Ayar_OdemeAcikMi = "";
        Ayar_AracSorgulaIPSinir = "";
        Ayar_AracSorgulaAcikMi = "";
        Ayar_AracSorgulaMenTutanagiAcikMi = "";
        Ayar_AracSorgulaCekiciUcreti = 0;
        Ayar_TrafikSigortaAcikMi = 0;
        Ayar_TrafikSigortaURL = "";
        Ayar_KaskoAcikMi = 0;
        Ayar_KaskoURL = "";
    }
    // Ayarlar
   



    private ContentPage InternetBaglantisiYokHataEkraniPage()
    {
        // Each call builds a new page. The first label shows an icon glyph from the
        // Fontlar.Fa_Solid font.
        ContentPage PageHataEkrani = new ContentPage();
        PageHataEkrani.Content = new StackLayout()
        {
            VerticalOptions = LayoutOptions.Center,
            HorizontalOptions = LayoutOptions.Center,
            Spacing = 6,
            Children = {
                    new Microsoft.Maui.Controls.Label { FontFamily = Fontlar.Fa_Solid, Text = "\uF6AC", HorizontalOptions = LayoutOptions.Center, FontSize = 50 },
                    new Microsoft.Maui.Controls.Label { Text = "Uygulama için internet bağlantısı gereklidir!", HorizontalTextAlignment = TextAlignment.Center,FontSize =15 }
                }
        };
        return PageHataEkrani;
    }

    private ContentPage UygulamaAcilmadiHataEkraniPage()
    {
        // Built when startup throws. Like the no-internet page, it has no button, so only a
        // restart or a connectivity change replaces it.
        ContentPage PageHataEkrani = new ContentPage();
        PageHataEkrani.Content = new StackLayout()
        {
            VerticalOptions = LayoutOptions.Center,
            HorizontalOptions = LayoutOptions.Center,
            Spacing = 6,
            Children = {
                    new Microsoft.Maui.Controls.Label { FontFamily = Fontlar.Fa_Solid, Text = "\uF057", HorizontalOptions = LayoutOptions.Center, FontSize = 50 },
                    new Microsoft.Maui.Controls.Label { Text = "Uygulama açılırken hata oluştu. Lütfen uygulamayı kapatıp tekrar açın!", HorizontalTextAlignment = TextAlignment.Center,FontSize =15 }
                }
        };
        return PageHataEkrani;
    }

    private ContentPage GuncellemeVarHataEkraniPageiOS()
    {
        // The only control on the page calls the platform's OpenStore. The screen stays until the
        // app restarts or a connectivity change reruns GirisYap.
        Button BtnYenile = new Button { Text = "Güncelle", TextColor = Colors.White,BackgroundColor = Renk_Mavi,WidthRequest=100 };
        BtnYenile.Clicked += (sender, e) =>
        {
            DependencyService.Get<DS_CihazBilgileri>().OpenStore();
        };

        ContentPage PageHataEkrani = new ContentPage();
        PageHataEkrani.Content = new StackLayout
             {
                 Padding=50,
                 VerticalOptions=LayoutOptions.CenterAndExpand,
                 HorizontalOptions=LayoutOptions.CenterAndExpand,
                 Spacing = 6,
                 Children = {
                    new Microsoft.Maui.Controls.Label { Text = "Uygulamanın yeni versiyonu mevcut. Uygulamayı kullanmak için lütfen App Store'dan güncelleyiniz"},
                    BtnYenile
                  },
             };
        return PageHataEkrani;
    }

    private ContentPage GuncellemeVarHataEkraniPageAndroid()
    {
        // Same as the iOS page except for the store named in the message.
        Button BtnYenile = new Button { Text = "Güncelle", TextColor = Colors.White, BackgroundColor = Renk_Mavi, WidthRequest = 100 };
        BtnYenile.Clicked += (sender, e) =>
        {
            DependencyService.Get<DS_CihazBilgileri>().OpenStore();
        };

        ContentPage PageHataEkrani = new ContentPage();
        PageHataEkrani.Content = new StackLayout
            {
                Padding = 50,
                VerticalOptions = LayoutOptions.CenterAndExpand,
                HorizontalOptions = LayoutOptions.CenterAndExpand,
                Spacing = 6,
                Children = {
                    new Microsoft.Maui.Controls.Label { Text = "Uygulamanın yeni versiyonu mevcut. Uygulamayı kullanmak için lütfen Play Store'dan güncelleyiniz"},
                    BtnYenile
                  },
            };
        return PageHataEkrani;
    }

    protected override void OnStart()
    {
        // A refreshed token is sent to the server again through LogMobileYaz, so the server gets
        // the new token. LogMobileYaz also checks internet access itself.
        CrossFirebasePushNotification.Current.TokenRefreshed += (s, p) =>
        {
            if (Connectivity.NetworkAccess == NetworkAccess.Internet)
            {
                LogMobileYaz();
            }
        };
        CrossFirebasePushNotification.Current.NotificationReceived += (s, p) =>
        {
            
        };

        CrossFirebasePushNotification.Current.NotificationOpened += (s, p) =>
        {
            
        };
    }
    protected override void OnSleep()
    {

    }
    protected override void OnResume()
    {
        
    }


    //STATİK SAYFALAR

    public static View PageYukleniyor(string Mesaj)
    {
        // Returns a view rather than a page, so callers set it as a page's content while data
        // loads. The indicator starts running at once.
        return new StackLayout()
        {
            VerticalOptions = LayoutOptions.CenterAndExpand,
            HorizontalOptions = LayoutOptions.CenterAndExpand,
            Spacing = 6,
            Children = {
                    new Microsoft.Maui.Controls.Label { Text = Mesaj, HorizontalTextAlignment = TextAlignment.Center,FontSize =14 },
                    new ActivityIndicator { IsRunning = true }
                }
        };
    }

    public static View PageHata(string Mesaj)
    {
        // Same layout as PageIkonveMesajli, but with a warning sign as the icon.
        return new StackLayout()
        {
            VerticalOptions = LayoutOptions.Center,
            HorizontalOptions = LayoutOptions.Center,
            Spacing = 6,
            Children = {
                    new Microsoft.Maui.Controls.Label { FontFamily=Fontlar.Fa_Solid ,Text = "⚠", HorizontalOptions = LayoutOptions.Center, FontSize = 50},
                    new Microsoft.Maui.Controls.Label { Text = Mesaj, HorizontalTextAlignment = TextAlignment.Center,FontSize =14 },
                }
        };
    }

    public static View PageIkonveMesajli(string GelenMesaj)
    {
        // Centered icon above a message; callers pass the text to show.
        return new StackLayout()
        {
            VerticalOptions = LayoutOptions.Center,
            HorizontalOptions = LayoutOptions.Center,
            Spacing = 6,
            Children = {
                    new Microsoft.Maui.Controls.Label { FontFamily=Fontlar.Fa_Solid ,Text = "\uF06A", HorizontalOptions = LayoutOptions.Center, FontSize = 50},
                    new Microsoft.Maui.Controls.Label { Text = GelenMesaj, HorizontalTextAlignment = TextAlignment.Center,FontSize =14 },
                }
        };
    }

    //STATİK SAYFALAR



}
