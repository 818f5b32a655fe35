/*
 * Builds a result page for a vehicle that a query found withdrawn from traffic. The constructor
 * reads the static AracSorgu members once, fills captioned value labels, a warning naming the
 * unit, the unit's phone and address rows, two photos and a button, and places them all in one
 * fourteen-row grid inside a frame and a scroll view. The tap and click handlers read AracSorgu
 * again when they run. Before passing unit data to YF, the phone and directions labels dim briefly
 * as press feedback; tapping either photo opens a FotografGoruntule page for the capture id.
 */
namespace PelvaVik;

public class AracSorguSonucu_Men : ContentPage
{

    /// <summary>
    /// Set once in the constructor from AracSorgu; nothing shown updates them afterwards, so a page
    /// built before AracSorgu changes keeps the old values.
    /// </summary>
    Label Plaka, SasiNo, CekimTarihi, CekimNedeni, BirimAdres, BirimTelefonNo;

    Button btn_MenEdilmistir;

    Image img_Resim1;
    Image img_Resim2;

    /// <summary>
    /// Kept as fields because the tap handlers change their opacity for press feedback.
    /// </summary>
    Label lbl_Git, lbl_Ara;
    public AracSorguSonucu_Men()
    {
        Title = "SORGU SONUCU EKRANI";
        BackgroundColor = Color.FromArgb("#f2f2f2");

        #region AracMenUyari

        // The warning is split into three spans so only the unit name is red; the middle span
        // calls ToUpper on AracSorgu.BirimAdi, so that value must be non-null before the page is
        // constructed, and the conversion follows the current culture, which matters for the
        // Turkish dotted and dotless i.
        var menUyari = new Span { Text = "Aracınız trafikten men edilmiştir, işlemler için ", FontSize = 13, FontAttributes = FontAttributes.Bold, };
        var birimAdiSpan = new Span { Text = AracSorgu.BirimAdi.ToUpper(), TextColor = Color.FromArgb("#EA4335"), FontSize = 13, FontAttributes = FontAttributes.Bold };
        var birimAdiBitis = new Span { Text = " birimine müracaat ediniz", FontSize = 13, FontAttributes = FontAttributes.Bold, };
        var formattedString1 = new FormattedString();
        formattedString1.Spans.Add(menUyari);
        formattedString1.Spans.Add(birimAdiSpan);
        formattedString1.Spans.Add(birimAdiBitis);

        var labelMenUyari = new Label { FormattedText = formattedString1, HorizontalTextAlignment = TextAlignment.Center, FontSize = 12, };

        #endregion

        #region AracMenNedeni

        // Each left-column caption is an icon-font glyph followed by text in a horizontal
        // StackLayout with 5 units between them; the plate and chassis captions use the same
        // glyph.
        var sasiNoImg = new Label { FontFamily = Fontlar.Fa_Solid, Text = "\uf1B9 ", TextColor = Color.FromArgb("#4285f4"), FontSize = 15, };

        var sasiNoText = new Label { Text = "Şasi No", FontSize = 13 };

        var sasiNoStackLayout = new StackLayout
        {
            Spacing = 5,
            Orientation = StackOrientation.Horizontal,
            Children = { sasiNoImg, sasiNoText }
        };

        var plakaImg = new Label { FontFamily = Fontlar.Fa_Solid, Text = "\uf1B9 ", TextColor = Color.FromArgb("#4285f4"), FontSize = 15, };

        var plakaText = new Label { Text = "Plaka", FontSize = 13 };

        var plakaStackLayout = new StackLayout
        {
            Spacing = 5,
            Orientation = StackOrientation.Horizontal,
            Children = { plakaImg, plakaText }
        };

        var cekim_img = new Label { FontFamily = Fontlar.Fa_Solid, Text = "\uf017 ", TextColor = Color.FromArgb("#4285f4"), FontSize = 15, };

        var cekimText = new Label { Text = "Men Tarihi", FontSize = 13 };

        var men_Tarih = new StackLayout
        {
            Spacing = 5,
            Orientation = StackOrientation.Horizontal,
            Children = { cekim_img, cekimText }
        };

        var neden_img = new Label { FontFamily = Fontlar.Fa_Solid, Text = "\uf044 ", TextColor = Color.FromArgb("#4285f4"), FontSize = 15, };

        var nedenText = new Label { Text = "Men Nedeni", FontSize = 13 };

        var men_Neden = new StackLayout
        {
            Spacing = 5,
            Orientation = StackOrientation.Horizontal,
            Children = { neden_img, nedenText }
        };

        #endregion

        #region MenEdildiBirimBilgileri

        var birimAdresImage = new Label { FontFamily = Fontlar.Fa_Solid, Text = "\uf3C5 ", TextColor = Color.FromArgb("#4285f4"), FontSize = 15, };

        BirimAdres = new Label
        {
            Text = AracSorgu.MenBirimAdres,
            FontSize = 13
        };

        lbl_Git = new Label
        {
            Text = "YOL TARİFİ",
            TextColor = Color.FromArgb("#4285f4"),
            HorizontalOptions = LayoutOptions.EndAndExpand,
            VerticalOptions = LayoutOptions.CenterAndExpand,
            FontSize = 11
        };

        // A tap runs Komut_YolTarifiAl through a Command; the label has no button styling, so the
        // handler's opacity change is the only press feedback.
        lbl_Git.GestureRecognizers.Add(new TapGestureRecognizer() { Command = new Command(Komut_YolTarifiAl) });

        // Auto, Star, Auto columns: the icon and the link take only their own width and the
        // address gets all the width left between them, so a long address wraps in the middle
        // instead of pushing the link aside.
        var birimAdresGrid = new Grid()
        {
            RowSpacing = 6,
            ColumnSpacing = 5,
            HorizontalOptions = LayoutOptions.Fill,
            ColumnDefinitions =
            {
                new ColumnDefinition {Width = new GridLength(1, GridUnitType.Auto) },
                new ColumnDefinition {Width = new GridLength(1, GridUnitType.Star) },
                new ColumnDefinition {Width = new GridLength(1, GridUnitType.Auto) }
			},
            RowDefinitions =
            {
                new RowDefinition { Height = new GridLength(1, GridUnitType.Auto) },
            }
        };

        birimAdresGrid.Add(birimAdresImage, 0, 0);
        birimAdresGrid.Add(BirimAdres, 1, 0);
        birimAdresGrid.Add(lbl_Git, 2, 0);

        var telefonImage = new Label { FontFamily = Fontlar.Fa_Solid, Text = "\uf095 ", TextColor = Color.FromArgb("#4285f4"), FontSize = 15, };

        BirimTelefonNo = new Label
        {
            Text = AracSorgu.MenBirimTelefonNo,
            FontSize = 13
        };

        lbl_Ara = new Label
        {
            Text = "ARAMA",
            TextColor = Color.FromArgb("#4285f4"),
            HorizontalOptions = LayoutOptions.EndAndExpand,
            VerticalOptions = LayoutOptions.CenterAndExpand,
            FontSize = 11
        };

        lbl_Ara.GestureRecognizers.Add(new TapGestureRecognizer() { Command = new Command(Komut_TelefonAra) });

        // Same three-column pattern as the address row, with the phone number in the stretching
        // middle column.
        var telefonGrid = new Grid()
        {
            RowSpacing = 6,
            ColumnSpacing = 5,
            HorizontalOptions = LayoutOptions.Fill,
            ColumnDefinitions =
            {
                new ColumnDefinition {Width = new GridLength(1, GridUnitType.Auto) },
                new ColumnDefinition {Width = new GridLength(1, GridUnitType.Star) },
                new ColumnDefinition {Width = new GridLength(1, GridUnitType.Auto) }
			},
            RowDefinitions =
            {
                new RowDefinition { Height = new GridLength(1, GridUnitType.Auto) },
            }
        };

        telefonGrid.Add(telefonImage, 0, 0);
        telefonGrid.Add(BirimTelefonNo, 1, 0);
        telefonGrid.Add(lbl_Ara, 2, 0);

        // EndAndExpand pushes each value to the right edge of the main grid's second column,
        // opposite its caption in the first.
        Plaka = new Label
        {
            Text = AracSorgu.Plaka,
            HorizontalOptions = LayoutOptions.EndAndExpand,
            VerticalOptions = LayoutOptions.CenterAndExpand,
            FontSize = 13
        };

        SasiNo = new Label
        {
            Text = AracSorgu.MenSasiNo,
            HorizontalOptions = LayoutOptions.EndAndExpand,
            VerticalOptions = LayoutOptions.CenterAndExpand,
            FontSize = 13
        };
        CekimTarihi = new Label
        {
            Text = AracSorgu.Cekim_TarihSaat,
            HorizontalOptions = LayoutOptions.EndAndExpand,
            VerticalOptions = LayoutOptions.CenterAndExpand,
            FontSize = 13
        };
        CekimNedeni = new Label
        {
            Text = AracSorgu.CekimSebebi,
            HorizontalOptions = LayoutOptions.EndAndExpand,
            VerticalOptions = LayoutOptions.CenterAndExpand,
            FontSize = 13
        };

        #endregion

        #region Butonlar

        // Clicking shows a dialog that repeats the query details as one sentence, built in
        // Btn_MenEdilmistir_Clicked.
        btn_MenEdilmistir = new Button
        {
            IsVisible = false,
            FontSize = 15,
            Text = "ARAÇ TRAFİKTEN MEN EDİLMİŞTİR",
            TextColor = Colors.White,
            BackgroundColor = Color.FromArgb("#EA4335"),
            CornerRadius = 15,
            HeightRequest = 40,
            Margin = new Thickness(25, 0, 25, 0),
            VerticalOptions = LayoutOptions.EndAndExpand,
        };
        btn_MenEdilmistir.Clicked += Btn_MenEdilmistir_Clicked;

        #endregion

        #region Ara_Cizgi

        // Three identical one-unit lines at 10 percent opacity; each goes into one of the main
        // grid's fixed 1-high rows.
        var ara_Cizgi = new BoxView { Color = Colors.Black, HeightRequest = 1, Opacity = 0.1 };
        var ara_Cizgi2 = new BoxView { Color = Colors.Black, HeightRequest = 1, Opacity = 0.1 };
        var ara_Cizgi3 = new BoxView { Color = Colors.Black, HeightRequest = 1, Opacity = 0.1 };

        #endregion

        #region Men_Foto

        // The first image is shifted 10 units left by a negative margin; both keep their aspect
        // ratio inside a 128-high box.
        img_Resim1 = new Image { Margin = new Thickness(-10, 0, 0, 0), Aspect = Aspect.AspectFit, HeightRequest = 128 };
        img_Resim2 = new Image { Aspect = Aspect.AspectFit, HeightRequest = 128 };
        // The photo paths are plain concatenations of the archive prefix, the capture id and a
        // suffix: for prefix P and id 42 they become P42_1.jpg and P42_2.jpg. They are written
        // into App fields too, and every construction of this page overwrites them.
        App.AracFotograf1 = App.OA_AracArsivAdresi + AracSorgu.CekimId + "_1.jpg";
        App.AracFotograf2 = App.OA_AracArsivAdresi + AracSorgu.CekimId + "_2.jpg";
        // Assigning a string goes through the implicit ImageSource conversion, which loads an
        // absolute non-file URI remotely and treats anything else as a file path.
        img_Resim1.Source = App.AracFotograf1;
        img_Resim2.Source = App.AracFotograf2;
        img_Resim1.GestureRecognizers.Add(new TapGestureRecognizer() { Command = new Command(Komut_FotografGoster1) });
        img_Resim2.GestureRecognizers.Add(new TapGestureRecognizer() { Command = new Command(Komut_FotografGoster2) });

        #endregion

        #region Ara Etiketler

        var aracBilgilerEtiket = new Label { Text = "ARAÇ BİLGİLERİ", TextColor = Color.FromArgb("#4285f4"), FontSize = 13, FontAttributes = FontAttributes.Bold, };
        var birimBilgileriEtiket = new Label { Text = "BİRİM BİLGİLERİ", TextColor = Color.FromArgb("#4285f4"), FontSize = 13, FontAttributes = FontAttributes.Bold, };

        #endregion

        #region Sonuc

        // Rows 0 to 4 hold the vehicle heading and data, 5 a separator, 6 the warning, 7 a
        // separator, 8 to 10 the unit heading, phone and address, 11 a separator, 12 the photos
        // and 13 the button. The two Star columns split the width evenly between captions and
        // values, or between the two photos.
        var grid = new Grid()
        {
            Padding = 0,
            RowSpacing = 15,
            ColumnSpacing = 5,
            VerticalOptions = LayoutOptions.Center,
            ColumnDefinitions =
            {
                new ColumnDefinition {Width = new GridLength(1, GridUnitType.Star) },
                new ColumnDefinition {Width = new GridLength(1, GridUnitType.Star) }
			},
            RowDefinitions =
            {
                new RowDefinition { Height = new GridLength(1, GridUnitType.Auto) },
                new RowDefinition { Height = new GridLength(1, GridUnitType.Auto) },
                new RowDefinition { Height = new GridLength(1, GridUnitType.Auto) },
                new RowDefinition { Height = new GridLength(1, GridUnitType.Auto) },
                new RowDefinition { Height = new GridLength(1, GridUnitType.Auto) },
                new RowDefinition { Height = 1 },
                new RowDefinition { Height = new GridLength(1, GridUnitType.Auto) },
                new RowDefinition { Height = 1 },
                new RowDefinition { Height = new GridLength(1, GridUnitType.Auto) },
                new RowDefinition { Height = new GridLength(1, GridUnitType.Auto) },
                new RowDefinition { Height = new GridLength(1, GridUnitType.Auto) },
                new RowDefinition { Height = 1 },
                new RowDefinition { Height = new GridLength(1, GridUnitType.Auto) },
                new RowDefinition { Height = new GridLength(1, GridUnitType.Auto) }
            }
        };

        grid.Add(aracBilgilerEtiket, 0, 0);
        grid.Add(plakaStackLayout, 0, 1);
        grid.Add(Plaka, 1, 1);
        grid.Add(sasiNoStackLayout, 0, 2);
        grid.Add(SasiNo, 1, 2);
        grid.Add(men_Tarih, 0, 3);
        grid.Add(CekimTarihi, 1, 3);
        grid.Add(men_Neden, 0, 4);
        grid.Add(CekimNedeni, 1, 4);
        grid.Add(ara_Cizgi, 0, 5);
        // Full-width items are added at column 0 and then spanned over both columns so they fill
        // the card width.
        grid.SetColumnSpan(ara_Cizgi, 2);
        grid.Add(labelMenUyari, 0, 6);
        grid.SetColumnSpan(labelMenUyari, 2);
        grid.Add(ara_Cizgi2, 0, 7);
        grid.SetColumnSpan(ara_Cizgi2, 2);
        grid.Add(birimBilgileriEtiket, 0, 8);
        grid.Add(telefonGrid, 0, 9);
        grid.SetColumnSpan(telefonGrid, 2);
        grid.Add(birimAdresGrid, 0, 10);
        grid.SetColumnSpan(birimAdresGrid, 2);
        grid.Add(ara_Cizgi3, 0, 11);
        grid.SetColumnSpan(ara_Cizgi3, 2);
        grid.Add(img_Resim1, 0, 12);
        grid.Add(img_Resim2, 1, 12);
        grid.Add(btn_MenEdilmistir, 0, 13);
        grid.SetColumnSpan(btn_MenEdilmistir, 2);

        // Padding is 20 horizontally and 15 vertically; the shadow flag comes from
        // YF.OnPlatformumuz with the two values given.
        var frame = new Frame
        {
            Padding = new Thickness(20, 15),
            HasShadow = YF.OnPlatformumuz(false, true),
            Content = grid
        };

        var sonucStackLayout = new StackLayout
        {
            VerticalOptions = LayoutOptions.CenterAndExpand,
            Spacing = 0,
            BackgroundColor = Color.FromArgb("#f2f2f2"),
            Padding = 10,
            Children = { frame },
        };

        // The ScrollView lets the card scroll when it is taller than the screen, and the
        // StackLayout repeats the page background around the frame.
        Content = new ScrollView { Content = sonucStackLayout };

        #endregion
    }

    
    async void Btn_MenEdilmistir_Clicked(object sender, EventArgs e)
    {
        // The sentence is built from AracSorgu at click time rather than from the labels, so it
        // uses the current values even if they changed after construction; a null member becomes
        // empty text in the interpolation.
        var mesaj = $"{AracSorgu.MenSasiNo} şaşi numaralı ve {AracSorgu.Plaka} plakalı araç {AracSorgu.Cekim_TarihSaat} tarih ve saatte {AracSorgu.CekimSebebi} sebebiyle trafikten men edilmiştir. {AracSorgu.BirimAdi} birimine müracaat ediniz.";
        // The dialog has an empty title and only the Tamam button; the await completes once it is
        // dismissed.
        await DisplayAlert("", mesaj, "Tamam");
    }


