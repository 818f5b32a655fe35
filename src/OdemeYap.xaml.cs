/*
 * Builds a card payment page: a two-column grid of inputs for the cardholder name, card number,
 * expiry, security code, phone and e-mail, with an info card on top showing the queried plate and
 * car park and a card at the bottom holding the fee and the pay button. The card-number entry
 * regroups its digits in fours as the user types. The pay button checks each field in turn, then
 * reshapes the values into the form the gateway receives. Yonlendir logs the attempt and pushes a
 * new page whose WebView posts those values as a self-submitting HTML form. It then watches that
 * WebView's navigations for the gateway's result pages and swaps in a success or error view. The
 * nested card classes read the static fee label, the pay button and AracSorgu data, so they must
 * be built after those are set.
 */
using System.Text;
using System.Web;
using Plugin.FirebasePushNotifications;
using SfInputs = Syncfusion.Maui.Inputs;
using SfCore = Syncfusion.Maui.Core;

namespace PelvaVik;

public class OdemeYap : ContentPage
{
    /// <summary>
    /// Static so the nested card views can reach them; each new OdemeYap overwrites these shared
    /// references, so every handler reads the controls of the most recently constructed page.
    /// </summary>
    static Entry Entry_KK_Numara;
    static Entry Entry_KK_AdiSoyadi;
    static Entry Entry_KK_CVC;
    static SfInputs.SfMaskedEntry Entry_TelefonNo;
    static SfInputs.SfMaskedEntry Entry_SKT;
    static Entry Entry_EPosta;
    static Label lbl_Tutar;
    static Button btn_OdemeYap;

    /// <summary>
    /// Filled input layouts that wrap each entry with its floating hint; only the constructor uses
    /// them.
    /// </summary>
    SfCore.SfTextInputLayout sf_AdiSoyadi, sf_KartNumarasi, sf_SKT, sf_CVC, sf_TelefonNo, sf_EPosta;

