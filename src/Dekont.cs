/*
 * Receipt page for one cekim id: a web view loads the receipt document from a server address built
 * by appending the id. Three toolbar commands let the user send it by SMS, send it by e-mail, or
 * share a text containing the same address. The SMS and e-mail commands push the nested popup
 * pages, passing the id and the phone number or e-mail given to this page so the field starts
 * prefilled. Each popup validates its input and calls a WS method synchronously. On success it
 * closes itself and confirms on the app's main page; on failure it stays open with an error so the
 * user can retry.
 */
using RGPopup.Maui.Extensions;
using RGPopup.Maui.Pages;
using Syncfusion.Maui.Inputs;
using Syncfusion.Maui.Core;

namespace PelvaVik
{
    public class Dekont : ContentPage
    {
        /// <summary>
        /// The bar is shown while the web view navigates and hidden once navigation ends. Its fill
        /// starts at 0.2 and OnAppearing animates it to 0.9; nothing in this class sets it higher.
        /// </summary>
        ProgressBar pb;
        /// <summary>
        /// These are kept only for the toolbar commands; the web view address below uses the
        /// constructor parameter directly.
        /// </summary>
        string G_CekimId, G_TelefonNo, G_EPosta;
        public Dekont(string CekimId, string TelefonNo, string EPosta)
        {
            Title = "Dekont";
            G_CekimId = CekimId;
            G_TelefonNo = TelefonNo;
            G_EPosta = EPosta;

            // Toolbar order is SMS, e-mail, share; each item binds a Command to one of the
            // parameterless Komut methods.
            ToolbarItems.Add(new ToolbarItem
            {
                Text = "SMS Gönder",
                IconImageSource = new FontImageSource
                {
                    Color = Colors.White,
                    Size = 20,
                    FontFamily = Fontlar.Fa_Light,
                    Glyph = "\uF27A",
                },
                Command = new Command(Komut_SMSGonder),
            });
            ToolbarItems.Add(new ToolbarItem
            {
                Text = "E-Posta Gönder",
                IconImageSource = new FontImageSource
                {
                    Color = Colors.White,
                    Size = 20,
                    FontFamily = Fontlar.Fa_Light,
                    Glyph = "✉",
                },
                Command = new Command(Komut_EPosta),
            });
            ToolbarItems.Add(new ToolbarItem
            {
                Text = "Paylaş",
                IconImageSource = new FontImageSource
                {
                    Color = Colors.White,
                    Size = 20,
                    FontFamily = Fontlar.Fa_Light,
                    Glyph = "\uF1E0",
                },
                Command = new Command(Komut_Paylas),
            });

            pb = new ProgressBar { Progress = 0.2, HorizontalOptions = LayoutOptions.FillAndExpand };

            #region WebView
            CustomWebView wv = new CustomWebView { HorizontalOptions = LayoutOptions.FillAndExpand, VerticalOptions = LayoutOptions.FillAndExpand };
            // The id is concatenated into the query string as given. Komut_Paylas builds the same
            // address from G_CekimId, so any change to the address must be made in both places.
            wv.Source = new UrlWebViewSource { Url = "https://teltavia.example/Odeme/DekontPDF.aspx?CID=" + CekimId };
            // Navigating and Navigated bracket each load, so the bar is shown when a load starts
            // and hidden when it finishes.
            wv.Navigating += (s, e) => { pb.IsVisible = true; };
            wv.Navigated += (s, e) => { pb.IsVisible = false; };
            #endregion

            Content = new StackLayout
            {
                VerticalOptions = LayoutOptions.FillAndExpand,
                HorizontalOptions = LayoutOptions.FillAndExpand,
                Spacing = 6,
                Children = { pb, wv }
            };
        }
        /// <summary>
        /// The progress animation runs for 900 ms with a spring easing and is awaited, so
        /// base.OnAppearing is reached only after it completes.
        /// </summary>
        protected override async void OnAppearing()
        {
            await pb.ProgressTo(0.9, 900, Easing.SpringIn);
            base.OnAppearing();
        }
        /// <summary>
        /// Pushes the popup on top of this page through the RGPopup navigation extension. The
        /// stored phone number only prefills the field and can be edited there.
        /// </summary>
        public async void Komut_SMSGonder()
        {
            await Navigation.PushPopupAsync(new PopupTelefonNo("Dekontu SMS Gönder", G_CekimId, G_TelefonNo));
        }
        public async void Komut_EPosta()
        {
            await Navigation.PushPopupAsync(new PopupEPosta("Dekontu E-Posta ile Gönder", G_CekimId, G_EPosta));
        }
        /// <summary>
        /// Shares a fixed title and a message containing the receipt address. Platforms without
        /// sharing raise FeatureNotSupportedException, which is caught so the command does nothing;
        /// other exceptions are not caught.
        /// </summary>
        public async void Komut_Paylas()
        {
            try
            {
                ShareTextRequest request = new ShareTextRequest
                {
                    Title = "RALTELIX",
                    Text = "Dekontu görüntülemek için aşağıdaki bağlantıya tıklayın" + "\n\n" + "https://teltavia.example/Odeme/DekontPDF.aspx?CID=" + G_CekimId
                };
                await Share.RequestAsync(request);
            }
            catch (FeatureNotSupportedException)
            {
            }
        }