    async void Komut_YolTarifiAl()
    {
        // Dims the label to half opacity for 200 ms, then hands AracSorgu.BirimEnlem and
        // BirimBoylam to YF.YolTarifi; a tap during the delay starts another run of this method.
        lbl_Git.Opacity = 0.5;
        await Task.Delay(200);
        lbl_Git.Opacity = 1.0;
        YF.YolTarifi(AracSorgu.BirimEnlem,AracSorgu.BirimBoylam);
    }

    async void Komut_TelefonAra()
    {
        // Same 200 ms dimming as the directions label, then passes the unit name and phone number
        // to YF.SesliArama.
        lbl_Ara.Opacity = 0.5;
        await Task.Delay(200);
        lbl_Ara.Opacity = 1.0;
        YF.SesliArama(AracSorgu.BirimAdi,AracSorgu.MenBirimTelefonNo);
    }

    async void Komut_FotografGoster1()
    {
        // Waits 200 ms before pushing the viewer; the page gets AracSorgu.CekimId and a fixed
        // title, not either photo path.
        await Task.Delay(200);
        await Navigation.PushAsync(new FotografGoruntule(AracSorgu.CekimId,"Fotoğraf Görüntüle"));
    }

    async void Komut_FotografGoster2()
    {
        // Passes the same id and title as Komut_FotografGoster1.
        await Task.Delay(200);
        await Navigation.PushAsync(new FotografGoruntule(AracSorgu.CekimId, "Fotoğraf Görüntüle"));
    }

}
