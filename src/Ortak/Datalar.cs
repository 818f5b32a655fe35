/*
 * Fetches the payment error-code table from the web service and keeps it in a static observable
 * list for the UI to bind to. HataKodlariTask fetches only when the device reports internet
 * access; otherwise the earlier list stays as it was. Any exception is logged through
 * App.HatayiSQLeYaz instead of being thrown.
 */
using PelvaVik.Ortak;
using System;
using System.Collections.ObjectModel;
using Android.OS;
using System.Net;
using System.Security.Cryptography;

namespace PelvaVik.Ortak
{
    public class Datalar
    {
        public class HataKodlariModelObjecti : ModelObject
        {
            public string HataKodu { get; set; }
            public string Hata { get; set; }
        }

        public static ObservableCollection<HataKodlariModelObjecti> HataKodlariListemiz = new ObservableCollection<HataKodlariModelObjecti>();

        public static void HataKodlariTask()
        {
            try
            {
                var access = Microsoft.Maui.Networking.Connectivity.NetworkAccess;

                if (access == Microsoft.Maui.Networking.NetworkAccess.Internet)
                {
                    // A new collection replaces the old one before the fetch. Anything still bound
                    // to the previous instance sees no updates, and a failed fetch leaves the list
                    // empty.
                    HataKodlariListemiz = new ObservableCollection<HataKodlariModelObjecti>();
                    try
                    {
                        string[] sonuc = WS.Get_OdemeHataKodlari();
                        int i = 1;
                        // The reply is flat: element 0 holds the count, then codes and messages
                        // alternate. For example, ["2","A","x","B","y"] gives (A,x) and (B,y).
                        // Rows added before a too-short array throws are kept.
                        for (int x = 0; x < Convert.ToInt32(sonuc[0]); x++)
                        {
                            string HataKodu = sonuc[i];
                            i = i + 1;
                            string Hata = sonuc[i];
                            i = i + 1;

                                    
                            HataKodlariListemiz.Add(new HataKodlariModelObjecti() { HataKodu = HataKodu , Hata = Hata});
                        }
                    }
                    catch (Exception ex)
                    {
                        App.HatayiSQLeYaz(ex.ToString());
                    }

                }
            }
            catch (Exception ex)
            {
                App.HatayiSQLeYaz(ex.ToString());
            }
        }

    }
}
