// Stand-in for the Android APIs (Mono.Android) that the app's platform files call, and for MAUI's
// Android-only MauiApplication and MauiAppCompatActivity. No Android workload or device can be had
// here: the phone is not rebuilt. These members answer with the stand-in phone's own values, and
// what the phone would show (a toast, an activity started with its intent) is printed on the start
// program's screen. Constants keep Android's values.
using Microsoft.Extensions.DependencyInjection;

namespace Android.App
{
    [AttributeUsage(AttributeTargets.Class)]
    public sealed class ApplicationAttribute : Attribute
    {
    }

    [AttributeUsage(AttributeTargets.Class)]
    public sealed class ActivityAttribute : Attribute
    {
        public bool MainLauncher { get; set; }
    }

    public class Application : Content.Context
    {
        public Application() => Context = this;

        public static Content.Context Context { get; private set; }

        public virtual void OnCreate()
        {
        }
    }

    public class Activity : Content.Context
    {
        public Content.PM.ScreenOrientation RequestedOrientation { get; set; }

        protected virtual void OnCreate(OS.Bundle savedInstanceState)
        {
        }
    }

    public class NotificationManager
    {
        public static NotificationManager FromContext(Content.Context context) => new();

        /// <summary>
        /// This stub only prints the id. On Android, Cancel removes the shown notification with
        /// that id.
        /// </summary>
        public void Cancel(int id) => Console.WriteLine("[notification] cancelled " + id);
    }
}

namespace Android.Content
{
    public enum FileCreationMode { Append = 0x8000 }

    [Flags]
    public enum ActivityFlags { NewDocument = 0x80000, MultipleTask = 0x8000000, NewTask = 0x10000000, NoHistory = 0x40000000 }

    public interface ISharedPreferences
    {
        string GetString(string key, string defValue);
        ISharedPreferencesEditor Edit();
    }

    public interface ISharedPreferencesEditor
    {
        ISharedPreferencesEditor PutString(string key, string value);
        ISharedPreferencesEditor Remove(string key);
        bool Commit();
    }

    public class Context
    {
        public const string TelephonyService = "phone";
        /// <summary>
        /// This stub keeps preference files only in this process's memory, so every start begins
        /// with them empty. Android keeps them in files across starts.
        /// </summary>
        static readonly Dictionary<string, SharedPreferences> preferences = new();

        public object GetSystemService(string name) => name == TelephonyService ? new Telephony.TelephonyManager() : null;

        public ISharedPreferences GetSharedPreferences(string name, FileCreationMode mode)
        {
            lock (preferences)
            {
                if (!preferences.TryGetValue(name, out var file)) preferences[name] = file = new SharedPreferences();
                return file;
            }
        }

        public void StartActivity(Intent intent) =>
            Console.WriteLine("[activity] " + intent.Action + " " + intent.Data + (intent.Type == null ? "" : " (" + intent.Type + ")"));

        /// <summary>Writes go straight to the phone's memory; Commit has nothing left to do.</summary>
        class SharedPreferences : ISharedPreferences, ISharedPreferencesEditor
        {
            readonly Dictionary<string, string> values = new();

            public string GetString(string key, string defValue) { lock (values) return values.GetValueOrDefault(key, defValue); }
            /// <summary>
            /// Edit returns the file itself, so PutString and Remove take effect at once, even
            /// without Commit. An Android editor applies its changes only on Commit or Apply.
            /// </summary>
            public ISharedPreferencesEditor Edit() => this;
            public ISharedPreferencesEditor PutString(string key, string value) { lock (values) values[key] = value; return this; }
            public ISharedPreferencesEditor Remove(string key) { lock (values) values.Remove(key); return this; }
            public bool Commit() => true;
        }
    }

    public class Intent
    {
        public const string ActionView = "android.intent.action.VIEW";

        public Intent(string action, Net.Uri uri = null)
        {
            Action = action;
            Data = uri;
        }

        public string Action { get; }
        public Net.Uri Data { get; private set; }
        public string Type { get; private set; }
        public ActivityFlags Flags { get; private set; }

