/*
 * Builds a vehicle tow lookup page: the user enters a plate, a tow date and a four-digit code
 * shown on screen, then taps a frame that works as a button. Komut_AracCekimSorgula checks the
 * inputs, the IP ban and the daily query limit, then asks the WS service for the tow type. For
 * "Yasak Park" and "Genel Güvenlik" it loads the tow record by date and plate, stores its fields
 * and a computed parking fee in the class's static fields, and opens AracSorguSonucu. Any other
 * type opens the nested AracSorguMen popup, which looks the vehicle up by plate and chassis
 * number, fills the same static fields and opens AracSorguSonucu_Men.
 */
using System;
using System.Threading.Tasks;
using Microsoft.Maui;
using Microsoft.Maui.Controls;
using Microsoft.Maui.Devices;
using Microsoft.Maui.Graphics;
using PelvaVik.Ortak;
using Plugin.FirebasePushNotifications;
using RGPopup.Maui.Extensions;
using RGPopup.Maui.Pages;

namespace PelvaVik
{
    /// <summary>
    /// The page is built entirely in code in the constructor, with no XAML, and keeps no per-query
    /// state in instance fields.
    /// </summary>
    public class AracSorgu : ContentPage
    {
        #region DEĞİŞKENLER
        private Label lbl_Plaka, lbl_CekimTarihi, lbl_DogrulamaKodu, lbl_DogrulamaKoduSayilari;
        private EntryCizgisiz entry_Plaka;
        private DatePickerCizgisiz dp_CekimTarihi;
        private EntryCizgisiz entry_DogrulamaKodu;
        /// <summary>
        /// A Frame with a tap gesture is used instead of a Button, so the page handles enabling and
        /// tap feedback itself through Opacity, IsEnabled and ButonlariAc.
        /// </summary>
        private Frame btn_AracCekimSorgula;
        /// <summary>
        /// These fields are static, so one set of values is shared by every instance of the page
        /// and by the nested popup. Each successful lookup overwrites them just before a result
        /// page is pushed. A failed lookup leaves the previous query's values in place.
        /// </summary>
        public static string
            Plaka = "",
            OdemeReferansNo = "",
            CekimId = "",
            CekimTuru = "",
            BirimAdi = "",
            CekiciOdemeAcikMi = "",
            Cekim_TarihSaat = "",
            OtoparkGiris_TarihSaat = "",
            CekimSebebi = "",
            Otopark_Adi = "",
            Otopark_Id = "",
            OtoparkAdresi = "",
            OtoparkTelefon = "",
            OtoparkEnlem = "",
            OtoparkBoylam = "",
            MenSasiNo = "",
            MenNot = "",
            MenBirimAdres = "",
            MenBirimTelefonNo = "",
            BirimEnlem = "",
            BirimBoylam = "";
        /// <summary>
        /// Written only on the "Yasak Park" / "Genel Güvenlik" path, from OtoparkUcretiHesapla. The
        /// chassis-number path never resets it.
        /// </summary>
        public static decimal OtoparkUcreti = 0;
        /// <summary>
        /// DogrulamaKodumuz is the code the user must type back. It is regenerated in the
        /// constructor and again after each query that passes input validation.
        /// </summary>
        public static string OdemeTelefonNo = "", OdemeEPosta = "", DogrulamaKodumuz = "";
        /// <summary>
        /// Hidden at rest. It is shown and spinning while a query runs, and ButonlariAc hides it
        /// again.
        /// </summary>
        private readonly ActivityIndicator ai;
        #endregion
        /// <summary>
        /// Clears only the typed code, so a user who comes back to the page must retype it. The
        /// plate and date are kept, and the displayed code does not change here.
        /// </summary>
        protected override void OnDisappearing()
        {
            entry_DogrulamaKodu.Text = "";
        }
        /// <summary>
        /// Builds the whole layout in order: a toolbar grid, the three input rows, the query
        /// button, the spinner, then the optional insurance buttons. At the end it assigns Content.
        /// </summary>
        public AracSorgu()
        {
            // Random.Next treats its upper bound as exclusive, so the code is an integer from 1234
            // to 9998, always four digits. That matches MaxLength = 4 on entry_DogrulamaKodu.
            DogrulamaKodumuz = new Random().Next(1234, 9999).ToString();
            YFios.SetIPhoneSafeArea(this);
            NavigationPage.SetHasNavigationBar(this, false);
            #region Toolbar Area
            var appLogo = new Image
            {
                VerticalOptions = LayoutOptions.CenterAndExpand,
                HorizontalOptions = LayoutOptions.CenterAndExpand,
                HeightRequest = 90,
                Source = Ikonlar.iconumuz,
                Margin = new Thickness(0, 0, 0, 10)
            };
            var ilAdi = new Label
            {
                Text = "Örnek Otopark",
                TextColor = Colors.White,
                FontSize = 15,
                FontAttributes = FontAttributes.Bold,
                VerticalOptions = LayoutOptions.CenterAndExpand,
                HorizontalOptions = LayoutOptions.CenterAndExpand
            };
            var btl = new Label
            {
                Text = "Araç Çekim Sorgulama",
                TextColor = Colors.White,
                FontSize = 15,
                FontAttributes = FontAttributes.Bold,
                VerticalOptions = LayoutOptions.CenterAndExpand,
                HorizontalOptions = LayoutOptions.CenterAndExpand
            };
            var toolbarGrid = new Grid
            {
                BackgroundColor = Color.FromArgb("#4285f4"),
                Padding = new Thickness(10, 20),
                RowSpacing = 0,
                ColumnSpacing = 6,
                ColumnDefinitions = {
                    new ColumnDefinition { Width = new GridLength(1, GridUnitType.Star) }
                },
                RowDefinitions =
                {
                    new RowDefinition { Height = new GridLength(1, GridUnitType.Auto) },
                    new RowDefinition { Height = new GridLength(1, GridUnitType.Auto) },
                    new RowDefinition { Height = new GridLength(1, GridUnitType.Auto) },
                }
            };
            // All three toolbar rows size to their content, so the logo, title and subtitle stack
            // from top to bottom.
            toolbarGrid.Add(appLogo, 0, 0);
            toolbarGrid.Add(ilAdi, 0, 1);
            toolbarGrid.Add(btl, 0, 2);
            // The announcements and support links share cell (0,0) with the logo. Start and End
            // alignment push them to the top-left and top-right corners over the logo row.
            var lbl_Duyurular = new Label { Text = "Duyurular", TextColor = Colors.White, FontSize = 13, HorizontalOptions = LayoutOptions.Start, VerticalOptions = LayoutOptions.Start };
            lbl_Duyurular.GestureRecognizers.Add(new TapGestureRecognizer() { Command = new Command(async () => await Navigation.PushAsync(new Duyurular())) });
            toolbarGrid.Add(lbl_Duyurular, 0, 0);
            var lbl_DestekTalebi = new Label { Text = "Destek Talebi", TextColor = Colors.White, FontSize = 13, HorizontalOptions = LayoutOptions.End, VerticalOptions = LayoutOptions.Start };
            lbl_DestekTalebi.GestureRecognizers.Add(new TapGestureRecognizer() { Command = new Command(async () => await Navigation.PushAsync(new DestekTalebi())) });
            toolbarGrid.Add(lbl_DestekTalebi, 0, 0);
            #endregion

            #region Plaka Entry
            lbl_Plaka = new Label
            {
                Text = "ARAÇ PLAKASI",
                FontSize = 11,
            };
            entry_Plaka = new()
            {
                FontSize = 15,
                TextColor = Colors.Black,
            };
            var fr_Plaka = new Frame
            {
                Content = entry_Plaka,
                HasShadow = YF.OnPlatformumuz(false, true),
                Padding = new Thickness(15, 0),
                Margin = new Thickness(0, 0, 0, 20),
                CornerRadius = 5,
                BorderColor = YF.OnPlatformumuz(Colors.Gray, null),
            };
            #endregion
            #region Çekim Tarihi Entry
            lbl_CekimTarihi = new Label
            {
                Text = "ARAÇ ÇEKİM TARİHİ",
                FontSize = 11,
            };
            // The picker shows dates as day.month.year. The query later formats the selected date
            // the same way, with the invariant culture, for Get_CekimBilgisi.
            dp_CekimTarihi = new DatePickerCizgisiz
            {
                FontSize = 15,
                TextColor = Colors.Black,
                Format = "dd.MM.yyyy"
            };
            var fr_CekimTarihi = new Frame
            {
                Content = dp_CekimTarihi,
                HasShadow = YF.OnPlatformumuz(false, true),
                Padding = new Thickness(15, 0),
                Margin = new Thickness(0, 0, 0, 20),
                CornerRadius = 5,
                BorderColor = YF.OnPlatformumuz(Colors.Gray, null),
            };
            #endregion
            #region Doğrulama Kodu Entry
            lbl_DogrulamaKodu = new Label
            {
                Text = "DOĞRULAMA KODU",
                FontSize = 11,
            };
            // A plain label showing the current code. It is not an image, and it is updated at the
            // same moment DogrulamaKodumuz is regenerated.
            lbl_DogrulamaKoduSayilari = new Label
            {
                Text = DogrulamaKodumuz,
                FontSize = 15,
                TextColor = Colors.Black,
                VerticalTextAlignment = TextAlignment.Center,
                FontAttributes = FontAttributes.Bold | FontAttributes.Italic,
            };
            var fr_DogrulamaKoduSayilari = new Frame
            {
                Content = lbl_DogrulamaKoduSayilari,
                HasShadow = YF.OnPlatformumuz(false, true),
                Padding = new Thickness(15, 0),
                Margin = new Thickness(0, 0, 0, 20),
                CornerRadius = 5,
                BorderColor = YF.OnPlatformumuz(Colors.Gray, null),
            };
            // Numeric keyboard and a four-character limit match the range of the generated code.
            entry_DogrulamaKodu = new()
            {
                FontSize = 15,
                TextColor = Colors.Black,
                Keyboard = Microsoft.Maui.Keyboard.Numeric,
                MaxLength = 4,
            };
            var fr_DogrulamaKodu = new Frame
            {
                Content = entry_DogrulamaKodu,
                HorizontalOptions = LayoutOptions.FillAndExpand,
                HasShadow = YF.OnPlatformumuz(false, true),
                Padding = new Thickness(15, 0),
                Margin = new Thickness(0, 0, 0, 20),
                CornerRadius = 5,
                BorderColor = YF.OnPlatformumuz(Colors.Gray, null),
            };
            btn_AracCekimSorgula = new Frame
            {
                BackgroundColor=Color.FromArgb("#4285f4"),
                HasShadow = YF.OnPlatformumuz(false, true),
                CornerRadius = 10,
                HeightRequest = 40,
                Padding = 0,
                HorizontalOptions = LayoutOptions.FillAndExpand,
                Content = new StackLayout
                {
                    HorizontalOptions = LayoutOptions.CenterAndExpand,
                    VerticalOptions = LayoutOptions.CenterAndExpand,
                    Orientation = StackOrientation.Horizontal,
                    Spacing = 7,
                    Children = {
                            new Label
                            {
                                HorizontalOptions = LayoutOptions.Start,
                                FontFamily = Fontlar.Fa_Solid,
                                FontSize = 20,
                                Text = "\uF002",
                                TextColor = Colors.White
                            },
                            new Label
                            {
                                HorizontalOptions = LayoutOptions.Center,
                                VerticalOptions = LayoutOptions.CenterAndExpand,
                                HorizontalTextAlignment = TextAlignment.Center,
                                FontSize = 15,
                                Text = "Araç Çekim Sorgula",
                                TextColor = Colors.White
                            },
                        }
                }
            };
            // Command takes the async void handler as a plain Action. The command returns at the
            // handler's first await, and the rest runs on its own.
            btn_AracCekimSorgula.GestureRecognizers.Add(new TapGestureRecognizer() { Command = new Command(Komut_AracCekimSorgula) });
            // On iOS the entries, picker and code label get a fixed height of 35. The code entry
            // gets a left margin in place of its frame's padding, which is set to 0.
            if (DeviceInfo.Platform == DevicePlatform.iOS)
            {
                entry_Plaka.HeightRequest = 35;
                entry_DogrulamaKodu.HeightRequest = 35;
                entry_DogrulamaKodu.Margin = new Thickness(15, 0, 0, 0);
                lbl_DogrulamaKoduSayilari.HeightRequest = 35;
                dp_CekimTarihi.HeightRequest = 35;
                fr_DogrulamaKodu.Padding = 0;
            }
            ai = new()
            {
                IsVisible = false,
                Color = App.Renk_Mavi
            };
            #endregion
            #region Sigorta Butonu
            // This replaces the Frame created by the field initializer at the class's btn_Sigorta
            // / btn_Kasko declaration. Field initializers run before the constructor body, so the
            // instance built here is the one that is shown and tapped.
            btn_Sigorta = new()
            {
                BackgroundColor = Color.FromArgb("#4285f4"),
                HasShadow = YF.OnPlatformumuz(false, true),
                CornerRadius = 10,
                HeightRequest = 120,
                Padding = 0,
                HorizontalOptions = LayoutOptions.FillAndExpand,
                VerticalOptions = LayoutOptions.FillAndExpand,
                Content = new StackLayout
                {
                    HorizontalOptions = LayoutOptions.CenterAndExpand,
                    VerticalOptions = LayoutOptions.CenterAndExpand,
                    Spacing = 7,
                    Children = {
                            new Label
                            {
                                HorizontalOptions = LayoutOptions.CenterAndExpand,
                                FontFamily = Fontlar.Fa_Solid,
                                FontSize = 30,
                                Text = "\uF3ED",
                                TextColor = Colors.White,
                                },
                            new Label
                            {
                                HorizontalOptions = LayoutOptions.CenterAndExpand,
                                HorizontalTextAlignment = TextAlignment.Center,
                                FontSize = 15,
                                Text = "Zorunlu Trafik\nSigortası Sorgula",
                                TextColor = Colors.White
                            },
                        }
                }
            };
            btn_Sigorta.GestureRecognizers.Add(new TapGestureRecognizer() { Command = new Command(Komut_Sigorta) });
            #endregion
            #region Kasko Butonu
            btn_Kasko = new()
            {
                BackgroundColor = Color.FromArgb("#4285f4"),
                HasShadow = YF.OnPlatformumuz(false, true),
                CornerRadius = 10,
                HeightRequest = 120,
                Padding = 0,
                HorizontalOptions = LayoutOptions.FillAndExpand,
                VerticalOptions = LayoutOptions.FillAndExpand,
                Content = new StackLayout
                {
                    HorizontalOptions = LayoutOptions.CenterAndExpand,
                    VerticalOptions = LayoutOptions.CenterAndExpand,
                    Spacing = 7,
                    Children = {
                            new Label
                            {
                                HorizontalOptions = LayoutOptions.CenterAndExpand,
                                FontFamily = Fontlar.Fa_Solid,
                                FontSize = 30,
                                Text = "\uF3ED",
                                TextColor = Colors.White,
                                },
                            new Label
                            {
                                HorizontalOptions = LayoutOptions.CenterAndExpand,
                                HorizontalTextAlignment = TextAlignment.Center,
                                FontSize = 15,
                                Text = "Kasko\nSorgula",
                                TextColor = Colors.White
                            },
                        }
                }
            };
            btn_Kasko.GestureRecognizers.Add(new TapGestureRecognizer() { Command = new Command(Komut_Kasko) });
            #endregion
            #region Altta Arama Butonları
            // Two equal star columns: the traffic insurance button sits in column 0 and the
            // comprehensive cover button in column 1. EndAndExpand pushes the grid to the bottom
            // of the form.
            var aramaGrid = new Grid
            {
                HorizontalOptions = LayoutOptions.FillAndExpand,
                VerticalOptions = LayoutOptions.EndAndExpand,
                ColumnSpacing = 10,
                RowSpacing = 6,
                ColumnDefinitions =
                {
                    new ColumnDefinition { Width = new GridLength(1, GridUnitType.Star) },
                    new ColumnDefinition { Width = new GridLength(1, GridUnitType.Star) }
                }
            };
            // Each button is added only when its App setting equals exactly 1. Otherwise it is
            // built and wired but never placed on screen, and its column stays empty.
            if (App.Ayar_TrafikSigortaAcikMi == 1)
            {
                aramaGrid.Add(btn_Sigorta, 0, 0);
            }
            if (App.Ayar_KaskoAcikMi == 1)
            {
                aramaGrid.Add(btn_Kasko, 1, 0);
            }

            #endregion
            // The code label frame and the code entry frame sit side by side in a horizontal
            // stack. Only the entry frame uses FillAndExpand, so it takes the remaining width.
            var verticalStack = new StackLayout
            {
                Padding = new Thickness(30, 20),
                VerticalOptions = LayoutOptions.FillAndExpand,
                Spacing = 6,
                Children =
                {
                    lbl_Plaka,fr_Plaka,
                    lbl_CekimTarihi,fr_CekimTarihi,
                    lbl_DogrulamaKodu,
                    new StackLayout
                    {
                        HorizontalOptions = LayoutOptions.FillAndExpand,
                        Orientation = StackOrientation.Horizontal,
                        Spacing = 6,
                        Children = {fr_DogrulamaKoduSayilari,fr_DogrulamaKodu }
                    },
                    btn_AracCekimSorgula,
                    ai,
                    aramaGrid,
                }

            };

            var stack1 = new StackLayout
            {
                VerticalOptions = LayoutOptions.FillAndExpand,
                Spacing = 6,
                Children =
                {
                    toolbarGrid, verticalStack
                }
            };
            // Called while the page is being built, before Content is assigned.
            IlkDatalariGetir();
            Content = stack1;
        }

