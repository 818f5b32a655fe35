/*
 * Builds, entirely in code, a result page for a towed-vehicle query from static values on
 * AracSorgu and App, all read once in the constructor. Every row goes into one two-column grid,
 * wrapped in a Frame, a StackLayout and a ScrollView. A RowIndex counter places the rows. The
 * parking-lot block, fee block and pay button are added only when OtoparkGiris_TarihSaat is
 * non-empty, and the button also needs two "Evet" flags. Taps push Dekont, OdemeYap or
 * FotografGoruntule, or pass the lot's coordinates or phone number to YF helpers. The pay handler
 * branches on AracSorgu values and on the button text set at the end of the constructor.
 */
using PelvaVik;

namespace PelvaVik;

public class AracSorguSonucu : ContentPage
{
    Label Plaka;
    Label CekimTarihi;
    Label CekimNedeni;
    Label OtoparkAdres;
    Label OtoparkTelefon;
    /// <summary>
    /// Static, so each new page overwrites this one shared reference. Btn_Ode_Clicked compares
    /// btn_Ode.Text against the paid-receipt text, so it reads whatever the latest construction
    /// assigned.
    /// </summary>
    public static Button btn_Ode;
    Image img_Resim1, img_Resim2;
    Label lbl_Git, lbl_Ara;