    public OdemeYap()
    {
        Title = "Ödeme Yap";
        Entry_KK_AdiSoyadi = new Entry { FontSize = 15, VerticalOptions = LayoutOptions.Center, Placeholder = "Adı Soyadı", };
        Entry_KK_AdiSoyadi.TextChanged += (s, e) => {  };

        // MaxLength 19 fits 16 digits plus the three spaces the TextChanged handler inserts, which
        // is also the exact length the pay button requires.
        Entry_KK_Numara = new Entry { FontSize = 15, VerticalOptions = LayoutOptions.Center, Placeholder = "Kart Numarası", Keyboard = Keyboard.Numeric, MaxLength = 19 };
        Entry_KK_Numara.TextChanged += Entry_KK_Numara_TextChanged;

        // Three digits; the pay button rejects anything shorter.
        Entry_KK_CVC = new Entry { FontSize = 17, VerticalOptions = LayoutOptions.Center, MaxLength = 3, Placeholder = "Kartın arkasındaki 3 hane", Keyboard = Keyboard.Numeric };
        Entry_KK_CVC.TextChanged += (s, e) => {  };

        // With the Simple mask the value keeps the literal parentheses and spaces, so the pay
        // button compares it against the formatted zero form and sends it to the gateway in that
        // formatted shape.
        Entry_TelefonNo = new SfInputs.SfMaskedEntry { FontSize = 15, VerticalOptions = LayoutOptions.Center, Placeholder = "Telefon No", Mask = "(500) 000 00 00", Keyboard = Keyboard.Numeric, ValidationMode = SfInputs.InputValidationMode.LostFocus, MaskType = SfInputs.MaskedEntryMaskType.Simple };
        Entry_TelefonNo.ValueChanged += Entry_TelefonNo_TextChanged;

        // The escaped slash, 2 and 0 are literals, so only the month and the last two year digits
        // are typed and Value reads like "05 / 2027"; the pay button slices month and year out of
        // those fixed positions.
        Entry_SKT = new SfInputs.SfMaskedEntry { FontSize = 15, VerticalOptions = LayoutOptions.Center, Mask = @"00 \/ \2\000", Placeholder = "SKT Ay / Yıl", Keyboard = Keyboard.Numeric, ValidationMode = SfInputs.InputValidationMode.LostFocus, MaskType = SfInputs.MaskedEntryMaskType.Simple };
        Entry_SKT.ValueChanged += Entry_SKT_TextChanged;

        Entry_EPosta = new Entry { FontSize = 15, VerticalOptions = LayoutOptions.Center, Keyboard = Keyboard.Email };

        // The fee is read once here; the same App value is later normalised into the Tutar posted
        // to the gateway.
        lbl_Tutar = new Label { Text = Convert.ToString(App.Ayar_AracSorgulaCekiciUcreti) + " TL", TextColor = Color.FromArgb("#EA4335"), FontSize = 17, FontAttributes = FontAttributes.Bold };

        // Not placed in this page's grid directly: OdemeYap_Baslik puts this static button into
        // its own grid.
        btn_OdemeYap = new Button { Text = "Ödeme Yap", BackgroundColor = Color.FromArgb("#4285f4"), TextColor = Colors.White, FontSize = 15, CornerRadius = 15, HeightRequest = 40 };
        btn_OdemeYap.Clicked += Btn_OdemeYap_Clicked;

        // Seven auto-height rows by two equal columns: info card, name, card number, expiry and
        // security code side by side, phone, e-mail, fee card.
        var gridStack = new Grid
        {
            Padding = 10,
            RowSpacing = 6,
            ColumnSpacing = 5,
            RowDefinitions =
            {
                new RowDefinition { Height = new GridLength(1, GridUnitType.Auto) },
                new RowDefinition { Height = new GridLength(1, GridUnitType.Auto) },
                new RowDefinition { Height = new GridLength(1, GridUnitType.Auto) },
                new RowDefinition { Height = new GridLength(1, GridUnitType.Auto) },
                new RowDefinition { Height = new GridLength(1, GridUnitType.Auto) },
                new RowDefinition { Height = new GridLength(1, GridUnitType.Auto) },
                new RowDefinition { Height = new GridLength(1, GridUnitType.Auto) }
            },
            ColumnDefinitions =
            {
                new ColumnDefinition { Width = new GridLength(1, GridUnitType.Star) },
                new ColumnDefinition { Width = new GridLength(1, GridUnitType.Star) }
            }
        };

        sf_AdiSoyadi = new SfCore.SfTextInputLayout { ContainerType = SfCore.ContainerType.Filled, HeightRequest = 60, ReserveSpaceForAssistiveLabels = false, Hint = "Kart Sahibinin Adı Soyadı", Content = Entry_KK_AdiSoyadi };
        sf_KartNumarasi = new SfCore.SfTextInputLayout
        {
            ContainerType = SfCore.ContainerType.Filled,
            HeightRequest = 60,
            ReserveSpaceForAssistiveLabels = false,
            Hint = "Kart Numarası",
            Content = Entry_KK_Numara,
        };
        sf_SKT = new SfCore.SfTextInputLayout { ContainerType = SfCore.ContainerType.Filled, HeightRequest = 60, ReserveSpaceForAssistiveLabels = false, Hint = "SKT Ay / Yıl", Content = Entry_SKT };
        sf_CVC = new SfCore.SfTextInputLayout { ContainerType = SfCore.ContainerType.Filled, HeightRequest = 60, ReserveSpaceForAssistiveLabels = false, Hint = "Güvenlik Kodu", Content = Entry_KK_CVC };
        sf_TelefonNo = new SfCore.SfTextInputLayout { ContainerType = SfCore.ContainerType.Filled, HeightRequest = 60, ReserveSpaceForAssistiveLabels = false, Hint = "Telefon No", Content = Entry_TelefonNo };
        sf_EPosta = new SfCore.SfTextInputLayout { ContainerType = SfCore.ContainerType.Filled, HeightRequest = 60, ReserveSpaceForAssistiveLabels = false, Hint = "E-Posta", Content = Entry_EPosta };
        // Bilgi_Card reads AracSorgu while it is constructed, so it shows the plate and car park
        // held there when this page is opened.
        var bilgiCard = new Bilgi_Card();
        gridStack.Add(bilgiCard, 0, 0); Grid.SetColumnSpan(bilgiCard, 2);
        gridStack.Add(sf_AdiSoyadi, 0, 1); Grid.SetColumnSpan(sf_AdiSoyadi, 2);
        gridStack.Add(sf_KartNumarasi, 0, 2); Grid.SetColumnSpan(sf_KartNumarasi, 2);
        // Expiry and security code are the only fields sharing a row, one per column; every other
        // row spans both columns.
        gridStack.Add(sf_SKT, 0, 3);
        gridStack.Add(sf_CVC, 1, 3);
        gridStack.Add(sf_TelefonNo, 0, 4); Grid.SetColumnSpan(sf_TelefonNo, 2);
        gridStack.Add(sf_EPosta, 0, 5); Grid.SetColumnSpan(sf_EPosta, 2);
        // Must come after lbl_Tutar and btn_OdemeYap are created, since OdemeYap_Baslik adds those
        // static controls to its grid; built earlier it would receive null or the previous page's
        // controls.
        var odemeYapCard = new OdemeYap_Card();
        gridStack.Add(odemeYapCard, 0, 6); Grid.SetColumnSpan(odemeYapCard, 2);

        // The scroll view lets the seven rows scroll when they are taller than the page.
        Content = new ScrollView { Content = gridStack };
    }

