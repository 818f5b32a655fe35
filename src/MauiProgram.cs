namespace PelvaVik;

public static class MauiProgram
{
    /// <summary>
    /// The two values that WS sends in its SOAP header as KIKI and SESE. The real values are in no
    /// file: put them here for a build that talks to the real service.
    /// </summary>
    public static string MauiPlatformCfgu = "YOUR-SERVICE-USER";
    public static string MauiPlatformCfgp = "YOUR-SERVICE-PASSWORD";

    public static MauiApp CreateMauiApp()
    {
        var builder = MauiApp.CreateBuilder();
        builder.UseMauiApp<App>();
#if ANDROID
        Microsoft.Maui.Handlers.EntryHandler.Mapper.AppendToMapping(nameof(EntryCizgisiz), (handler, view) =>
        {
            if (view is EntryCizgisiz) handler.PlatformView.BackgroundTintList = Android.Content.Res.ColorStateList.ValueOf(Android.Graphics.Color.Transparent);
        });
        Microsoft.Maui.Handlers.DatePickerHandler.Mapper.AppendToMapping(nameof(DatePickerCizgisiz), (handler, view) =>
        {
            if (view is DatePickerCizgisiz) handler.PlatformView.BackgroundTintList = Android.Content.Res.ColorStateList.ValueOf(Android.Graphics.Color.Transparent);
        });
#endif
        return builder.Build();
    }
}