    public AracSorguSonucu()
    {
        Title = "SORGU SONUCU EKRANI";
        BackgroundColor = Color.FromArgb("#f2f2f2");

        Span span1 = new Span { Text = "Aracınız ", FontSize = 13 };
        // Strips the lot-name suffix before uppercasing. The longer forms "OTOPARKI" and
        // "OTOPARKİ" are removed before "OTOPARK"; reversing the order would leave a stray "I" or
        // "İ". For example, "MERKEZ OTOPARKI" becomes "MERKEZ ". Matching is case-sensitive and
        // runs before ToUpper, so lowercase suffixes are not removed.
        Span span2 = new Span { Text = AracSorgu.Otopark_Adi.Replace("OTOPARKI", "").Replace("OTOPARKİ", "").Replace("OTOPARK", "").ToUpper(), TextColor = Color.FromArgb("#EA4335"), FontSize = 13 };
        Span span3 = new Span { Text = " Otoparkındadır", FontSize = 13 };
        FormattedString aciklama = new FormattedString();
        aciklama.Spans.Add(span1);
        aciklama.Spans.Add(span2);
        aciklama.Spans.Add(span3);

        // An empty entry time means the vehicle has not reached the lot yet. All three spans are
        // rewritten into a "towed but not yet delivered" message, and span2 keeps its red colour.
        // The same empty-string test later decides whether the lot and fee blocks appear at all.
        if (AracSorgu.OtoparkGiris_TarihSaat == "")
        {
            span1.Text = "Aracınız çekilmiştir";
            span2.Text = " fakat henüz otoparka teslim edilmemiştir.";
            span3.Text = " Lütfen ilerleyen dakikalarda yeniden sorgulayınız.";
        }

        Label lbl_Aciklama = new()
        {
            FormattedText = aciklama,
            HorizontalTextAlignment = TextAlignment.Center,
            FontSize = 12
        };

        // Each field row pairs a glyph label in the Fa_Solid font with a caption, laid out
        // horizontally in a StackLayout that fills column 0 of the main grid.
        Label lbl_Ikon_P = new()
        {
            FontFamily = Fontlar.Fa_Solid,
            Text = "\uf1b9 ",
            TextColor = Color.FromArgb("#4285f4"),
            FontSize = 15
        };

        Label lbl_P = new()
        {
            Text = "Plaka",
            FontSize = 13,
        };

        StackLayout sl_P = new()
        {
            Spacing = 5,
            Orientation = StackOrientation.Horizontal,
            Children = { lbl_Ikon_P, lbl_P },
        };

        Label lbl_Ikon_Tarih = new()
        {
            FontFamily = Fontlar.Fa_Solid,
            Text = "\uf017 ",
            TextColor = Color.FromArgb("#4285f4"),
            FontSize = 15
        };

        Label lbl_Tarih = new()
        {
            Text = "Çekim Tarihi",
            FontSize = 13,
        };

        StackLayout sl_Tarih = new()
        {
            Spacing = 5,
            Orientation = StackOrientation.Horizontal,
            Children = { lbl_Ikon_Tarih, lbl_Tarih },
        };

        Label lbl_Ikon_Sebep = new()
        {
            FontFamily = Fontlar.Fa_Solid,
            Text = "\uf044",
            TextColor = Color.FromArgb("#4285f4"),
            FontSize = 15
        };

        Label lbl_Sebep = new()
        {
            Text = "Çekim Nedeni",
            FontSize = 13,
        };

        StackLayout sl_Sebep = new()
        {
            Spacing = 5,
            Orientation = StackOrientation.Horizontal,
            Children = { lbl_Ikon_Sebep, lbl_Sebep },
        };

        Label lbl_Ikon_Adres = new()
        {
            FontFamily = Fontlar.Fa_Solid,
            Text = "\uf3c5 ",
            TextColor = Color.FromArgb("#4285f4"),
            FontSize = 15
        };

        OtoparkAdres = new()
        {
            Text = AracSorgu.OtoparkAdresi,
            FontSize = 13,
        };

        // The Auto column sizes to the icon and the Star column takes the remaining width, so a
        // long address wraps beside the icon instead of pushing it off. grid_Telefon below uses
        // the same layout for the phone number.
        Grid grid_Adres = new()
        {
            RowSpacing = 6,
            ColumnSpacing = 5,
            HorizontalOptions = LayoutOptions.Fill,
            ColumnDefinitions =
            {
                new ColumnDefinition{ Width = new GridLength(1, GridUnitType.Auto) },
                new ColumnDefinition { Width = new GridLength(1, GridUnitType.Star)}
            },
            RowDefinitions =
            {
                new RowDefinition {Height = new GridLength(1, GridUnitType.Auto) }
            }
        };

        grid_Adres.Add(lbl_Ikon_Adres, 0, 0);
        grid_Adres.Add(OtoparkAdres, 1, 0);

        Label lbl_Ikon_Telefon = new()
        {
            FontFamily = Fontlar.Fa_Solid,
            Text = "\uf095",
            TextColor = Color.FromArgb("#4285f4"),
            FontSize = 15
        };

        OtoparkTelefon = new()
        {
            Text = AracSorgu.OtoparkTelefon,
            FontSize = 13,
        };

        Grid grid_Telefon = new()
        {
            RowSpacing = 6,
            ColumnSpacing = 5,
            HorizontalOptions = LayoutOptions.Fill,
            ColumnDefinitions =
            {
                new ColumnDefinition{ Width = new GridLength(1, GridUnitType.Auto) },
                new ColumnDefinition { Width = new GridLength(1, GridUnitType.Star)}
            },
            RowDefinitions =
            {
                new RowDefinition {Height = new GridLength(1, GridUnitType.Auto) }
            }
        };

        grid_Telefon.Add(lbl_Ikon_Telefon, 0, 0);
        grid_Telefon.Add(OtoparkTelefon, 1, 0);

        // lbl_Git and lbl_Ara act as link-style buttons. Their TapGestureRecognizers run
        // Komut_YolTarifiAl and Komut_TelefonAra, and they are only placed on the page when the
        // lot block is added.
        lbl_Git = new()
        {
            Text = "YOL TARİFİ AL",
            TextColor = Color.FromArgb("#4285f4"),
            FontSize = 11,
            HorizontalOptions = LayoutOptions.EndAndExpand,
            VerticalOptions = LayoutOptions.CenterAndExpand
        };

        lbl_Ara = new()
        {
            Text = "OTOPARKI ARA",
            TextColor = Color.FromArgb("#4285f4"),
            FontSize = 11,
            HorizontalOptions = LayoutOptions.EndAndExpand,
            VerticalOptions = LayoutOptions.CenterAndExpand
        };

        lbl_Git.GestureRecognizers.Add(new TapGestureRecognizer
        {
            Command = new Command(Komut_YolTarifiAl)
        });

        lbl_Ara.GestureRecognizers.Add(new TapGestureRecognizer
        {
            Command = new Command(Komut_TelefonAra)
        });

        Plaka = new()
        {
            Text = AracSorgu.Plaka,
            FontSize = 13,
            HorizontalOptions = LayoutOptions.EndAndExpand,
            VerticalOptions = LayoutOptions.CenterAndExpand
        };

        CekimTarihi = new()
        {
            Text = AracSorgu.Cekim_TarihSaat,
            FontSize = 13,
            HorizontalOptions = LayoutOptions.EndAndExpand,
            VerticalOptions = LayoutOptions.CenterAndExpand
        };

        CekimNedeni = new()
        {
            Text = AracSorgu.CekimSebebi,
            FontSize = 13,
            HorizontalOptions = LayoutOptions.EndAndExpand,
            VerticalOptions = LayoutOptions.CenterAndExpand
        };

        // The initial text is built from App.Ayar_AracSorgulaCekiciUcreti. The "Genel Güvenlik"
        // and payment-reference checks near the end of the constructor may overwrite it. The
        // button is created and wired even when the payment condition keeps it out of the grid.
        btn_Ode = new Button
        {
            FontSize = 15,
            BackgroundColor = Color.FromArgb("#4285f4"),
            CornerRadius = 15,
            Text = Convert.ToString(App.Ayar_AracSorgulaCekiciUcreti) + " TL ÇEKİCİ ÜCRETİNİ ÖDE",
            TextColor = Colors.White,
            HeightRequest = 40,
            Margin = new Thickness(25, 0, 25, 0),
            VerticalOptions = LayoutOptions.EndAndExpand
        };


        btn_Ode.Clicked += Btn_Ode_Clicked;

        BoxView line_OP = new()
        {
            Color = Colors.Black,
            HeightRequest = 1,
            Opacity = 0.1
        };

        BoxView line_O = new()
        {
            Color = Colors.Black,
            HeightRequest = 1,
            Opacity = 0.1
        };

        BoxView line_A = new()
        {
            Color = Colors.Black,
            HeightRequest = 1,
            Opacity = 0.1
        };

        img_Resim1 = new Image
        {
            Margin = new Thickness(-10, 0, 0, 0),
            Aspect = Aspect.AspectFit,
            HeightRequest = 128
        };

        img_Resim2 = new Image
        {
            Aspect = Aspect.AspectFit,
            HeightRequest = 128
        };
        // Photo addresses are the archive base plus CekimId plus "_1.jpg" or "_2.jpg". For
        // example, CekimId 123 gives base + "123_1.jpg". They are also stored on App, and
        // assigning the string to Source relies on the implicit string-to-ImageSource conversion.
        App.AracFotograf1 = App.OA_AracArsivAdresi + AracSorgu.CekimId + "_1.jpg";
        App.AracFotograf2 = App.OA_AracArsivAdresi + AracSorgu.CekimId + "_2.jpg";
        img_Resim1.Source = App.AracFotograf1;
        img_Resim2.Source = App.AracFotograf2;
        img_Resim1.GestureRecognizers.Add(new TapGestureRecognizer
        {
            Command = new Command(Komut_FotografGoster1)
        });

        img_Resim2.GestureRecognizers.Add(new TapGestureRecognizer
        {
            Command = new Command(Komut_FotografGoster2)
        });

        Label lbl_AracBilgileri = new()
        {
            Text = "ARAÇ BİLGİLERİ",
            TextColor = Color.FromArgb("#4285f4"),
            FontSize = 13,
            FontAttributes = FontAttributes.Bold,
        };

        Label lbl_OtoparkBilgileri = new()
        {
            Text = "OTOPARK BİLGİLERİ",
            TextColor = Color.FromArgb("#4285f4"),
            FontSize = 13,
            FontAttributes = FontAttributes.Bold,
        };
        // Starts with eight Auto rows. Each conditional block below appends its own RowDefinitions
        // before placing children, and every row fits its tallest child.
        Grid _grid1 = new()
        {
            Padding = 0,
            RowSpacing = 15,
            ColumnSpacing = 5,
            VerticalOptions = LayoutOptions.Center,
            ColumnDefinitions =
            {
                new ColumnDefinition{ Width = new GridLength(1, GridUnitType.Star) },
                new ColumnDefinition{ Width = new GridLength(1, GridUnitType.Star) }
            },
            RowDefinitions = {
                new RowDefinition { Height = new GridLength(1, GridUnitType.Auto) },
                new RowDefinition { Height = new GridLength(1, GridUnitType.Auto) },
                new RowDefinition { Height = new GridLength(1, GridUnitType.Auto) },
                new RowDefinition { Height = new GridLength(1, GridUnitType.Auto) },
                new RowDefinition { Height = new GridLength(1, GridUnitType.Auto) },
                new RowDefinition { Height = new GridLength(1, GridUnitType.Auto) },
                new RowDefinition { Height = new GridLength(1, GridUnitType.Auto) },
                new RowDefinition { Height = new GridLength(1, GridUnitType.Auto) },
            }
        };

        // RowIndex always holds the next free row. Each Add uses it and then increments it, so the
        // order of these statements is the top-to-bottom order on screen.
        int RowIndex = 0;
        _grid1.Add(lbl_AracBilgileri, 0, RowIndex); RowIndex++;
        _grid1.Add(sl_P, 0, RowIndex); _grid1.Add(Plaka, 1, RowIndex); RowIndex++;
        _grid1.Add(sl_Tarih, 0, RowIndex); _grid1.Add(CekimTarihi, 1, RowIndex); RowIndex++;
        _grid1.Add(sl_Sebep, 0, RowIndex); _grid1.Add(CekimNedeni, 1, RowIndex); RowIndex++;
        _grid1.Add(line_OP, 0, RowIndex); RowIndex++;
        // SetColumnSpan is applied after Add, so the separator line stretches across both columns.
        // lbl_Aciklama, line_O, line_Ucret, line_A and btn_Ode get the same treatment.
        Grid.SetColumnSpan(line_OP, 2);
        _grid1.Add(lbl_Aciklama, 0, RowIndex); RowIndex++;
        Grid.SetColumnSpan(lbl_Aciklama, 2);

        // The lot-information block (separator, heading, phone row with call link, address row
        // with directions link) is shown only once the vehicle has a lot entry time.
        if (AracSorgu.OtoparkGiris_TarihSaat != "")
        {
            _grid1.RowDefinitions.Add(new RowDefinition { Height = new GridLength(1, GridUnitType.Auto) });
            _grid1.RowDefinitions.Add(new RowDefinition { Height = new GridLength(1, GridUnitType.Auto) });
            _grid1.RowDefinitions.Add(new RowDefinition { Height = new GridLength(1, GridUnitType.Auto) });
            _grid1.RowDefinitions.Add(new RowDefinition { Height = new GridLength(1, GridUnitType.Auto) });

            _grid1.Add(line_O, 0, RowIndex); RowIndex++;
            Grid.SetColumnSpan(line_O, 2);
            _grid1.Add(lbl_OtoparkBilgileri, 0, RowIndex); RowIndex++;
            _grid1.Add(grid_Telefon, 0, RowIndex); _grid1.Add(lbl_Ara, 1, RowIndex); RowIndex++;
            _grid1.Add(grid_Adres, 0, RowIndex); _grid1.Add(lbl_Git, 1, RowIndex); RowIndex++;
        }

        BoxView line_Ucret = new()
        {
            Color = Colors.Black,
            HeightRequest = 1,
            Opacity = 0.1
        };

        Label lbl_Ikon_C = new()
        {
            FontFamily = Fontlar.Fa_Solid,
            Text = "\ue2bb ",
            TextColor = Color.FromArgb("#4285f4"),
            FontSize = 15
        };

        Label lbl_C = new()
        {
            Text = "Çekici Ücreti",
            FontSize = 13,
        };

        StackLayout sl_C = new()
        {
            Spacing = 5,
            Orientation = StackOrientation.Horizontal,
            Children = { lbl_Ikon_C, lbl_C },
        };

        Label lbl_Ucret = new()
        {
            Text = Convert.ToString(App.Ayar_AracSorgulaCekiciUcreti) + " TL",
            FontSize = 13,
            HorizontalOptions = LayoutOptions.EndAndExpand,
            VerticalOptions = LayoutOptions.CenterAndExpand
        };

        Label lbl_Otp_Ikon_Ucret = new()
        {
            FontFamily = Fontlar.Fa_Solid,
            Text = "\ue2bb ",
            TextColor = Color.FromArgb("#4285f4"),
            FontSize = 15
        };

        Label lbl_Otp_Ucret = new()
        {
            Text = "Otopark Ücreti",
            FontSize = 13,
        };

        StackLayout sl_Otp_Ucret = new()
        {
            Spacing = 5,
            Orientation = StackOrientation.Horizontal,
            Children = { lbl_Otp_Ikon_Ucret, lbl_Otp_Ucret },
        };

        // Only a comma-formatted ",00" is removed, so 150,00 shows as "150 TL" while 150,50 stays
        // "150,50 TL". The result depends on the decimal separator that Convert.ToString produces
        // for the current culture.
        Label lbl_OtoparkUcreti = new()
        {
            Text = (Convert.ToString(AracSorgu.OtoparkUcreti).Replace(",00", "") + " TL"),
            FontSize = 13,
            HorizontalOptions = LayoutOptions.EndAndExpand,
            VerticalOptions = LayoutOptions.CenterAndExpand
        };

        Label lbl_Ucret_Bilgileri = new()
        {
            Text = "ÜCRET BİLGİLERİ",
            TextColor = Color.FromArgb("#4285f4"),
            FontSize = 13,
            FontAttributes = FontAttributes.Bold
        };
        // The fee block (separator, heading, tow fee, lot fee) shares the non-empty entry-time
        // condition with the lot block. It is appended after the lot rows, continuing from the
        // current RowIndex.
        if (AracSorgu.OtoparkGiris_TarihSaat != "")
        {
            _grid1.RowDefinitions.Add(new RowDefinition { Height = new GridLength(1, GridUnitType.Auto) });
            _grid1.RowDefinitions.Add(new RowDefinition { Height = new GridLength(1, GridUnitType.Auto) });
            _grid1.RowDefinitions.Add(new RowDefinition { Height = new GridLength(1, GridUnitType.Auto) });

            _grid1.Add(line_Ucret, 0, RowIndex); RowIndex++;
            Grid.SetColumnSpan(line_Ucret, 2);
            _grid1.Add(lbl_Ucret_Bilgileri, 0, RowIndex); RowIndex++;
            _grid1.Add(sl_C, 0, RowIndex); _grid1.Add(lbl_Ucret, 1, RowIndex); RowIndex++;
            _grid1.Add(sl_Otp_Ucret, 0, RowIndex); _grid1.Add(lbl_OtoparkUcreti, 1, RowIndex); RowIndex++;
        }

        // This separator is always added. It sits directly above the pay button when the button is
        // shown, or above the photos when it is not.
        _grid1.Add(line_A, 0, RowIndex); RowIndex++;
        Grid.SetColumnSpan(line_A, 2);

        // The pay button joins the grid only when the global payment setting is "Evet", the
        // vehicle has a lot entry time, and this record's tow payment flag is "Evet". In any other
        // case the row is skipped and the photos move up.
        if (App.Ayar_OdemeAcikMi == "Evet" && AracSorgu.OtoparkGiris_TarihSaat != "" && AracSorgu.CekiciOdemeAcikMi == "Evet")
        {
            _grid1.RowDefinitions.Add(new RowDefinition { Height = new GridLength(1, GridUnitType.Auto) });
            _grid1.Add(btn_Ode, 0, RowIndex); RowIndex++;
            Grid.SetColumnSpan(btn_Ode, 2);
        }

        // Both photos share the last row, one per column. Tapping either image opens
        // FotografGoruntule.
        _grid1.Add(img_Resim1, 0, RowIndex);
        _grid1.Add(img_Resim2, 1, RowIndex); RowIndex++;

        Frame Frame = new()
        {
            Padding = new Thickness(20, 15),
            HasShadow = YF.OnPlatformumuz(false, true),
            Content = _grid1
        };

        StackLayout _Stack1 = new()
        {
            Spacing = 0,
            VerticalOptions = LayoutOptions.CenterAndExpand,
            BackgroundColor = Color.FromArgb("#f2f2f2"),
            Padding = 10,
            Children =
            {
                Frame,
            }
        };


        // For the "Genel Güvenlik" tow type, the reason label shows the tow type itself and the
        // button reads as free. This check runs before the payment-reference check, so a recorded
        // reference still replaces this button text.
        if (AracSorgu.CekimTuru == "Genel Güvenlik")
        {
            CekimNedeni.Text = AracSorgu.CekimTuru;
            btn_Ode.Text = "ÜCRETSİZDİR";
        }

        // A non-empty payment reference marks the fee as paid. The button grows to 60 so the
        // longer label fits, and its text becomes the exact string that Btn_Ode_Clicked compares
        // to decide whether to open the receipt.
        if (!string.IsNullOrEmpty(AracSorgu.OdemeReferansNo))
        {
            btn_Ode.HeightRequest = 60;
            btn_Ode.Text = "ÜCRET ÖDENDİ. DEKONTU GÖSTER";
        }


        Content = new ScrollView { Content = _Stack1 };
    }