    private void Entry_TelefonNo_TextChanged(object sender, SfInputs.MaskedEntryValueChangedEventArgs e)
    {

    }

    private void Entry_SKT_TextChanged(object sender, SfInputs.MaskedEntryValueChangedEventArgs e)
    {

    }

    /// <summary>
    /// Strips the existing spaces first, so the grouping into blocks of four is recomputed from the
    /// bare digits on every change.
    /// </summary>
    private void Entry_KK_Numara_TextChanged(object sender, TextChangedEventArgs e)
    {
        // Detached while the text is rewritten below, since assigning Text raises TextChanged
        // again and would re-enter this handler; both exit paths reattach it.
        Entry_KK_Numara.TextChanged -= Entry_KK_Numara_TextChanged;

        var text = Entry_KK_Numara.Text.Replace(" ", "");
        var TextFormat = "";

        // A non-digit edit is undone by restoring the previous text; an empty field skips this
        // and, with no branch matching, stays empty.
        if (!ExtensionManager.IsNumeric(text) && !string.IsNullOrEmpty(text))
        {
            Entry_KK_Numara.Text = e.OldTextValue;
            Entry_KK_Numara.TextChanged += Entry_KK_Numara_TextChanged;
            return;
        }

        // Example: typing the sixth digit gives "123456", written back as "1234 56". At exactly 4,
        // 8 or 12 digits no branch matches and the text is kept, already grouped by the previous
        // keystroke, e.g. "1234 5678".
        if (text.Length > 4 && text.Length < 8)
        { TextFormat = text.Substring(0, 4) + " " + text.Substring(4); }

        // Example: "1234567890" becomes "1234 5678 90".
        if (text.Length > 8 && text.Length < 12)
        { TextFormat = text.Substring(0, 4) + " " + text.Substring(4, 4) + " " + text.Substring(8); }

        // Sixteen digits give "1234 5678 9012 3456", 19 characters, which fills MaxLength and is
        // what the pay button accepts.
        if (text.Length > 12 && text.Length <= 16)
        { TextFormat = text.Substring(0, 4) + " " + text.Substring(4, 4) + " " + text.Substring(8, 4) + " " + text.Substring(12); }

        // An empty TextFormat means no regrouping applies, so the entry keeps what the user typed.
        if (!string.IsNullOrEmpty(TextFormat))
        { Entry_KK_Numara.Text = TextFormat; }

        Entry_KK_Numara.TextChanged += Entry_KK_Numara_TextChanged;
    }

