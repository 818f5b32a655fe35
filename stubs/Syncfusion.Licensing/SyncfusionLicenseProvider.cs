// Stand-in for Syncfusion.Licensing, which the package registry does not serve. It holds no key and
// accepts none: every key is reported as not valid, and the stand-in controls go on working.
namespace Syncfusion.Licensing;

public static class SyncfusionLicenseProvider
{
    public static void RegisterLicense(string licenseKey)
    {
        Console.WriteLine("[Syncfusion] Licence not valid: the key \"" + licenseKey + "\" was not accepted.");
    }
}