        /// <summary>
        /// Popup that asks for a phone number and sends the receipt for the given id to it through
        /// WS.DekontSMSGonder. Baslik becomes the bold heading, and GelenTelefonNo is the masked
        /// entry's starting value.
        /// </summary>
        public class PopupTelefonNo : PopupPage
        {
            SfMaskedEntry Entry_TelefonNo;
            SfTextInputLayout sf_TelefonNo;
            public PopupTelefonNo(string Baslik, string CekimId, string GelenTelefonNo)
            {
                // A single auto-sized row and column that holds only the input layout.
                Grid Grid_EntryAlan = new Grid
                {
                    Padding = 0,
                    RowSpacing = 10,
                    ColumnSpacing = 10,
                    VerticalOptions = LayoutOptions.Center,
                    ColumnDefinitions =
                    {
                        new ColumnDefinition { Width = new GridLength(1, GridUnitType.Auto) },
                    },
                    RowDefinitions = 
                    {
                        new RowDefinition { Height = new GridLength(1, GridUnitType.Auto) },
                    }
                };
                // In the mask, 5 and the zeros are mask characters. Value is compared below
                // against the raw mask text and checked for prompt characters, so changing the
                // mask also means changing that string.
                Entry_TelefonNo = new SfMaskedEntry() { Placeholder = "Telefon No", FontSize = 15, Keyboard = Keyboard.Numeric, MaskType = MaskedEntryMaskType.Simple, Mask = "(500) 000 00 00", ValidationMode = InputValidationMode.LostFocus, Value = GelenTelefonNo, VerticalOptions = LayoutOptions.Center };
                Entry_TelefonNo.ValueChanged += Entry_TelefonNo_TextChanged;

                sf_TelefonNo = new SfTextInputLayout
                {
                    ContainerType = ContainerType.Filled,
                    ReserveSpaceForAssistiveLabels = false,
                    Hint = "Telefon No",
                    Content = Entry_TelefonNo,
                    HeightRequest = 60,
                };
                Grid_EntryAlan.Add(sf_TelefonNo, 0, 0);

                Button button_Iptal = new Button { BackgroundColor = App.Renk_Turuncu, Text = "Vazgeç", TextColor = Colors.White, HorizontalOptions = LayoutOptions.FillAndExpand, CornerRadius = 15, HeightRequest = 40 };
                Button btn_Gonder = new Button { BackgroundColor = App.Renk_Yesil, Text = "Gönder", TextColor = Colors.White, HorizontalOptions = LayoutOptions.FillAndExpand, CornerRadius = 15, HeightRequest = 40 };
                // Cancel sits to the left of Send, and both expand to share the row.
                StackLayout Stack_Butonlar = new StackLayout { BackgroundColor = Colors.White, Orientation = StackOrientation.Horizontal, Children = { button_Iptal, btn_Gonder }, Spacing = 10, Padding = 0 };

                btn_Gonder.Clicked += async (s, e) =>
                {
                    // Value is read through Convert.ToString, which turns a null Value into an
                    // empty string, so neither this comparison nor the one below throws.
                    if (Convert.ToString(Entry_TelefonNo.Value) == "(500) 000 00 00")
                    {
                        await DisplayAlert("", "Geçerli telefon numarası yazınız", "Tamam");
                        return;
                    }
                    // Rejects an untouched or partly filled field, where prompt characters are left.
                    if (Convert.ToString(Entry_TelefonNo.Value).Contains('_'))
                    {
                        await DisplayAlert("", "Geçerli telefon numarası yazınız", "Tamam");
                        return;
                    }
                    // The same text that passed both checks is what WS.DekontSMSGonder receives
                    // and what the confirmation echoes back.
                    string TelefonNo = Convert.ToString(Entry_TelefonNo.Value);

                    // The call is not awaited and returns a bool. On true the popup is removed
                    // first, so the confirmation is shown on the app's main page rather than on
                    // this popup.
                    if (WS.DekontSMSGonder(TelefonNo, CekimId))
                    {
                        await Navigation.PopPopupAsync();
                        await Microsoft.Maui.Controls.Application.Current.MainPage.DisplayAlert("", "Ödeme dekontu " + TelefonNo + " telefon numarasına gönderilmiştir", "Tamam");
                    }
                    else
                    {
                        // On false the popup stays open with the number kept, so pressing Send
                        // again retries the same number.
                        await DisplayAlert("", "SMS gönderilirken hata oluştu, lütfen yeniden deneyiniz!", "Tamam");
                    }
                    return;
                };
                // Cancel only closes the popup; nothing is sent.
                button_Iptal.Clicked += async (s, e) =>
                {
                    await Navigation.PopPopupAsync();
                    return;
                };

                StackLayout stackLayout = new StackLayout
                {
                    BackgroundColor = Colors.White,
                    VerticalOptions = LayoutOptions.Center,
                    HorizontalOptions = LayoutOptions.FillAndExpand,
                    Spacing = 10,
                    Padding = 10,
                    Children =
                    {
                        new Label
                        {
                            Text = Baslik,
                            TextColor = Colors.Black,
                            FontAttributes = FontAttributes.Bold,
                        },
                        Grid_EntryAlan,
                        Stack_Butonlar
                    }
                };

                // The frame gives the white content rounded corners, and the page's own padding of
                // 10 keeps it off the screen edges.
                Frame border = new Frame
                {
                    VerticalOptions = LayoutOptions.Center,
                    HorizontalOptions = LayoutOptions.FillAndExpand,
                    Padding = 10,
                    Content = stackLayout,
                    CornerRadius = 5
                };

                Content = border;
                Padding = 10;
            }
            private void Entry_TelefonNo_TextChanged(object sender, MaskedEntryValueChangedEventArgs e)
            {
            }
        }
        /// <summary>
        /// E-mail counterpart of PopupTelefonNo with the same layout and flow. It uses a plain
        /// entry with an e-mail keyboard, prefilled from GelenEPosta.
        /// </summary>
        public class PopupEPosta : PopupPage
        {
            Entry Entry_EPosta;
            SfTextInputLayout sf_EPosta;
            public PopupEPosta(string Baslik, string CekimId, string GelenEPosta)
            {
                Grid Grid_EntryAlan = new Grid
                {
                    Padding = 0,
                    RowSpacing = 10,
                    ColumnSpacing = 10,
                    VerticalOptions = LayoutOptions.Center,
                    ColumnDefinitions =
                    {
                        new ColumnDefinition { Width = new GridLength(1, GridUnitType.Auto) },
                    },
                    RowDefinitions = 
                    {
                        new RowDefinition { Height = new GridLength(1, GridUnitType.Auto) },
                    }
                };
                Entry_EPosta = new Entry() { Placeholder = "E-Posta", FontSize = 15, Keyboard = Keyboard.Email, Text = GelenEPosta, VerticalOptions = LayoutOptions.Center };
                Entry_EPosta.TextChanged += (s, e) => { };

                sf_EPosta = new SfTextInputLayout
                {
                    ContainerType = ContainerType.Filled,
                    ReserveSpaceForAssistiveLabels = false,
                    Hint = "E-Posta",
                    Content = Entry_EPosta,
                    HeightRequest = 60,
                };
                Grid_EntryAlan.Add(sf_EPosta, 0, 0);

                Button button_Iptal = new Button { BackgroundColor = App.Renk_Turuncu, Text = "Vazgeç", TextColor = Colors.White, HorizontalOptions = LayoutOptions.FillAndExpand, CornerRadius = 15, HeightRequest = 40 };
                Button btn_Gonder = new Button { BackgroundColor = App.Renk_Yesil, Text = "Gönder", TextColor = Colors.White, HorizontalOptions = LayoutOptions.FillAndExpand, CornerRadius = 15, HeightRequest = 40 };
                StackLayout Stack_Butonlar = new StackLayout { BackgroundColor = Colors.White, Orientation = StackOrientation.Horizontal, Children = { button_Iptal, btn_Gonder }, Spacing = 10, Padding = 0 };

                btn_Gonder.Clicked += async (s, e) =>
                {
                    // Only null, empty or whitespace-only text is rejected; any other text,
                    // whatever its form, is sent as typed.
                    if (string.IsNullOrEmpty(Entry_EPosta.Text) || string.IsNullOrWhiteSpace(Entry_EPosta.Text))
                    {
                        await DisplayAlert("", "E-Posta adresi yazınız", "Tamam");
                        return;
                    }
                    string EPosta = Entry_EPosta.Text;

                    // Unlike the SMS call, this one returns a string. Only an exact,
                    // case-sensitive match with the expected confirmation text counts as success;
                    // any other reply leaves the popup open with an error.
                    if (WS.DekontEPostaGonder(EPosta, CekimId) == "E-posta gönderilmiştir")
                    {
                        await Navigation.PopPopupAsync();
                        await Microsoft.Maui.Controls.Application.Current.MainPage.DisplayAlert("", "Ödeme dekontu " + EPosta + " e-posta adresine gönderilmiştir", "Tamam");
                    }
                    else
                    {
                        await DisplayAlert("", "E-Posta gönderilirken hata oluştu, lütfen yeniden deneyiniz!", "Tamam");
                    }
                    return;
                };
                // Cancel closes the popup without calling the web service.
                button_Iptal.Clicked += async (s, e) =>
                {
                    await Navigation.PopPopupAsync();
                    return;
                };

                StackLayout stackLayout = new StackLayout
                {
                    BackgroundColor = Colors.White,
                    VerticalOptions = LayoutOptions.Center,
                    HorizontalOptions = LayoutOptions.FillAndExpand,
                    Spacing = 10,
                    Padding = 10,
                    Children =
                    {
                        new Label
                        {
                            Text = Baslik,
                            TextColor = Colors.Black,
                            FontAttributes = FontAttributes.Bold,
                        },
                        Grid_EntryAlan,
                        Stack_Butonlar
                    }
                };

                Frame border = new Frame
                {
                    VerticalOptions = LayoutOptions.Center,
                    HorizontalOptions = LayoutOptions.FillAndExpand,
                    Padding = 10,
                    Content = stackLayout,
                    CornerRadius = 5
                };

                Content = border;
                Padding = 10;
            }
        }
    }
}
