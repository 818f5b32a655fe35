// Data of the stand-in of the app's SOAP web service (the real service cannot be had here), read from veri.json.
namespace PelvaVik.WebService;

public class Veri
{
    public Surum Android { get; set; }
    public Surum IOS { get; set; }
    public Ayarlar Ayarlar { get; set; }
    public List<string> YasakliIpler { get; set; } = new();
    public Dictionary<string, string> TurYuzdeleri { get; set; } = new();   // tow type -> percentage, e.g. "Yasak Park": "100"
    public Dictionary<string, Fiyat> Fiyatlar { get; set; } = new();       // vehicle kind -> daily car park prices
    public List<Duyuru> Duyurular { get; set; } = new();
    public List<HataKodu> OdemeHataKodlari { get; set; } = new();
    public List<Kayit> Kayitlar { get; set; } = new();
}

public class Surum
{
    public string SonVersiyon { get; set; }
    public string Zorunlu { get; set; }                                   // "Evet" / "Hayır"
}

public class Ayarlar
{
    public string FotoArsivAdresi { get; set; }
    public string FotografAcik { get; set; }
    public string HaritaAcik { get; set; }
    public string OdemeAcik { get; set; }
    public string GunlukIpSorguLimiti { get; set; }
    public string SorguAcik { get; set; }
    public string MenFormAcik { get; set; }
    public string CekiciUcreti { get; set; }
    public string TrafikSigortaAcik { get; set; }
    public string TrafikSigortaUrl { get; set; }
    public string KaskoAcik { get; set; }
    public string KaskoUrl { get; set; }
}

public class Fiyat
{
    public string Normal { get; set; }                                    // Turkish style, e.g. "150,50"
    public string Hacizli { get; set; }
}

public class Duyuru
{
    public DateTime Tarih { get; set; }
    public string Tur { get; set; }
    public string Mesaj { get; set; }
}

public class HataKodu
{
    public string Kod { get; set; }
    public string Aciklama { get; set; }
}

// One tow record ("Yasak Park", "Genel Güvenlik") or men record ("Diğer Men", "Yakalamalı").
public class Kayit
{
    public int CekimId { get; set; }
    public string Plaka { get; set; }
    public string SasiNo { get; set; }
    public string BirimAdi { get; set; }
    public string CekiciOdemeAcikMi { get; set; }                          // "Evet" / "Hayır"
    public DateTime CekimTarihSaat { get; set; }
    public DateTime? OtoparkGirisTarihSaat { get; set; }                  // null: towed, not yet in the car park
    public string CekimSebebi { get; set; }
    public string CekimCinsi { get; set; }                                // vehicle kind, e.g. "Otomobil"
    public string CekimTuru { get; set; }                                 // tow type
    public string OtoparkAdi { get; set; }
    public int OtoparkId { get; set; }
    public string OtoparkAdresi { get; set; }
    public string OtoparkTelefon { get; set; }
    public string OtoparkEnlem { get; set; }
    public string OtoparkBoylam { get; set; }
    public string OdemeReferansNo { get; set; } = "";                     // empty: unpaid
    public string OdemeTelefonNo { get; set; } = "";
    public string OdemeEPosta { get; set; } = "";
    public string MenBirimAdres { get; set; }
    public string MenBirimTelefonNo { get; set; }
    public string BirimEnlem { get; set; }
    public string BirimBoylam { get; set; }
}
