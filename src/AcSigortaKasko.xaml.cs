/*
 * Shows one of two insurance query sites in a page-filling WebView. The Turu argument picks the
 * page title, the address from App's server settings and the matching WS log call.
 */
using Plugin.FirebasePushNotifications;

namespace PelvaVik;

public class AcSigortaKasko : ContentPage
{
	public AcSigortaKasko(string Turu)
	{
        string HedefAdres = "";

        // Only "TrafikSigorta" and "Kasko" are handled. Any other value leaves the title unset and
        // the address empty, and logs nothing.
        if (Turu == "TrafikSigorta") { Title = "Zorunlu Trafik Sigortası Sorgula"; HedefAdres = App.Ayar_TrafikSigortaURL; WS.Log_VatandasLogTrafikSigorta_v2(App.Global_Platform, App.Global_IMEIveyaSIM, CrossFirebasePushNotification.Current.Token, App.Versiyon, App.Global_TlfNo, App.Global_MarkaModel, App.Global_IP); }
        else if (Turu == "Kasko") { Title = "Kasko Sorgula"; HedefAdres = App.Ayar_KaskoURL; WS.Log_VatandasLogKasko_v2(App.Global_Platform, App.Global_IMEIveyaSIM, CrossFirebasePushNotification.Current.Token, App.Versiyon, App.Global_TlfNo, App.Global_MarkaModel, App.Global_IP); }

        WebView webView = new WebView() { HorizontalOptions = LayoutOptions.FillAndExpand, VerticalOptions = LayoutOptions.FillAndExpand };
        webView.Source = HedefAdres;
        StackLayout stack = new StackLayout();

        stack.Children.Add(webView);

        Content = stack;
    }
}
