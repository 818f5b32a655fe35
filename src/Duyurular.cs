/*
 * Shows a list of announcements fetched from WS.Get_Duyurular. The constructor starts
 * DuyurulariDoldur without awaiting it. That method shows a loading view and awaits VerileriGetir,
 * which parses the service's flat string array into a fresh ObservableCollection. It then replaces
 * the page content with the list, an empty-state message or an error view. Each list row is a
 * ListViewCustomCell wrapping a DuyuruCard, which lays out a colored left stripe, the message, the
 * type and the formatted date and time of one DuyuruModelObject.
 */
using System;
using System.Collections.ObjectModel;
using System.Threading.Tasks;
using Microsoft.Maui.Controls;
using Microsoft.Maui;
using Microsoft.Maui.Graphics;


namespace PelvaVik
{
    public class Duyurular : ContentPage
    {
        ListView ListView_Duyurular;
        /// <summary>
        /// VerileriGetir replaces this with a new collection on every call, so a holder of the old
        /// instance sees no later loads. DuyurulariDoldur sets ItemsSource only after the load,
        /// which picks up the current instance.
        /// </summary>
        public ObservableCollection<DuyuruModelObject> _DuyurularList = new ObservableCollection<DuyuruModelObject>();
        public Duyurular()
        {
            BackgroundColor = App.SayfalarinGriRengi;
            Title = "Duyurular";

            ListView_Duyurular = new ListView
            {
                HasUnevenRows = true,
                ItemTemplate = new DataTemplate(typeof(ListViewCustomCell)),
                SeparatorVisibility = SeparatorVisibility.None,
            };
            ListView_Duyurular.ItemTapped += ListView_Duyurular_ItemTapped;
            // Runs as async void, so the constructor returns while loading goes on and the loading
            // view stays until the await completes.
            DuyurulariDoldur();
            BindingContext = this;
        }
        void ListView_Duyurular_ItemTapped(object sender, ItemTappedEventArgs e)
        {
            // Clearing the selection after each tap keeps a row from staying highlighted; a tap
            // does nothing else.
            ListView_Duyurular.SelectedItem = null;
        }

        public async void DuyurulariDoldur()
        {
            Content = App.PageYukleniyor("Duyurular Yükleniyor...");
            string sonuc = await VerileriGetir();
            if (sonuc.Equals("Başarılı"))
            {
                // A successful load with zero items shows a message instead of an empty list.
                if (_DuyurularList.Count > 0)
                {
                    StackLayout stack = new StackLayout { Spacing = 5 };
                    stack.Children.Add(ListView_Duyurular);
                    Content = stack;
                    ListView_Duyurular.ItemsSource = _DuyurularList;
                }
                else
                {
                    Content = App.PageIkonveMesajli("Duyuru Bulunmamaktadır");
                }
            }
            else
            {
                Content = App.PageHata("Duyurular yüklenirken hata oluştu!");
            }
        }

        public async Task<string> VerileriGetir()
        {
            // The half-second delay comes before any data is fetched, so every load takes at least
            // that long.
            await Task.Delay(500);
            _DuyurularList = new ObservableCollection<DuyuruModelObject>();

            try
            {
                // The loop expects element 0 to hold the count, followed by three elements per
                // announcement in the order date, type, message. For ["2", d1, t1, m1, d2, t2, m2]
                // the loop runs twice and index moves from 1 to 4 to 7.
                string[] sonuc = WS.Get_Duyurular();
                int index = 1;


                // A count larger than the triples present throws IndexOutOfRangeException. A
                // non-numeric count also throws. All of these are caught below, and a partly
                // filled list is never shown because the result becomes "Hata".
                for (int i = 0; i < Convert.ToInt32(sonuc[0]); i++)
                {
                    DateTime Tarih = YF.ConvertStringToDateTime(sonuc[index]);
                    index++;
                    string str_Turu = sonuc[index];
                    index++;
                    string str_Mesaj = sonuc[index];
                    index++;

                    _DuyurularList.Add(new DuyuruModelObject
                    {
                        TarihSaat = Tarih,
                        Turu = str_Turu,
                        Mesaj=str_Mesaj
                    });

                }
                return "Başarılı";
            }
            catch (Exception ex)
            {
                // Any failure, including a null array from the service, is written through
                // App.HatayiSQLeYaz. It is reported to DuyurulariDoldur as "Hata", which then
                // shows the error view.
                App.HatayiSQLeYaz(ex.ToString());
                return "Hata";
            }
        }


        public class DuyuruModelObject : ModelObject
        {
            public DateTime TarihSaat { get; set; }
            public string Turu { get; set; }
            public string Mesaj { get; set; }
        }
        class ListViewCustomCell : ViewCell
        {
            protected override void OnBindingContextChanged()
            {
                base.OnBindingContextChanged();

                // The cast throws if the context is some other type, and a null context leaves the
                // cell's current View unchanged.
                DuyuruModelObject Veriler = (DuyuruModelObject)this.BindingContext;
                if (Veriler != null)
                {
                    // A whole new view tree is built each time the binding context changes, rather
                    // than updating existing labels.
                    var stcklayout = new StackLayout
                    {
                        Padding = new Thickness(5,5,5,5),
                        Children = {
                            new DuyuruCard(Veriler)
                        }
                    };
                    View = stcklayout;
                }
            }
        }