        /// <summary>
        /// These initial Frames are thrown away when the constructor assigns new ones. They exist
        /// only so the fields are declared with a value.
        /// </summary>
        Frame btn_Sigorta = new(), btn_Kasko = new();


        /// <summary>
        /// Dims the button to half opacity for 100 ms as tap feedback, then opens AcSigortaKasko
        /// with "TrafikSigorta". Komut_Kasko does the same with "Kasko".
        /// </summary>
        private async void Komut_Sigorta()
        {
            btn_Sigorta.Opacity = 0.5;
            await Task.Delay(100);
            btn_Sigorta.Opacity = 1;
            await Navigation.PushAsync(new AcSigortaKasko("TrafikSigorta"));
        }

        private async void Komut_Kasko()
        {
            btn_Kasko.Opacity = 0.5;
            await Task.Delay(100);
            btn_Kasko.Opacity = 1;
            await Navigation.PushAsync(new AcSigortaKasko("Kasko"));
        }

        /// <summary>
        /// Public, but the only call shown is from the constructor.
        /// </summary>
        public void IlkDatalariGetir()
        {
            Datalar.HataKodlariTask();
        }

        /// <summary>
        /// Computes the fee as days parked times a per-day amount chosen by tow type. Prices and
        /// the percentage come from WS as strings and are converted to decimals with
        /// YF.ConvertStringToDecimal.
        /// </summary>
        private decimal OtoparkUcretiHesapla(string CinsAdi, string TurAdi, DateTime OtoparkGiris_TarihSaatimiz)
        {

            decimal CekimTuruYuzdeligi = YF.ConvertStringToDecimal(WS.YF_CekimTuruYuzdeligi(TurAdi));

            decimal NormalOtoparkUcreti = YF.ConvertStringToDecimal(WS.YF_BuTurunNormalFiyati(CinsAdi));
            decimal HacizliOtoparkUcreti = YF.ConvertStringToDecimal(WS.YF_BuTurunHacizliFiyati(CinsAdi));

            // The number of days is computed by WS from the parking entry time.
            int HesaplaKacGun = WS.YF_HesaplaKacGun(OtoparkGiris_TarihSaatimiz);

            decimal _otoparkUcret = 0;
            // Type names are compared in lower case. Any type that matches none of the four
            // branches leaves _otoparkUcret at 0, so the fee is 0.
            if (TurAdi.ToLower() == "yakalamalı")
            {
                // Seized ("yakalamalı") vehicles pay the seized-vehicle price for their class,
                // with no percentage applied.
                _otoparkUcret = HacizliOtoparkUcreti;
            }
            else if (TurAdi.ToLower() == "diğer men")
            {
                // Example: a normal price of 100 and a percentage of 50 give 100 * 50 / 100 = 50
                // per day.
                _otoparkUcret = NormalOtoparkUcreti * CekimTuruYuzdeligi / 100;
            }
            else if (TurAdi.ToLower() == "yasak park")
            {
                _otoparkUcret = NormalOtoparkUcreti * CekimTuruYuzdeligi / 100;
            }
            else if (TurAdi.ToLower() == "genel güvenlik")
            {
                // Only the percentage is changed here. _otoparkUcret stays 0, so the fee for this
                // type is 0 whatever the day count.
                CekimTuruYuzdeligi = 0;
            }
            // Continuing the example: 3 days at 50 per day gives 150. If HesaplaKacGun returns 0,
            // the fee is 0 whatever the price.
            return HesaplaKacGun * _otoparkUcret;
        }
        /// <summary>
        /// Undoes the busy state set at the start of Komut_AracCekimSorgula. Every exit path shown
        /// in that handler calls it before showing an alert or navigating.
        /// </summary>
        public void ButonlariAc()
        {
            btn_AracCekimSorgula.IsEnabled = true;
            ai.IsVisible = false;
            ai.IsRunning = false;
        }
        private async void Komut_AracCekimSorgula()
        {
            // The 100 ms dim is tap feedback. The second delay after the spinner is shown gives
            // the UI a turn to draw it before the service calls below.
            btn_AracCekimSorgula.Opacity = 0.5;
            await Task.Delay(100);
            btn_AracCekimSorgula.Opacity = 1;
            btn_AracCekimSorgula.IsEnabled = false;
            ai.IsVisible = true;
            ai.IsRunning = true;
            await Task.Delay(100);
            // The service switch is a string compared with "Hayır". Any other value, including
            // empty, lets the query continue.
            if (App.Ayar_AracSorgulaAcikMi == "Hayır")
            {
                ButonlariAc();
                await DisplayAlert("", "Şuan için Araç Sorgulama Hizmeti verilmemektedir", "Tamam");
                return;
            }
            string dogrulamakodu = entry_DogrulamaKodu.Text;
            string Plaka = entry_Plaka.Text;
            // A null picker date becomes default(DateTime) here. Later lines use this value for
            // both service calls.
            DateTime dpCekimTarihi = dp_CekimTarihi.Date ?? default;
            // The checks run in this order: plate, code presence, code match, date. Each failure
            // re-enables the button and stops with its own alert.
            if (string.IsNullOrEmpty(Plaka) || string.IsNullOrWhiteSpace(Plaka))
            {
                ButonlariAc();
                await DisplayAlert("", "Lütfen sorgulama yapacağınız plakayı yazın", "Tamam");
                return;
            }
            if (string.IsNullOrEmpty(dogrulamakodu) || string.IsNullOrWhiteSpace(dogrulamakodu))
            {
                ButonlariAc();
                await DisplayAlert("", "Lütfen doğrulama kodunu yazın", "Tamam");
                return;
            }
            // Exact string comparison. On a mismatch the displayed code is kept, so the user can
            // retry with the same number.
            if (dogrulamakodu != DogrulamaKodumuz)
            {
                ButonlariAc();
                await DisplayAlert("", "Doğrulama kodunu hatalı girdiniz!", "Tamam");
                return;
            }
            // Convert.ToString on a null nullable date returns an empty string, so this check
            // catches a date that was never set.
            string dp = Convert.ToString(dp_CekimTarihi.Date);
            if (string.IsNullOrEmpty(dp) || string.IsNullOrWhiteSpace(dp))
            {
                ButonlariAc();
                await DisplayAlert("", "Lütfen tarih seçiniz", "Tamam");
                return;
            }
            // Apostrophes and all spaces are removed from the plate, e.g. "12 AB 345" becomes
            // "12AB345". This is the form sent to every WS call below and stored in the static
            // Plaka.
            Plaka = Plaka.Replace("'", "").Replace(" ", "");
            dogrulamakodu = dogrulamakodu.Replace("'", "");
            // A new code is issued and shown, and the entry is cleared, once validation passes.
            // The code just used can't be reused for the next query.
            DogrulamaKodumuz = new Random().Next(1234, 9999).ToString();
            lbl_DogrulamaKoduSayilari.Text = DogrulamaKodumuz;
            entry_DogrulamaKodu.Text = "";
            // The query goes on only when the ban check for App.Global_IP returns exactly 0.
            if (WS.YF_IPBanVarMi(App.Global_IP) == 0)
            {
                // The IP's query count may equal the configured limit and still pass. The limit is
                // stored as a string and converted with Convert.ToInt32.
                if (WS.YF_IPSorguSayisi(App.Global_IP) <= Convert.ToInt32(App.Ayar_AracSorgulaIPSinir))
                {
                    // This call passes the DateTime itself, while Get_CekimBilgisi below takes the
                    // date as a "dd.MM.yyyy" string.
                    CekimTuru = WS.YF_AracinCekimTurunuGetir(dpCekimTarihi, Plaka);
                    // A null result, or one no longer than one character, is treated as "no tow
                    // record" and goes to the KayitBos branch.
                    if (CekimTuru != null && CekimTuru.Length > 1)
                    {
                        // Case-sensitive match on exactly these two type names. Every other type
                        // goes to the chassis-number popup.
                        if (CekimTuru == "Yasak Park" || CekimTuru == "Genel Güvenlik")
                        {
                            // Logs the query with the device, push token, version and IP details
                            // under the label "YasakParkGenelGuvenlik". The last argument is empty
                            // because no chassis number exists on this path.
                            WS.Log_VatandasLogAracSorgu(App.Global_Platform, App.Global_IMEIveyaSIM, CrossFirebasePushNotification.Current.Token, App.Versiyon, App.Global_TlfNo, App.Global_MarkaModel, App.Global_IP, "YasakParkGenelGuvenlik", Plaka, "");
                            // The returned array is read by position from index 1 to 17, and index
                            // 0 is not read. The order of the assignments below defines which
                            // field each position means.
                            string[] CekimBilgi_Datalari = WS.Get_CekimBilgisi(dpCekimTarihi.ToString("dd.MM.yyyy", System.Globalization.CultureInfo.InvariantCulture), Plaka);
                            if (CekimBilgi_Datalari != null && CekimBilgi_Datalari.Length > 1)
                            {
                                // The qualified name is needed because the local Plaka declared in
                                // this method hides the static field.
                                AracSorgu.Plaka = Plaka;
                                CekimId = CekimBilgi_Datalari[1];
                                BirimAdi = CekimBilgi_Datalari[2];
                                CekiciOdemeAcikMi = CekimBilgi_Datalari[3];
                                Cekim_TarihSaat = CekimBilgi_Datalari[4];
                                OtoparkGiris_TarihSaat = CekimBilgi_Datalari[5];
                                CekimSebebi = CekimBilgi_Datalari[6];
                                // The vehicle class and the tow type from the record are kept as
                                // locals only. They feed OtoparkUcretiHesapla and are not stored
                                // in static fields.
                                string CekimCinsi = CekimBilgi_Datalari[7];
                                string CekimTuru = CekimBilgi_Datalari[8];
                                Otopark_Adi = CekimBilgi_Datalari[9];
                                Otopark_Id = CekimBilgi_Datalari[10];
                                OtoparkAdresi = CekimBilgi_Datalari[11];
                                OtoparkTelefon = CekimBilgi_Datalari[12];
                                OtoparkEnlem = CekimBilgi_Datalari[13];
                                OtoparkBoylam = CekimBilgi_Datalari[14];
                                OdemeReferansNo = CekimBilgi_Datalari[15];
                                OdemeTelefonNo = CekimBilgi_Datalari[16];
                                OdemeEPosta = CekimBilgi_Datalari[17];
                                // The parking entry time string from position 5 is converted back
                                // to a DateTime for the day count.
                                OtoparkUcreti = OtoparkUcretiHesapla(CekimCinsi, CekimTuru, YF.ConvertStringToDateTime(OtoparkGiris_TarihSaat));
                                ButonlariAc();
                                // All static result fields, including the fee, are set before this
                                // push.
                                await Navigation.PushAsync(new AracSorguSonucu());
                            }
                            else
                            {
                                string mesaj = $"Seçilen tarihte {Plaka} plakalı araca ait çekim bilgisi bulunmamaktadır";
                                ButonlariAc();
                                await DisplayAlert("", mesaj, "Tamam");
                            }

                        }
                        else
                        {
                            ButonlariAc();
                            // The button is re-enabled before the popup opens, so the page is
                            // usable again once the popup closes. The cleaned plate is passed in
                            // for the chassis lookup.
                            await Navigation.PushPopupAsync(new AracSorguMen(Plaka), true);
                        }
                    }
                    else
                    {
                        // An empty result is logged under "KayitBos", with the plate and an empty
                        // chassis number.
                        WS.Log_VatandasLogAracSorgu(App.Global_Platform, App.Global_IMEIveyaSIM, CrossFirebasePushNotification.Current.Token, App.Versiyon, App.Global_TlfNo, App.Global_MarkaModel, App.Global_IP, "KayitBos", Plaka, "");
                        string mesaj = $"Seçilen tarihte {Plaka} plakalı araca ait çekim bilgisi bulunmamaktadır";
                        ButonlariAc();
                        await DisplayAlert("", mesaj, "Tamam");
                    }
                }
                else
                {
                    ButonlariAc();
                    await DisplayAlert("", "İşleminize devam edilemiyor Günlük Sorgu Limitini aştınız!", "Tamam");
                }
            }
            else
            {
                ButonlariAc();
                await DisplayAlert("", "İşlem yapmanız sistem tarafından engellendi!", "Tamam");
            }
        }



