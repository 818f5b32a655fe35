using Android.App;
using Android.OS;
using PelvaVik.Platforms.Dependency;

namespace PelvaVik;

[Activity(MainLauncher = true)]
public class MainActivity : MauiAppCompatActivity
{
    /// <summary>The running activity, the Context of the DS_ implementations.</summary>
    public static MainActivity GlobalContextimiz;

    /// <summary>
    /// The DS_ implementations are registered before the app starts, because App's constructor
    /// already asks for DS_CihazBilgileri.
    /// </summary>
    protected override void OnCreate(Bundle savedInstanceState)
    {
        GlobalContextimiz = this;
        DependencyService.Register<DS_CihazBilgileri, DS_CihazBilgi>();
        DependencyService.Register<DS_ToastYap, DS_Toast>();
        DependencyService.Register<DS_DosyaIslemleri, DS_Dosya>();
        DependencyService.Register<DS_LoadingYap, DS_Loading>();
        DependencyService.Register<DS_OrientationYap, DS_Orientation>();
        base.OnCreate(savedInstanceState);
    }
}
