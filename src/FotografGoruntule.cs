namespace PelvaVik;

/// <summary>
/// Shows the record's two photos, built from the archive address and CekimId as the result pages
/// build them.
/// </summary>
public class FotografGoruntule : ContentPage
{
    public FotografGoruntule(string cekimId, string baslik)
    {
        Title = baslik;
        BackgroundColor = App.SayfalarinGriRengi;
        Content = new ScrollView
        {
            Content = new StackLayout
            {
                Padding = 10,
                Spacing = 10,
                Children =
                {
                    new Image { Source = App.OA_AracArsivAdresi + cekimId + "_1.jpg", Aspect = Aspect.AspectFit },
                    new Image { Source = App.OA_AracArsivAdresi + cekimId + "_2.jpg", Aspect = Aspect.AspectFit },
                }
            }
        };
    }
}