    /// <summary>
    /// Stops at the first invalid field with an alert and returns. Only when every check passes are
    /// the values reshaped and handed to Yonlendir, which, being async void, is started without
    /// being awaited.
    /// </summary>
    private async void Btn_OdemeYap_Clicked(object sender, EventArgs e)
    {
        if (string.IsNullOrEmpty(Entry_KK_AdiSoyadi.Text) || string.IsNullOrWhiteSpace(Entry_KK_AdiSoyadi.Text))
        {
            await DisplayAlert("", "Kart sahibinin adını soyadını yazınız", "Tamam");
            return;
        }

        if (string.IsNullOrEmpty(Entry_KK_Numara.Text) || string.IsNullOrWhiteSpace(Entry_KK_Numara.Text))
        {
            await DisplayAlert("", "Kart numarası yazınız", "Tamam");
            return;
        }

        // Length counts the spaces the formatter inserts, so 19 characters means 16 digits; a
        // 15-digit number formats to 18 characters and is rejected here.
        if (Entry_KK_Numara.Text.Length < 19)
        {
            await DisplayAlert("", "16 haneli Kart numarası yazınız", "Tamam");
            return;
        }

        if (string.IsNullOrEmpty(Entry_KK_CVC.Text) || string.IsNullOrWhiteSpace(Entry_KK_CVC.Text) || Entry_KK_CVC.Text.Length < 3)
        {
            await DisplayAlert("", "Güvenlik Kodu yazınız", "Tamam");
            return;
        }

        // Both strings count as no expiry entered: the zero-filled form and the prompt form where
        // only the literal 20 is present.
        if (Convert.ToString(Entry_SKT.Value) == "00 / 2000" || Convert.ToString(Entry_SKT.Value) == "__ / 20__")
        {
            await DisplayAlert("", "Son Kul. Tarihi yazınız", "Tamam");
            return;
        }

        // The mask fixes the leading 5, so both the all-zero value and a prompt form that is not
        // filled to the end are treated as no number given.
        if (Convert.ToString(Entry_TelefonNo.Value) == "(500) 000 00 00" || Convert.ToString(Entry_TelefonNo.Value).Contains('_'))
        {
            await DisplayAlert("", "Geçerli telefon numarası yazınız", "Tamam");
            return;
        }

        {
            // Spaces become underscores before upper-casing and diacritic removal, so "ab cd" is
            // sent as "AB_CD".
            string KKAdiSoyadi = Strings.RemoveDiacritics(Entry_KK_AdiSoyadi.Text.Replace(" ", "_").ToUpper());
            // The gateway receives the bare 16 digits without the display spaces.
            string KKNo = Entry_KK_Numara.Text.Replace(" ", "");
            // Year then month: "05 / 2027" gives Substring(7, 2) = "27" and Substring(0, 2) =
            // "05", so KKSKT is "2705".
            string KKSKT = Convert.ToString(Entry_SKT.Value).Substring(7, 2) + Convert.ToString(Entry_SKT.Value).Substring(0, 2);
            string KKCVC = Entry_KK_CVC.Text;
            string Plaka = AracSorgu.Plaka;
            Plaka = Plaka.Replace(" ", "");
            // Normalised to a dot-decimal string: 150 becomes "150.00" and a comma-culture "150,5"
            // becomes "150.5"; a value that already has a decimal part is not padded to two
            // places.
            string Tutar = Convert.ToString(App.Ayar_AracSorgulaCekiciUcreti);
            if (Tutar.Contains(","))
            {
                Tutar = Tutar.Replace(",", ".");
            }

            if (!Tutar.Contains("."))
            {
                Tutar += ".00";
            }
            string CekimId = AracSorgu.CekimId;
            // Sent in its masked form, parentheses and spaces included.
            string TelefonNo = Convert.ToString(Entry_TelefonNo.Value);
            string EPosta = Entry_EPosta.Text;
            Yonlendir(CekimId, Tutar, Plaka, KKAdiSoyadi, KKNo, KKSKT, KKCVC, TelefonNo, EPosta);
        }
    }

