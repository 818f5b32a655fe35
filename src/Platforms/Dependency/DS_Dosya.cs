/*
 * Android implementation of the file contract: text files in the personal documents folder, string
 * settings in a shared-preferences file named PelvaVik, notification cancelling, and saving and
 * launching an update package. The local file methods build their paths the same way, so a name
 * must match exactly across saving, reading, checking and deleting. XamarinFormsdanDosyaKaydet and
 * GuncellemeYukle both use the public Downloads folder, so a package must be saved before it is
 * opened under the same name.
 */
using PelvaVik.Platforms.Dependency;
using System;
using System.IO;
using System.Linq;
using System.Net;
using System.Threading.Tasks;

namespace PelvaVik.Platforms.Dependency
{
    public class DS_Dosya : DS_DosyaIslemleri
    {
        public string DosyaKaydet(string filename, string[] text)
        {
            string filePath = Path.Combine(System.Environment.GetFolderPath(System.Environment.SpecialFolder.MyDocuments), filename);

            //// Create the file, or overwrite if the file exists.
            if (File.Exists(filePath))
                File.Delete(filePath);

            File.WriteAllLines(filePath, text);
            // Returns the full path, so the caller can find the file without repeating the folder
            // lookup.
            return filePath;
        }

        public string[] DosyaOku(string filename)
        {
            string filePath = Path.Combine(System.Environment.GetFolderPath(System.Environment.SpecialFolder.MyDocuments), filename);

            // Throws if the file is absent; DosyaVarMi can be checked first.
            return File.ReadAllLines(filePath);
        }

        public string DosyaVarMi(string filename)
        {
            string sonuc = "";
            string filePath = Path.Combine(System.Environment.GetFolderPath(System.Environment.SpecialFolder.MyDocuments), filename);
            if (File.Exists(filePath))
            {
                sonuc = "Evet";
            }
            else
            {
                sonuc = "Hay\u0131r";
            }

            return sonuc;  
        }

        public void DosyaSil(string filename)
        {
            string filePath = Path.Combine(System.Environment.GetFolderPath(System.Environment.SpecialFolder.MyDocuments), filename);
            if (File.Exists(filePath))
                File.Delete(filePath);
        }

        public void SaveString(string key, string value)
        {
            Android.Content.ISharedPreferencesEditor et = MainActivity.GlobalContextimiz.GetSharedPreferences("PelvaVik", Android.Content.FileCreationMode.Append).Edit();
            // Remove and PutString go through one editor, and Commit writes them synchronously, so
            // GetString sees the new value right after.
            et.Remove(key);
            et.PutString(key, value);
            et.Commit();
        }

        public string GetString(string key)
        {
            var sonuc = MainActivity.GlobalContextimiz.GetSharedPreferences("PelvaVik", Android.Content.FileCreationMode.Append);
            // A missing key yields an empty string, which looks the same as a stored empty value.
            return sonuc.GetString(key, string.Empty);
        }

        public void TumBildirimleriIptalEt()
        {
            var not = Android.App.NotificationManager.FromContext(MainActivity.GlobalContextimiz);
            // Only these five fixed IDs are cancelled; a notification posted under any other ID
            // stays.
            not.Cancel(1337);
            not.Cancel(1338);
            not.Cancel(1339);
            not.Cancel(1340);
            not.Cancel(1341);
        }

        public void XamarinFormsdanDosyaKaydet(byte[] gelen, string FileName)
        {
            var hedef = Android.OS.Environment.GetExternalStoragePublicDirectory(Android.OS.Environment.DirectoryDownloads) + "/" + FileName;
            // File.Create overwrites an existing file of the same name.
            FileStream fs = File.Create(hedef);
            fs.Write(gelen, 0, gelen.Length);
            fs.Close();
        }

        public void GuncellemeYukle(string FileName)
        {
            var hedef = Android.OS.Environment.GetExternalStoragePublicDirectory(Android.OS.Environment.DirectoryDownloads) + "/" + FileName;

#pragma warning disable CA1416 // 'Android.Content.Intent.SetDataAndType(Android.Net.Uri?, string?)' kullanım alanı
            // Opens the file saved by XamarinFormsdanDosyaKaydet with the package-archive MIME
            // type, which hands it to the system installer.
            Android.Content.Intent intent = new Android.Content.Intent(Android.Content.Intent.ActionView).SetDataAndType(Android.Net.Uri.FromFile(new Java.IO.File(hedef)), "application/vnd.android.package-archive");
#pragma warning restore CA1416 // 'Android.Content.Intent.SetDataAndType(Android.Net.Uri?, string?)' kullanım alanı
            intent.AddFlags(Android.Content.ActivityFlags.NewTask);
            MainActivity.GlobalContextimiz.StartActivity(intent);
        }

        public bool UzakDosyaVarMi(string url)
        {
            try
            {
                HttpWebRequest request = WebRequest.Create(url) as HttpWebRequest;
                request.Method = "HEAD";
                // A HEAD request fetches only headers, here with a one-second timeout. Only status
                // 200 counts as present, and any exception, such as a timeout or an error status,
                // gives false.
                request.Timeout = 1000;
                using (HttpWebResponse response = request.GetResponse() as HttpWebResponse)
                {
                    return response.StatusCode == HttpStatusCode.OK;
                }


            }
            catch
            {
                return false;
            }
        }

        /// <summary>
        /// Not part of the interface, so it is reachable only through this class. It downloads the
        /// whole body into memory.
        /// </summary>
        public async Task<Byte[]> UzakDosyaToByte(string URL)
        {
            WebClient webClient = new WebClient();
            return await webClient.DownloadDataTaskAsync(URL);
        }

    }
}
