using System.Globalization;
using System.Text;

namespace PelvaVik;

/// <summary>
/// Yardımcı fonksiyonlar: platforma göre değer, servisin Türkçe yazdığı sayı ve tarihleri okuma,
/// yol tarifi ve sesli arama.
/// </summary>
public static class YF
{
    static readonly CultureInfo Turkce = CultureInfo.GetCultureInfo("tr-TR");

    /// <summary>
    /// The value for the running platform, iOS first and Android second, in the order of the old
    /// Device.OnPlatform.
    /// </summary>
    public static T OnPlatformumuz<T>(T iOS, T Android)
    {
        return DeviceInfo.Platform == DevicePlatform.iOS ? iOS : Android;
    }

    /// <summary>
    /// Reads a number as the service writes it, Turkish style ("150,50"). Text that is not a number
    /// gives 0.
    /// </summary>
    public static decimal ConvertStringToDecimal(string Deger)
    {
        return decimal.TryParse(Deger, NumberStyles.Number, Turkce, out decimal sonuc) ? sonuc : 0;
    }

    /// <summary>
    /// Reads a date as the service writes it, Turkish style ("14.12.2026 09:30:00"). Empty text, as
    /// for a vehicle not yet in the car park, gives DateTime.MinValue.
    /// </summary>
    public static DateTime ConvertStringToDateTime(string Deger)
    {
        return DateTime.TryParse(Deger, Turkce, DateTimeStyles.None, out DateTime sonuc) ? sonuc : DateTime.MinValue;
    }

    /// <summary>Opens driving directions to the coordinates in the map app.</summary>
    public static async void YolTarifi(string enlem, string boylam)
    {
        double Enlem = Convert.ToDouble(enlem.Replace(',', '.'), CultureInfo.InvariantCulture);
        double Boylam = Convert.ToDouble(boylam.Replace(',', '.'), CultureInfo.InvariantCulture);
        await Map.Default.OpenAsync(Enlem, Boylam, new MapLaunchOptions { NavigationMode = NavigationMode.Driving });
    }

    /// <summary>Starts a phone call to the number in the phone's dialer.</summary>
    public static void SesliArama(string ad, string telefonNo)
    {
        PhoneDialer.Default.Open(telefonNo);
    }
}

public static class YFios
{
    /// <summary>Keeps the page's content inside the iPhone's safe area.</summary>
    public static void SetIPhoneSafeArea(Page page)
    {
        Microsoft.Maui.Controls.PlatformConfiguration.iOSSpecific.Page.SetUseSafeArea(page.On<Microsoft.Maui.Controls.PlatformConfiguration.iOS>(), true);
    }
}

public static class Strings
{
    /// <summary>
    /// Drops the accents of upper-case letters, so the Turkish "ŞİĞÜÖÇ" becomes "SIGUOC".
    /// </summary>
    public static string RemoveDiacritics(string Metin)
    {
        var sonuc = new StringBuilder();
        foreach (char c in Metin.Normalize(NormalizationForm.FormD))
        {
            if (CharUnicodeInfo.GetUnicodeCategory(c) != UnicodeCategory.NonSpacingMark) sonuc.Append(c);
        }
        return sonuc.ToString().Normalize(NormalizationForm.FormC);
    }
}

public static class Ikonlar
{
    /// <summary>The app icon, shown as the logo in the query page's header.</summary>
    public static ImageSource iconumuz = ImageSource.FromFile("iconumuz.png");
}

/// <summary>Base class of the list models.</summary>
public class ModelObject
{
}

/// <summary>Entry drawn without the platform's underline (see MauiProgram).</summary>
public class EntryCizgisiz : Entry
{
}

/// <summary>DatePicker drawn without the platform's underline (see MauiProgram).</summary>
public class DatePickerCizgisiz : DatePicker
{
}

public class CustomWebView : WebView
{
}