    /// <summary>
    /// Called from the pay button after validation; KKNo must hold at least 16 characters because
    /// characters 13 to 16 are cut out for the log call.
    /// </summary>
    public async void Yonlendir(string CekimId, string Tutar, string Plaka, string KKAdiSoyadi, string KKNo, string KKSKT, string KKCVC, string TelefonNo, string EPosta)
    {
        // Created up front as the result page; the Navigating handler later swaps its Content and
        // Title in place rather than pushing another page.
        ContentPage cp = new ContentPage();
        // Records the attempt before any redirect; the returned id is passed, converted to a
        // string, to the success or error log call made from the Navigating handler.
        var LogOdemeId = WS.Log_VatandasLogOdeme(App.Global_Platform, App.Global_IMEIveyaSIM, CrossFirebasePushNotification.Current.Token, App.Versiyon, App.Global_TlfNo, App.Global_MarkaModel, App.Global_IP, AracSorgu.CekimId, Plaka, KKNo.Substring(12, 4));

        // The onload script submits the hidden form at once, so loading this HTML in the WebView
        // sends a POST of all fields to the form action; the noscript button is the manual
        // fallback.
        var OdemeFormuHtml = @"<html>
                          <head>
                            <meta name=""viewport"" content=""width=device-width"" />
                            <title>MpiForm</title>
                            <script>
                              function postPage() {
                              document.forms[""frmMpiForm""].submit();
                              }
                            </script>
                          </head>
                          <body onload=""javascript:postPage();"">
                            <form action=""@GidilecekUrl"" method=""post"" id=""frmMpiForm"" name=""frmMpiForm"">
                              <input type=""hidden"" name=""CekimId"" value=""@CekimId"" />
                              <input type=""hidden"" name=""Tutar"" value=""@Tutar"" />
                              <input type=""hidden"" name=""Plaka"" value=""@Plaka"" />
                              <input type=""hidden"" name=""KKAdiSoyadi"" value=""@KKAdiSoyadi"" />
                              <input type=""hidden"" name=""KKNo"" value=""@KKNo"" />
                              <input type=""hidden"" name=""KKSKT"" value=""@KKSKT"" />
                              <input type=""hidden"" name=""KKCVC"" value=""@KKCVC"" />
                              <input type=""hidden"" name=""TelefonNo"" value=""@TelefonNo"" />
                              <input type=""hidden"" name=""EPosta"" value=""@EPosta"" />
                              <noscript>
                                <input type=""submit"" id=""btnSubmit"" value=""Gönder"" />
                              </noscript>
                            </form>
                          </body>
                        </html>";

        string GidilecekUrl = "https://www.payment-gateway.example/Odeme/Ode.aspx";
        OdemeFormuHtml = OdemeFormuHtml.Replace("@GidilecekUrl", GidilecekUrl);
        // Values are HTML-attribute-encoded, so a quote or ampersand in user input is written as
        // an entity inside the quoted value rather than as markup.
        OdemeFormuHtml = OdemeFormuHtml.Replace("@CekimId", HttpUtility.HtmlAttributeEncode(CekimId));
        OdemeFormuHtml = OdemeFormuHtml.Replace("@Tutar", HttpUtility.HtmlAttributeEncode(Tutar));
        OdemeFormuHtml = OdemeFormuHtml.Replace("@Plaka", HttpUtility.HtmlAttributeEncode(Plaka));
        OdemeFormuHtml = OdemeFormuHtml.Replace("@KKAdiSoyadi", HttpUtility.HtmlAttributeEncode(KKAdiSoyadi));
        OdemeFormuHtml = OdemeFormuHtml.Replace("@KKNo", HttpUtility.HtmlAttributeEncode(KKNo));
        OdemeFormuHtml = OdemeFormuHtml.Replace("@KKSKT", HttpUtility.HtmlAttributeEncode(KKSKT));
        OdemeFormuHtml = OdemeFormuHtml.Replace("@KKCVC", HttpUtility.HtmlAttributeEncode(KKCVC));
        OdemeFormuHtml = OdemeFormuHtml.Replace("@TelefonNo", HttpUtility.HtmlAttributeEncode(TelefonNo));
        OdemeFormuHtml = OdemeFormuHtml.Replace("@EPosta", HttpUtility.HtmlAttributeEncode(EPosta));

        WebView webView = new WebView
        {
            Source = new HtmlWebViewSource { Html = OdemeFormuHtml },
            HorizontalOptions = LayoutOptions.FillAndExpand,
            VerticalOptions = LayoutOptions.FillAndExpand
        };

        // Runs for each navigation inside the WebView, including the initial form post. It
        // dismisses the waiting toast, then matches the lower-cased URL against the gateway's
        // result pages. The handler does not cancel navigation; it replaces cp's content instead.
        webView.Navigating += (s, e) =>
        {
            DependencyService.Get<DS_ToastYap>().ToastIptalEt();
            string redirectUrl = e.Url;
            // On success the pay button on AracSorguSonucu is relabelled and enlarged, and this
            // form page is removed from the navigation stack, so going back from the result skips
            // it.
            if (redirectUrl.ToLower().Contains("sonucbasarili.aspx"))
            {
                WS.Log_VatandasLogOdemeBasarili(Convert.ToString(LogOdemeId));
                cp.Content = new OdemeSonuc_Basarili(CekimId, TelefonNo, EPosta).Content;
                AracSorguSonucu.btn_Ode.HeightRequest = 60;
                AracSorguSonucu.btn_Ode.Text = "ÜCRET ÖDENDİ. DEKONTU GÖSTER";
                this.Navigation.RemovePage(this);
            }

            else if (redirectUrl.ToLower().Contains("hata3d.aspx") || redirectUrl.ToLower().Contains("hata3dsonrasi.aspx"))
            {
                // The code is everything after "HataKodu=" to the end of the URL, e.g.
                // "...hata3d.aspx?HataKodu=99" gives "99"; a code not found in the list leaves the
                // detail empty.
                string HataKodu = redirectUrl.Substring(redirectUrl.IndexOf("HataKodu=") + 9);
                string HataKoduDetayi = "";
                var Hata = Ortak.Datalar.HataKodlariListemiz.Where(x => x.HataKodu == HataKodu).FirstOrDefault();
                if (Hata != null)
                {
                    HataKoduDetayi = Hata.Hata;
                }

                WS.Log_VatandasLogOdemeHata(HataKodu, HataKoduDetayi, Convert.ToString(LogOdemeId));
                cp.Title = "Hata Oluştu";
                cp.Content = new OdemeSonuc_Hata(CekimId, HataKodu, HataKoduDetayi, TelefonNo, EPosta).Content;
            }
            else if (redirectUrl.ToLower().Contains("hatasanalpos.aspx"))
            {
                // The code sits between "HataKodu=" and "&Hata=". "Hata=" first matches inside
                // "&Hata=", since "HataKodu=" has no "=" straight after "Hata". Example:
                // "?HataKodu=12&Hata=Kart%20red" gives code "12" and, after UTF-8 URL decoding,
                // the detail "Kart red".
                string HataKodu = redirectUrl.Substring(redirectUrl.IndexOf("HataKodu=") + 9);
                HataKodu = HataKodu.Substring(0, HataKodu.IndexOf("&Hata="));
                // Hata mesajı çekiliyor
                string HataKoduDetayi = redirectUrl.Substring(redirectUrl.IndexOf("Hata=") + 5);
                HataKoduDetayi = HttpUtility.UrlDecode(HataKoduDetayi, Encoding.UTF8);

                WS.Log_VatandasLogOdemeHata(HataKodu, HataKoduDetayi, Convert.ToString(LogOdemeId));
                cp.Title = "Hata Oluştu";
                cp.Content = new OdemeSonuc_Hata(CekimId, HataKodu, HataKoduDetayi, TelefonNo, EPosta).Content;
            }
        };

        // The WebView sits in a filling StackLayout, which is the content the handler later
        // overwrites.
        var stack = new StackLayout { VerticalOptions = LayoutOptions.FillAndExpand, HorizontalOptions = LayoutOptions.FillAndExpand };
        stack.Children.Add(webView);

        cp.Title = "Ödeme Yap";
        cp.Content = stack;
        // The toast is shown only after the page is pushed and only on Android; the Navigating
        // handler calls ToastIptalEt on each navigation to dismiss it.
        await this.Navigation.PushAsync(cp);
        if (DeviceInfo.Platform == DevicePlatform.Android)
            DependencyService.Get<DS_ToastYap>().ToastYap("Ödeme sayfasına yönlendiriliyor, lütfen bekleyin");
    }

