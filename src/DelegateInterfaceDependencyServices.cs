/*
 * Declares the contracts the shared code uses for device services: files and key-value settings, a
 * loading overlay, device details, toasts, phone calls, screen orientation and image resizing.
 * Classes under Platforms/Dependency implement the file, loading, device, toast and orientation
 * contracts for Android.
 */
using Android.Content;

namespace PelvaVik
{
    public interface DS_DosyaIslemleri
    {
        string DosyaKaydet(string filename, string[] text);
        string[] DosyaOku(string filename);
        /// <summary>
        /// Returns a text answer rather than a bool; the Android implementation gives "Evet" when
        /// the file exists and "Hayır" otherwise.
        /// </summary>
        string DosyaVarMi(string filename);
        void DosyaSil(string filename);
        void SaveString(string key, string value);
        string GetString(string key);
        void TumBildirimleriIptalEt();
        void XamarinFormsdanDosyaKaydet(byte[] gelen,string FileName);
        void GuncellemeYukle(string FileName);
        bool UzakDosyaVarMi(string url);
    }
    public interface DS_LoadingYap
    {
        void LoadingAc(string Mesaj = "");
        void LoadingKapat();
    }

    public interface DS_CihazBilgileri
    {
        string GetIMEI();
        string GetIPAddress();
        string GetTlfNo();
        string GetMarkaModel();
        void OpenStore();
    }

    public interface DS_ToastYap
    {
        void ToastYap(string Mesaj);
        void ToastIptalEt();
    }

    public interface DS_Ara_PCL
    {
        void AramaYap(string TelefonNo);
    }
  
    public interface DS_OrientationYap
    {
        void Sensor();
        void Landscape();
        void Portrait();
    }

    public interface DS_ResimResize
    {
        byte[] ResizeImage(byte[] ImageData, float EnYuksek);
    }
}