        /// <summary>
        /// A modal popup, nested in the page, that asks for the chassis number of a vehicle whose
        /// tow type isn't handled by the date lookup. It writes its results into the outer class's
        /// static fields.
        /// </summary>
        public class AracSorguMen : PopupPage
        {
            private Entry e_Plaka, e_SasiNo;
            private string GelenPlaka;
            public AracSorguMen(string G_Plaka)
            {
                GelenPlaka = G_Plaka;
                this.Padding = 10;
                var formGrid = new Grid
                {
                    RowSpacing=10,
                    ColumnSpacing=10,
                    Padding=new Thickness(10,10,10,0),
                    VerticalOptions=LayoutOptions.Center,
                    RowDefinitions=
                    {
                        new RowDefinition{ Height=50},
                        new RowDefinition{ Height=50}
                    },
                    ColumnDefinitions=
                    {
                        new ColumnDefinition{Width=new GridLength(1,GridUnitType.Auto)},
                        new ColumnDefinition{Width=new GridLength(1,GridUnitType.Star)}
                    }
                };
                var lbl_PlakaBaslik = new Label
                {
                    Text="Plaka",
                    FontSize=13,
                    FontAttributes=FontAttributes.Bold,
                    TextColor=Colors.Black,
                    VerticalOptions=LayoutOptions.Center
                };
                var lbl_SasiNoBaslik = new Label
                {
                    Text="Şasi No",
                    FontSize=13,
                    FontAttributes=FontAttributes.Bold,
                    TextColor=Colors.Black,
                    VerticalOptions=LayoutOptions.Center
                };
                // The plate is shown disabled, so the user can't change the plate the page already
                // validated.
                e_Plaka=new Entry
                {
                    Text=GelenPlaka,
                    IsEnabled=false,
                    FontSize=15,
                    TextColor=Colors.Black,
                    HorizontalOptions=LayoutOptions.FillAndExpand
                };
                e_SasiNo=new Entry
                {
                    FontSize=15,
                    TextColor=Colors.Black,
                    HorizontalOptions  = LayoutOptions.FillAndExpand
                };
                var btn_Vazgec = new Button
                {
                    BackgroundColor=App.Renk_Turuncu,
                    Text = "Vazgeç",
                    TextColor = Colors.White,
                    HorizontalOptions=LayoutOptions.FillAndExpand,
                    CornerRadius=15,
                    HeightRequest=40
                };
                var btn_DevamEt = new Button
                {
                    BackgroundColor=App.Renk_Yesil,
                    Text = "Devam Et",
                    TextColor = Colors.White,
                    HorizontalOptions=LayoutOptions.FillAndExpand,
                    CornerRadius=15,
                    HeightRequest=40
                };
                var butonStack = new StackLayout
                {
                    Orientation = StackOrientation.Horizontal,
                    BackgroundColor = Colors.White,
                    Children=
                    {
                        btn_Vazgec, btn_DevamEt
                    },
                    Spacing=10,
                    Padding=10
                };
                // Closes only the popup and writes no fields.
                btn_Vazgec.Clicked += async (s, e) =>
                {
                    await Navigation.PopPopupAsync(true);
                };
                // The plate comes from the constructor parameter. It is the same value as
                // GelenPlaka.
                btn_DevamEt.Clicked += async (s, e) =>
                {
                    string sasino = e_SasiNo.Text;
                    string plaka = G_Plaka;

                    // A chassis number that is empty or only whitespace stops the handler with an
                    // alert and leaves both buttons enabled.
                    if (string.IsNullOrEmpty(sasino) || string.IsNullOrWhiteSpace(sasino))
                    {
                        await DisplayAlert("", "Lütfen sorgulama yapacağınız şasi no yazın", "Tamam");
                        return;
                    }

                    // Only apostrophes are removed. Spaces in the chassis number are kept, unlike
                    // the plate.
                    sasino = sasino.Replace("'", "");

                    // Both buttons stay disabled during the log call and the lookup. This blocks a
                    // second submit or a close in the middle of the request.
                    btn_Vazgec.IsEnabled = false;
                    btn_DevamEt.IsEnabled = false;

                    WS.Log_VatandasLogAracSorgu(App.Global_Platform, App.Global_IMEIveyaSIM, CrossFirebasePushNotification.Current.Token, App.Versiyon, App.Global_TlfNo, App.Global_MarkaModel, App.Global_IP, "DiğerMenYakalamalı", plaka, sasino);
                    // This record has its own layout: positions 1 to 9 hold the id, unit, tow
                    // time, reason, unit address, phone, latitude, longitude and payment
                    // reference. It differs from the date-based record.
                    string[] CekimBilgi_Datalari = WS.Get_CekimBilgisiMen(plaka, sasino);
                    if (CekimBilgi_Datalari != null && CekimBilgi_Datalari.Length > 1)
                    {
                        // Plaka and the other names here refer to the outer class's static fields,
                        // which the nested class can reach without qualification.
                        Plaka = plaka;
                        CekimId = CekimBilgi_Datalari[1];
                        BirimAdi = CekimBilgi_Datalari[2];
                        Cekim_TarihSaat = CekimBilgi_Datalari[3];
                        CekimSebebi = CekimBilgi_Datalari[4];
                        MenBirimAdres = CekimBilgi_Datalari[5];
                        MenBirimTelefonNo = CekimBilgi_Datalari[6];
                        BirimEnlem = CekimBilgi_Datalari[7];
                        BirimBoylam = CekimBilgi_Datalari[8];
                        OdemeReferansNo = CekimBilgi_Datalari[9];

                        MenSasiNo = sasino;
                        // The note shown to the user is built from the unit name, telling them to
                        // apply to that unit.
                        MenNot = BirimAdi + " birimine müracaat ediniz.";

                        // The result page is pushed first and the popup is popped after it.
                        await Navigation.PushAsync(new AracSorguSonucu_Men());
                        await Navigation.PopPopupAsync(true);
                    }
                    else
                    {
                        // On no result, both buttons are re-enabled so the user can correct the
                        // chassis number or cancel.
                        string mesaj = sasino + " şaşi numaralı ve " + plaka + " plakalı araca ait trafikten men bilgisi bulunmamaktadır.";
                        await DisplayAlert("", mesaj, "Tamam");
                        btn_Vazgec.IsEnabled = true;
                        btn_DevamEt.IsEnabled = true;
                    }


                };
                formGrid.Add(lbl_PlakaBaslik, 0, 0);
                formGrid.Add(e_Plaka, 1, 0);
                formGrid.Add(lbl_SasiNoBaslik, 0, 1);
                formGrid.Add(e_SasiNo, 1, 1);
                var ra_Stack = new StackLayout
                {
                    VerticalOptions = LayoutOptions.Center,
                    HorizontalOptions = LayoutOptions.FillAndExpand,
                    Spacing = 0,
                    BackgroundColor = Colors.White,
                    Children =
                {
                    new Label
                    {
                        Text = "Menli Araç Sorgulama Formu",
                        Margin = new Thickness(10, 10, 10, 5),
                        TextColor = Colors.Black,
                        FontAttributes = FontAttributes.Bold,
                    },
                    new BoxView
                    {
                        HeightRequest=1,
                        Color = Color.FromRgb(125,125,125)
                    },
                    formGrid,
                    butonStack
                }
                };
                ScrollView rootScrollView = new ScrollView
                {
                    Content = ra_Stack,
                };
                Content = rootScrollView;
                // Tapping outside the popup does nothing. Vazgeç or a successful lookup are the
                // only ways the popup closes itself.
                CloseWhenBackgroundIsClicked = false;
            }

        }
    }
}