        public Intent AddFlags(ActivityFlags flags)
        {
            Flags |= flags;
            return this;
        }

        public Intent SetDataAndType(Net.Uri data, string type)
        {
            Data = data;
            Type = type;
            return this;
        }
    }
}

namespace Android.Content.PM
{
    public enum ScreenOrientation { Landscape = 0, Portrait = 1, Sensor = 4 }
}

namespace Android.Net
{
    public class Uri
    {
        readonly string text;

        Uri(string text) => this.text = text;

        public static Uri Parse(string uriString) => new(uriString);

        public static Uri FromFile(Java.IO.File file) => new("file://" + file);

        public override string ToString() => text;
    }
}

namespace Android.OS
{
    public class Bundle
    {
    }

    public static class Build
    {
        public static string Manufacturer => "StandIn";
        public static string Model => "Phone 1";
    }

    public static class Environment
    {
        public const string DirectoryDownloads = "Download";

        public static Java.IO.File GetExternalStoragePublicDirectory(string type) =>
            new(Path.Combine(Path.GetTempPath(), "pelvavik-sdcard", type));
    }
}

namespace Android.Runtime
{
    public enum JniHandleOwnership { DoNotTransfer = 0 }
}

namespace Android.Telephony
{
    /// <summary>The phone runs Android 14: since Android 10 an ordinary app may read neither identifier.</summary>
    public class TelephonyManager
    {
        public string DeviceId => throw new Java.Lang.SecurityException("getDeviceId: The user does not meet the requirements to access device identifiers.");
        public string SimSerialNumber => throw new Java.Lang.SecurityException("getSimSerialNumber: The user does not meet the requirements to access device identifiers.");
    }
}

namespace Android.Views
{
    /// <summary>Present so that the platform files' <c>using Android.Views;</c> resolves.</summary>
    public class View
    {
    }
}

namespace Android.Widget
{
    public enum ToastLength { Short = 0 }

    public class Toast
    {
        readonly string text;

        Toast(string text) => this.text = text;

        public static Toast MakeText(Content.Context context, string text, ToastLength duration) => new(text);

        public void Show() => Console.WriteLine("[toast] " + text);

        public void Cancel() => Console.WriteLine("[toast cancelled] " + text);
    }
}

namespace Java.Lang
{
    public class SecurityException(string message) : Exception(message)
    {
    }
}

namespace Java.IO
{
    public class File
    {
        readonly string path;

        public File(string path) => this.path = path;

        public override string ToString() => path;
    }
}

namespace Microsoft.Maui
{
    /// <summary>Builds the app's MauiApp when Android creates the application.</summary>
    public abstract class MauiApplication : Android.App.Application
    {
        /// <summary>
        /// This stub ignores handle and ownership. On Android they tie the object to its Java peer.
        /// </summary>
        protected MauiApplication(IntPtr handle, Android.Runtime.JniHandleOwnership ownership)
        {
        }

        public static MauiApplication Current { get; private set; }
        public IServiceProvider Services { get; private set; }
        public IApplication Application { get; private set; }

        protected abstract MauiApp CreateMauiApp();

        public override void OnCreate()
        {
            Current = this;
            Services = CreateMauiApp().Services;
        }

        /// <summary>
        /// This stub resolves IApplication, and with it App, only when the activity's OnCreate
        /// calls this. MAUI's own MauiApplication resolves it in its OnCreate.
        /// </summary>
        internal void CreateApplication() => Application = Services.GetRequiredService<IApplication>();
    }

    /// <summary>Creates the app's Application, then its window, when Android creates the activity.</summary>
    public class MauiAppCompatActivity : Android.App.Activity
    {
        protected override void OnCreate(Android.OS.Bundle savedInstanceState)
        {
            MauiApplication.Current.CreateApplication();
            // Here the window gets no activation state and no platform view. MAUI's activity
            // passes its saved state and sets the window's content as the activity's view.
            MauiApplication.Current.Application.CreateWindow(null);
        }
    }
}
