/*
 * Shows and hides one shared loading overlay with a black mask over the main activity.
 * LoadingKapat closes whatever LoadingAc opened.
 */
using PelvaVik.Platforms.Dependency;
using AndroidHUD;

namespace PelvaVik.Platforms.Dependency
{
    class DS_Loading : DS_LoadingYap
    {
        public void LoadingAc(string Mesaj)
        {
            AndroidHUD.AndHUD.Shared.Show(MainActivity.GlobalContextimiz, Mesaj, -1, MaskType.Black, null, null, true, null, null, null);
        }

        public void LoadingKapat()
        {
            AndroidHUD.AndHUD.Shared.Dismiss();
        }

    }
}
