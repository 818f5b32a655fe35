// Stand-in for AndroidHUD, which the package registry does not serve. The phone is not rebuilt: the
// HUD's message is printed on the start program's screen.
namespace AndroidHUD;

public enum MaskType { Black }

public class AndHUD
{
    public static AndHUD Shared { get; } = new();

    public void Show(Android.Content.Context context, string status = null, int progress = -1, MaskType maskType = MaskType.Black,
        TimeSpan? timeout = null, Action clickCallback = null, bool centered = true, Action cancelCallback = null,
        Action prepareDialogCallback = null, Action dialogShownCallback = null)
    {
        Console.WriteLine("[HUD] " + status);
    }

    public void Dismiss()
    {
        Console.WriteLine("[HUD] closed");
    }
}
