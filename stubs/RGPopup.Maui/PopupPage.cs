// Stand-in for RGPopup.Maui, which the package registry does not serve. A popup is shown over the
// page that opened it until it is popped. Its Parent is the window's root page, so its alerts show
// and its Navigation pushes on the app's NavigationPage.
namespace RGPopup.Maui.Pages
{
    public class PopupPage : ContentPage
    {
        public bool CloseWhenBackgroundIsClicked { get; set; } = true;
    }
}

namespace RGPopup.Maui.Extensions
{
    using RGPopup.Maui.Pages;

    public static class NavigationExtensions
    {
        static readonly List<PopupPage> popups = new();

        /// <summary>The popups shown, the top one last.</summary>
        public static IReadOnlyList<PopupPage> PopupStack => popups;

        public static Task PushPopupAsync(this INavigation navigation, PopupPage page, bool animate = true)
        {
            page.Parent = Application.Current.Windows[0].Page;
            page.IsPlatformEnabled = true;
            popups.Add(page);
            return Task.CompletedTask;
        }

        public static Task PopPopupAsync(this INavigation navigation, bool animate = true)
        {
            if (popups.Count > 0)
            {
                popups[^1].Parent = null;
                popups.RemoveAt(popups.Count - 1);
            }
            return Task.CompletedTask;
        }
    }
}
