/*
 * Builds a support-request page with two parts: an editor that keeps at most 200 characters, and a
 * toolbar "Gönder" item whose command sends the text through WS.Insert_DestekTalebi. The send path
 * refuses empty text with an alert. It treats only the exact return string "Başarılı" as success
 * and shows an error alert for any other result.
 */
using System;
using System.Collections.Generic;
using Microsoft.Maui.Controls;
using Microsoft.Maui;
using Microsoft.Maui.Graphics;
using System.Resources;

namespace PelvaVik
{
    public class DestekTalebi : ContentPage
    {
        /// <summary>
        /// Held as a field because both the constructor's length handler and Komut_Kaydet read its
        /// Text.
        /// </summary>
        Editor Editor_Aciklama;
        public DestekTalebi ()
        {
            var Toolitem_Kaydet = new ToolbarItem();
            Toolitem_Kaydet.Text = "Gönder";
            Toolitem_Kaydet.Command = new Command(Komut_Kaydet);
            ToolbarItems.Add(Toolitem_Kaydet);
            Editor_Aciklama = new Editor
            {
                HeightRequest = 150
            };
            // Text over 200 characters is cut back to 200 at once, with one toast. Setting Text here
            // raises TextChanged again, which then finds nothing to cut.
            Editor_Aciklama.TextChanged += (s, e) =>
            {
                string val = ((Editor)s).Text;
                if (val.Length > 200)
                {
                    val = val.Remove(200);
                    ((Editor)s).Text = val;
                    DependencyService.Get<DS_ToastYap>().ToastYap("Bu alana maksimum 200 karakter yazılabilir");
                }
            };
            // Row 0 is star-sized and row 1 sizes to its content. Add takes the column and then
            // the row, so the label sits in row 0 and the editor, 150 high, sits in row 1.
            Grid grid = new Grid
            {
                RowSpacing = 10,ColumnSpacing=10,
                Padding = new Thickness(25, 10,25, 10),
                RowDefinitions =
                {
                    new RowDefinition{Height=new GridLength(1,GridUnitType.Star)},
                    new RowDefinition {Height=new GridLength(1,GridUnitType.Auto)},

                },
                ColumnDefinitions =
                {
                   new ColumnDefinition{Width=new GridLength(1,GridUnitType.Auto)}
                }
            };
            grid.Add(new Label { Text = "Destek Talebiniz;", FontAttributes = FontAttributes.Bold }, 0, 0);
            grid.Add(Editor_Aciklama, 0, 1);
            this.Content = grid;
            Title = "Yeni Destek Talebi";
        }
        /// <summary>
        /// Runs from the toolbar "Gönder" item. Only a successful save leaves the page, by
        /// replacing the whole main page with AracSorgu in a new NavigationPage.
        /// </summary>
        async void Komut_Kaydet()
        {
            // Only null or empty text is refused, so text made only of spaces still goes on to the
            // save call.
            if (string.IsNullOrEmpty(Editor_Aciklama.Text))
            {
                await DisplayAlert("", "Lütfen destek talebinizi yazınız!", "Tamam");
                return;
            }

            string KullaniciKodu = "";

            // Apostrophes are removed from the text before it is sent, so the saved request can
            // differ from what was typed.
            if (WS.Insert_DestekTalebi(Editor_Aciklama.Text.Replace("'",""), KullaniciKodu) == "Başarılı")
            {
                await DisplayAlert("", "Talebiniz Kaydedildi", "Tamam");
                Editor_Aciklama.Text = "";
                Application.Current.MainPage = new NavigationPage(new AracSorgu());

            }
            else
            {
                await DisplayAlert("", "Hata Oluştu", "Tamam");
            }
        }

    }
}
