/*
 * Shows short toasts from the application context.
 */
using Android.App;
using Android.Widget;
using PelvaVik.Platforms.Dependency;

namespace PelvaVik.Platforms.Dependency
{
    class DS_Toast : DS_ToastYap
    {
        /// <summary>
        /// Only the latest toast is kept, so ToastIptalEt cannot cancel earlier ones still on
        /// screen.
        /// </summary>
        Toast toastobject;
        public void ToastYap(string Mesaj)
        {
            toastobject = Toast.MakeText(Android.App.Application.Context, Mesaj, ToastLength.Short);
            toastobject.Show();
        }

        public void ToastIptalEt()
        {
            if(toastobject != null)
                toastobject.Cancel();
        }
    }
}
