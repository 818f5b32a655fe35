/*
 * Supplies device details to the shared code on Android: a hardware or SIM identifier, an IP
 * address, the maker and model, and a way to open a store page. The methods read from
 * MainActivity.GlobalContextimiz or Android.OS.Build. GetIPAddress and GetMarkaModel return a
 * placeholder string on any failure.
 */
using System;

using System.Net;
using Android.Telephony;
using PelvaVik.Platforms.Dependency;

namespace PelvaVik.Platforms.Dependency
{
    class DS_CihazBilgi : DS_CihazBilgileri
    {
        public string GetIMEI()
        {
            try
            {
                TelephonyManager telephonyManager = (TelephonyManager)MainActivity.GlobalContextimiz.GetSystemService(Android.Content.Context.TelephonyService);
                // Falls back to the SIM serial when no device ID is reported, so the value may
                // identify the SIM rather than the handset.
                if (telephonyManager.DeviceId == null)
                {
                    return telephonyManager.SimSerialNumber;
                }
                else
                {
                    return telephonyManager.DeviceId;
                }
            }
            catch (Java.Lang.SecurityException)
            {
                // Since Android 10 an ordinary app may read neither identifier.
                return "";
            }
        }

        public string GetIPAddress()
        {
            try
            {
                WebClient client = new WebClient();
                // The lookup service's response body is returned as it is, without parsing.
                return client.DownloadString("https://api.ipify.org/?format=xml");
            }
            catch
            {
                try
                {
                    // Fallback: the first address resolved for the local host name, which may be a
                    // local address. An empty array throws and is caught below, giving
                    // IPAlinamadi.
                    IPAddress[] localIP = Dns.GetHostAddresses(Dns.GetHostName());

                    if (localIP != null && localIP[0] != null)
                        return localIP[0].ToString();
                    else
                        return "IPAlinamadi";
                }
                catch
                {
                    return "IPAlinamadi";
                }
            }
        }

        public string GetTlfNo()
        {
            // Always returns "0"; no phone number is read.
            return "0";
        }

        public string GetMarkaModel()
        {
            try
            {
                var Manufacturer = Android.OS.Build.Manufacturer;
                var Model = Android.OS.Build.Model;
                return Manufacturer + " " + Model;
            }
            catch
            {
                
                return "";
            }
        }

        public void OpenStore()
        {
#pragma warning disable CA1416 // 'Android.Net.Uri.Parse(string?)' kullanım alanı
            string packageName = "com.TELTAVIAVatandas";
            var uri = Android.Net.Uri.Parse("market://details?id=" + packageName);
            var intent = new Android.Content.Intent(Android.Content.Intent.ActionView, uri);
            // NoHistory keeps the store activity off the back stack, and NewDocument with
            // MultipleTask opens it as a separate task.
            intent.AddFlags(Android.Content.ActivityFlags.NoHistory | Android.Content.ActivityFlags.NewDocument | Android.Content.ActivityFlags.MultipleTask);
            try
            {
                MainActivity.GlobalContextimiz.StartActivity(intent);
            }
            catch (Exception)
            {
                // Reached when no app handles the market scheme. It opens the same package page on
                // the web, without the flags set above.
                MainActivity.GlobalContextimiz.StartActivity(new Android.Content.Intent(Android.Content.Intent.ActionView, Android.Net.Uri.Parse("http://play.google.com/store/apps/details?id=" + packageName)));
            }
#pragma warning restore CA1416 // 'Android.Net.Uri.Parse(string?)' kullanım alanı
        }
    }
}
