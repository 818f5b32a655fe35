/*
 * Locks or frees screen rotation by setting RequestedOrientation on the activity that
 * BaseDependencyImplementation returns, MainActivity.GlobalContextimiz.
 */
using Android.Content;
using Android.Content.PM;
using Android.Views;
using PelvaVik.Platforms.Dependency;

namespace PelvaVik.Platforms.Dependency
{
#pragma warning disable CA1416 // Android.Content.PM.ScreenOrientation destekleniyor: 'android 5.0', Android.Content.PM.ScreenOrientation.ReverseLandscape destekleniyor: 'android 9.0'
    public class DS_Orientation : BaseDependencyImplementation, DS_OrientationYap
    {
        public void Sensor()
        {
            // Sensor lets the screen follow the device's physical rotation again after a Landscape
            // or Portrait lock.
            GetActivity().RequestedOrientation = ScreenOrientation.Sensor;
        }

        public void Landscape()
        {
            GetActivity().RequestedOrientation = ScreenOrientation.Landscape;
        }

        public void Portrait()
        {
            GetActivity().RequestedOrientation = ScreenOrientation.Portrait;
        }
    }
#pragma warning restore CA1416 // Android.Content.PM.ScreenOrientation destekleniyor: 'android 5.0', Android.Content.PM.ScreenOrientation.ReverseLandscape destekleniyor: 'android 9.0'

    public class BaseDependencyImplementation
    {
        /// <summary>
        /// Exposes the global main activity as an Activity, so subclasses can change activity-level
        /// settings.
        /// </summary>
        public Android.App.Activity GetActivity()
        {
            return MainActivity.GlobalContextimiz;
        }
    }

}