    /// <summary>
    /// The checks run in priority order. A "Genel Güvenlik" tow only shows an alert and returns,
    /// which happens even when a payment reference exists. Otherwise a paid record opens the
    /// receipt page, and anything else opens the payment page.
    /// </summary>
    private async void Btn_Ode_Clicked(object sender, EventArgs e)
    {
        if (AracSorgu.CekimTuru == "Genel Güvenlik")
        {
            await DisplayAlert("", "Aracınız Genel Güvenlik amacıyla çekilmiştir, aracınızı otoparktan hiçbir ücret ödemeden ÜCRETSİZ olarak teslim alabilirsiniz", "Tamam");
            return;
        }

        // Either a stored reference or the paid-state button text routes to Dekont, which receives
        // CekimId, OdemeTelefonNo and OdemeEPosta. Without either, OdemeYap is pushed with no
        // arguments.
        if (!string.IsNullOrEmpty(AracSorgu.OdemeReferansNo) || btn_Ode.Text == "ÜCRET ÖDENDİ. DEKONTU GÖSTER")
        {
            await Navigation.PushAsync(new Dekont(AracSorgu.CekimId, AracSorgu.OdemeTelefonNo, AracSorgu.OdemeEPosta));
        }
        else
        {
            await Navigation.PushAsync(new OdemeYap());
        }

    }