        public class SolKenar : ContentView
        {
            public SolKenar(DuyuruModelObject Veriler)
            {
                // Fills its cell with App.Renk_Yesil. Placed in the card's 5-unit first column
                // across both rows, it forms a colored left edge.
                Content = new BoxView { VerticalOptions = LayoutOptions.Fill, HorizontalOptions = LayoutOptions.Fill, BackgroundColor = App.Renk_Yesil };
            }
        }
        public class DuyuruCard : ContentView
        {
            Grid grid;

            public DuyuruCard(DuyuruModelObject Veriler)
            {
                // The grid's background shows through the 1-unit spacing and the padding on the
                // top, right and bottom as thin borders around each child. Zero left padding keeps
                // the stripe flush with the edge.
                grid = new Grid
                {
                    Padding = new Thickness(0, 1, 1, 1),
                    RowSpacing = 1,
                    ColumnSpacing = 1,
                    BackgroundColor = App.Kenarlik_OrtaGri_Renk,
                    VerticalOptions = LayoutOptions.FillAndExpand,
                    ColumnDefinitions =
                     {
                    new ColumnDefinition{Width=new GridLength(5,GridUnitType.Absolute) },
                    new ColumnDefinition{Width=new GridLength(1,GridUnitType.Auto) },
                    new ColumnDefinition{Width=new GridLength(1,GridUnitType.Auto) }
                     },
                    RowDefinitions =
                     {
                    new RowDefinition{Height=new GridLength(60,GridUnitType.Star) },
                    new RowDefinition{Height=new GridLength(30,GridUnitType.Star) }
                     }
                };
                SolKenar View_SolKenar = new SolKenar(Veriler);
                grid.Add(View_SolKenar, 0, 0);
                Grid.SetRowSpan(View_SolKenar, 2);
                // The message spans columns 1 and 2, over both footer cells. Rows share star space
                // 60 to 30, so the message row gets twice the footer's share.
                IcerikView View_IcerikView = new IcerikView(Veriler);
                grid.Add(View_IcerikView, 1, 0);
                Grid.SetColumnSpan(View_IcerikView, 2);
                TuruView View_TuruView = new TuruView(Veriler);
                // Footer: the type goes in column 1 and the date in column 2. Both columns are
                // Auto width, so each is only as wide as its content.
                grid.Add(View_TuruView, 1, 1);
                TarihSaatView View_TarihSaatView = new TarihSaatView(Veriler);
                grid.Add(View_TarihSaatView, 2, 1);
                Content = grid;
                BindingContext = Veriler;
            }
        }

        public class IcerikView : ContentView
        {
            public IcerikView(DuyuruModelObject Veriler)
            {
                BackgroundColor = Colors.White;
                Label Label_Mesaj = new Label
                {
                    Text = Veriler.Mesaj,
                    FontAttributes = FontAttributes.Bold,
                    FontSize=15,
                    VerticalOptions = LayoutOptions.Center,
                    TextColor=App.Renk_KoyuGriYazi
                };
                StackLayout stackl = new StackLayout
                {
                    Spacing=3,
                    Padding = 10,
                    VerticalOptions = LayoutOptions.CenterAndExpand,
                    Children = { Label_Mesaj }
                };
                Content = stackl;
            }
        }
        public class TuruView : ContentView
        {
            public TuruView(DuyuruModelObject Veriler)
            {
                BackgroundColor = App.AltBolum_AcikGri_Renk;
                Label LblTuru = new Label
                {
                    Text = Veriler.Turu,
                    FontSize = 9,
                    FontAttributes = FontAttributes.Bold,
                    HorizontalOptions = LayoutOptions.Center,
                    VerticalOptions = LayoutOptions.Center,
                    TextColor = App.Renk_KoyuGriYazi
                };
                StackLayout stackl = new StackLayout
                {
                    Padding = new Thickness(5, 5, 5, 5),
                    Orientation = StackOrientation.Horizontal,
                    HorizontalOptions = LayoutOptions.Start,
                    VerticalOptions = LayoutOptions.Center,
                    Spacing=6,
                    Children =
                    {
                        new Label{Text="\uf05a", FontFamily=Fontlar.Fa_Solid, FontSize=20},
                        LblTuru
                    }
                };
                Content = stackl;
            }
        }

        public class TarihSaatView : ContentView
        {
            public TarihSaatView(DuyuruModelObject Veriler)
            {
                BackgroundColor = App.AltBolum_AcikGri_Renk;
                Label LblTarihSaat = new Label
                {
                    Text = Veriler.TarihSaat.ToString("dd.MM.yyyy HH:mm"),
                    FontSize = 9,
                    FontAttributes = FontAttributes.Bold,
                    HorizontalOptions = LayoutOptions.Center,
                    VerticalOptions = LayoutOptions.Center,
                    TextColor = App.Renk_KoyuGriYazi
                };
                StackLayout stackl = new StackLayout
                {
                    Padding = new Thickness(5, 5, 5, 5),
                    Orientation = StackOrientation.Horizontal,
                    HorizontalOptions = LayoutOptions.Start,
                    VerticalOptions = LayoutOptions.Center,
                    Spacing=6,
                    Children =
                    {
                        new Label{Text="\uf783", FontFamily=Fontlar.Fa_Solid, FontSize=20},
                        LblTarihSaat
                    }
                };
                Content = stackl;
            }
        }
    }
}