    /// <summary>
    /// Wraps Bilgi_Icerik in a single-cell grid whose one-unit padding lets the
    /// App.Kenarlik_OrtaGri_Renk background show as a frame around the white content.
    /// </summary>
    public class Bilgi_Card : ContentView
    {
        public Bilgi_Card()
        {
            var gridStack = new Grid()
            {
                Padding = 1,
                RowSpacing = 1,
                ColumnSpacing = 1,
                BackgroundColor = App.Kenarlik_OrtaGri_Renk,
                VerticalOptions = LayoutOptions.FillAndExpand,
                ColumnDefinitions =
                {
                    new ColumnDefinition { Width = new GridLength(1, GridUnitType.Star) }
                },
                RowDefinitions =
                {
                     new RowDefinition { Height = new GridLength(30, GridUnitType.Auto) }
                }
            };
            gridStack.Add(new Bilgi_Icerik(), 0, 0);
            Content = gridStack;
        }
    }

    /// <summary>
    /// Two rows of icon caption on the left and value on the right; the values are copied from
    /// AracSorgu when constructed and are not refreshed afterwards.
    /// </summary>
    public class Bilgi_Icerik : ContentView
    {
        Label Plaka, BulunduguOtopark;
        public Bilgi_Icerik()
        {
            var gridStack = new Grid()
            {
                BackgroundColor = Colors.White,
                ColumnSpacing = 3,
                RowSpacing = 5,
                Padding = new Thickness(10, 5, 5, 5),
                VerticalOptions = LayoutOptions.CenterAndExpand,
                ColumnDefinitions =
                {
                    new ColumnDefinition { Width = new GridLength(1, GridUnitType.Star) },
                    new ColumnDefinition { Width = new GridLength(1, GridUnitType.Star) }
                },
                RowDefinitions =
                {
                     new RowDefinition { Height = new GridLength(1, GridUnitType.Auto) },
                     new RowDefinition { Height = new GridLength(1, GridUnitType.Auto) }
                }
            };

            Label lbl_Plaka = new Label { FormattedText = new FormattedString { Spans = { new Span { Text = "\uF1B9 ", FontFamily = Fontlar.Fa_Solid, TextColor = Color.FromArgb("#4285f4"), FontSize = 17 }, new Span { Text = $"Aracın Plakası", FontSize = 13 } } } };
            // Shown in upper case, while the plate posted to the gateway has its spaces removed
            // and keeps its case.
            Plaka = new Label { Text = AracSorgu.Plaka.ToUpper(), FontSize = 14, HorizontalOptions = LayoutOptions.EndAndExpand, TextColor = Colors.Black };

            Label lbl_BulunduguOtopark = new Label { FormattedText = new FormattedString { Spans = { new Span { Text = "\uF540 ", FontFamily = Fontlar.Fa_Solid, TextColor = Color.FromArgb("#4285f4"), FontSize = 17 }, new Span { Text = $"Bulunduğu Otopark", FontSize = 13 } } } };
            BulunduguOtopark = new Label { Text = AracSorgu.Otopark_Adi, FontSize = 14, HorizontalOptions = LayoutOptions.EndAndExpand, TextColor = Colors.Black };

            gridStack.Add(lbl_Plaka, 0, 0);
            gridStack.Add(Plaka, 1, 0);

            gridStack.Add(lbl_BulunduguOtopark, 0, 1);
            gridStack.Add(BulunduguOtopark, 1, 1);

            Content = gridStack;
        }
    }