    /// <summary>
    /// Dims the link to half opacity for 200 ms as tap feedback, restores it, and then passes the
    /// lot's latitude and longitude to YF.YolTarifi.
    /// </summary>
    private async void Komut_YolTarifiAl()
    {
        lbl_Git.Opacity = 0.5;
        await Task.Delay(200);
        lbl_Git.Opacity = 1;
        YF.YolTarifi(AracSorgu.OtoparkEnlem, AracSorgu.OtoparkBoylam);
    }

    /// <summary>
    /// Uses the same 200 ms opacity feedback as the directions link, then passes the lot name and
    /// phone number to YF.SesliArama.
    /// </summary>
    private async void Komut_TelefonAra()
    {
        lbl_Ara.Opacity = 0.5;
        await Task.Delay(200);
        lbl_Ara.Opacity = 1;
        YF.SesliArama(AracSorgu.Otopark_Adi, AracSorgu.OtoparkTelefon);
    }

    /// <summary>
    /// Waits 200 ms, then pushes FotografGoruntule with CekimId and the page title.
    /// Komut_FotografGoster2 pushes the same page with the same arguments, so nothing passed tells
    /// the two images apart.
    /// </summary>
    private async void Komut_FotografGoster1()
    {
        await Task.Delay(200);
        await Navigation.PushAsync(new FotografGoruntule(AracSorgu.CekimId, "Fotoğraf Görüntüle"));
    }

    private async void Komut_FotografGoster2()
    {
        await Task.Delay(200);
        await Navigation.PushAsync(new FotografGoruntule(AracSorgu.CekimId, "Fotoğraf Görüntüle"));
    }


}//Class Sonu
