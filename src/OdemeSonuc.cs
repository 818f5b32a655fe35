/*
 * Builds the two pages that report how a payment ended. The success page shows a green Fa_Solid
 * glyph, a message and a button that opens Dekont. The error page shows a red glyph, hataKodu
 * after "Hata Kodu: ", hataKoduDetayi on a line of its own and a button that opens BizeYazin. Each
 * page takes cekimId, telefonNo and ePosta only to hand them, unchanged, to the page its button
 * opens.
 */
namespace PelvaVik;

/// <summary>
/// OdemeYap moves the Content of these pages into its own page when the bank's page redirects, so
/// their buttons navigate through the view's own Navigation, that of the page it is shown in.
/// </summary>
public class OdemeSonuc_Basarili : ContentPage
{
    public OdemeSonuc_Basarili(string cekimId, string telefonNo, string ePosta)
    {
        Title = "Ödeme Başarılı";
        Button btn_Dekont = new Button { Text = "DEKONTU GÖSTER", BackgroundColor = Color.FromArgb("#4285f4"), TextColor = Colors.White, CornerRadius = 15, HeightRequest = 40 };
        // The handler captures cekimId, telefonNo and ePosta, so each tap builds a new Dekont page
        // from the values this page was built with.
        btn_Dekont.Clicked += async (s, e) => await btn_Dekont.Navigation.PushAsync(new Dekont(cekimId, telefonNo, ePosta));
        Content = new StackLayout
        {
            Padding = 30,
            Spacing = 10,
            VerticalOptions = LayoutOptions.Center,
            Children =
            {
                new Label { FontFamily = Fontlar.Fa_Solid, Text = "\uF058", TextColor = App.Renk_Yesil, FontSize = 50, HorizontalOptions = LayoutOptions.Center },
                new Label { Text = "Ödemeniz başarıyla gerçekleşmiştir.", FontSize = 15, HorizontalTextAlignment = TextAlignment.Center },
                btn_Dekont,
            }
        };
    }
}

public class OdemeSonuc_Hata : ContentPage
{
    public OdemeSonuc_Hata(string cekimId, string hataKodu, string hataKoduDetayi, string telefonNo, string ePosta)
    {
        Title = "Hata Oluştu";
        Button btn_BizeYazin = new Button { Text = "BİZE YAZIN", BackgroundColor = App.Renk_Turuncu, TextColor = Colors.White, CornerRadius = 15, HeightRequest = 40 };
        // BizeYazin gets the same three values that Dekont gets on the success page, so both
        // follow-up pages refer to the same record.
        btn_BizeYazin.Clicked += async (s, e) => await btn_BizeYazin.Navigation.PushAsync(new BizeYazin(cekimId, telefonNo, ePosta));
        // hataKodu and hataKoduDetayi are shown as given. A null code leaves only the "Hata Kodu:
        // " prefix, and a null detail leaves an empty label.
        Content = new StackLayout
        {
            Padding = 30,
            Spacing = 10,
            VerticalOptions = LayoutOptions.Center,
            Children =
            {
                new Label { FontFamily = Fontlar.Fa_Solid, Text = "\uF057", TextColor = App.Renk_Kirmizi, FontSize = 50, HorizontalOptions = LayoutOptions.Center },
                new Label { Text = "Ödeme işleminiz gerçekleştirilemedi.", FontSize = 15, HorizontalTextAlignment = TextAlignment.Center },
                new Label { Text = "Hata Kodu: " + hataKodu, FontSize = 13, HorizontalTextAlignment = TextAlignment.Center },
                new Label { Text = hataKoduDetayi, FontSize = 13, HorizontalTextAlignment = TextAlignment.Center },
                btn_BizeYazin,
            }
        };
    }
}