    /// <summary>
    /// Gives the fee and pay button row the same one-unit frame that Bilgi_Card puts around the
    /// info rows.
    /// </summary>
    public class OdemeYap_Card : ContentView
    {
        public OdemeYap_Card()
        {
            var gridStack = new Grid()
            {
                Padding = 1,
                RowSpacing = 1,
                ColumnSpacing = 1,
                BackgroundColor = App.Kenarlik_OrtaGri_Renk,
                VerticalOptions = LayoutOptions.FillAndExpand,
                ColumnDefinitions =
                {
                    new ColumnDefinition { Width = new GridLength(1, GridUnitType.Star) }
                },
                RowDefinitions =
                {
                     new RowDefinition { Height = new GridLength(1, GridUnitType.Auto) }
                }
            };
            gridStack.Add(new OdemeYap_Baslik(), 0, 0);
            Content = gridStack;
        }
    }

    /// <summary>
    /// The left column stacks the caption over the static lbl_Tutar and the right column holds the
    /// static pay button, both created by the OdemeYap constructor before this view is built.
    /// </summary>
    public class OdemeYap_Baslik : ContentView
    {
        public OdemeYap_Baslik()
        {
            var gridStack = new Grid()
            {
                BackgroundColor = Colors.White,
                ColumnSpacing = 3,
                RowSpacing = 0,
                Padding = new Thickness(10, 5, 5, 5),
                VerticalOptions = LayoutOptions.CenterAndExpand,
                ColumnDefinitions =
                {
                    new ColumnDefinition { Width = new GridLength(1, GridUnitType.Star) },
                    new ColumnDefinition { Width = new GridLength(1, GridUnitType.Star) },
                },
                RowDefinitions =
                {
                     new RowDefinition { Height = new GridLength(1, GridUnitType.Star) },
                }
            };

            Label lbl_Baslik = new Label { Text = "Çekici Ücreti", FontSize = 13, VerticalOptions = LayoutOptions.Center, VerticalTextAlignment = TextAlignment.Center, TextColor = Colors.Black, HorizontalTextAlignment = TextAlignment.Start };
            var lbl_TutarStack = new StackLayout { Spacing = 0, VerticalOptions = LayoutOptions.CenterAndExpand, Children = { lbl_Baslik, lbl_Tutar } };

            gridStack.Add(lbl_TutarStack, 0, 0);
            gridStack.Add(btn_OdemeYap, 1, 0);
            Content = gridStack;
        }
    }
}
