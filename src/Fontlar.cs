/*
 * Holds six icon font family names as static strings, so other code can refer to a style by field
 * instead of repeating the literal name.
 */
namespace PelvaVik;

public partial class Fontlar
{
    public Fontlar()
    {
    }

    /// <summary>
    /// Each field passes the same family name as both arguments, and these initializers run before
    /// any field is first read.
    /// </summary>
    public static string Fa_Solid = YF.OnPlatformumuz<string>("Font Awesome 6 Pro Solid", "Font Awesome 6 Pro Solid");
    public static string Fa_Regular = YF.OnPlatformumuz<string>("Font Awesome 6 Pro Regular", "Font Awesome 6 Pro Regular");
    public static string Fa_Thin = YF.OnPlatformumuz<string>("Font Awesome 6 Pro Thin", "Font Awesome 6 Pro Thin");
    public static string Fa_Light = YF.OnPlatformumuz<string>("Font Awesome 6 Pro Light", "Font Awesome 6 Pro Light");
    public static string Fa_Duotone = YF.OnPlatformumuz<string>("Font Awesome 6 Duotone Solid", "Font Awesome 6 Duotone Solid");
    public static string Fa_Brands = YF.OnPlatformumuz<string>("Font Awesome 6 Brands Regular", "Font Awesome 6 Brands Regular");
}
