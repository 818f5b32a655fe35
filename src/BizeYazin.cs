/*
 * Support request form: it collects a name and a message, validates them, and sends them to
 * WS.Insert_BizeYazin together with the cekim id, phone number and e-mail given to the
 * constructor. The send handler first disables its button and shows the activity indicator. Each
 * failure path calls ButonlariAc to undo that, while success closes the page instead.
 */
using System;
using System.Threading.Tasks;

using Microsoft.Maui.Controls;
using Microsoft.Maui.Graphics;
using Syncfusion.Maui.Core;

namespace PelvaVik
{
    public class BizeYazin : ContentPage
    {
        EntryCizgisiz entry_AdSoyad;
        Editor editor_Mesaj;

        SfTextInputLayout sf_AdSoyad, sf_Mesaj;

        Button btn_Gonder;
        readonly ActivityIndicator ai;

        /// <summary>
        /// These are set once from the constructor and passed unchanged to WS.Insert_BizeYazin; the
        /// page never shows or edits them.
        /// </summary>
        string G_CekimId, G_TelefonNo, G_EPosta;
        public BizeYazin(string GelenCekimId, string GelenTelefonNo, string GelenEPosta)
        {
            G_CekimId = GelenCekimId;
            G_TelefonNo = GelenTelefonNo;
            G_EPosta = GelenEPosta;

            BackgroundColor = App.SayfalarinGriRengi;
            Title = "Destek Talebi";

            Label lbl_AdSoyad = new Label { Text = "AD SOYAD", FontSize = 11 };
            Label lbl_Mesaj = new Label { Text = "MESAJINIZ", FontSize = 11 };

            entry_AdSoyad = new EntryCizgisiz() { FontSize = 15, VerticalOptions = LayoutOptions.Center };
            entry_AdSoyad.TextChanged += (s, e) => { };

            // The editor and its input layout both cap the message at 200 characters, so the two
            // limits must be changed together.
            editor_Mesaj = new Editor() { FontSize = 15, HeightRequest = 450, MaxLength = 200 };
            editor_Mesaj.TextChanged += (s, e) => { };

            sf_AdSoyad = new SfTextInputLayout
            {
                ContainerType = ContainerType.Filled,
                ReserveSpaceForAssistiveLabels = false,
                Hint = "Adınız Soyadınız",
                Content = entry_AdSoyad,
                HeightRequest = 60,
            };

            sf_Mesaj = new SfTextInputLayout
            {
                ContainerType = ContainerType.Filled,
                ReserveSpaceForAssistiveLabels = false,
                Hint = "Mesajınız",
                Content = editor_Mesaj,
                CharMaxLength = 200,
            };

            btn_Gonder = new Button() { FontFamily = Fontlar.Fa_Solid, FontSize = 15, Text = "✓ GÖNDER", TextColor = Colors.White, BackgroundColor = Color.FromArgb("#4285f4"), CornerRadius = 15, HeightRequest = 40 };
            btn_Gonder.Clicked += Btn_Gonder_Clicked;

            // On iOS both inputs get a height of 35, which replaces the editor's 450 set above.
            if (DeviceInfo.Platform == DevicePlatform.iOS)
            {
                entry_AdSoyad.HeightRequest = 35;
                editor_Mesaj.HeightRequest = 35;
            }

            ai = new ActivityIndicator { IsVisible = false, Color = App.Renk_Mavi };

            Content = new ScrollView
            {
                Content = new StackLayout
                {
                    Padding = new Thickness(35, 20),
                    Spacing = 6,
                    Children =
                    {
                            sf_AdSoyad,
                            sf_Mesaj,
                            btn_Gonder,
                            ai,
                    }
                }
            };
        }
        /// <summary>
        /// Restores the idle state that Btn_Gonder_Clicked leaves behind: button enabled, indicator
        /// hidden and stopped. It is called before each alert on a failure path so the user can
        /// correct the input and press again.
        /// </summary>
        public void ButonlariAc()
        {
            btn_Gonder.IsEnabled = true;
            ai.IsVisible = false;
            ai.IsRunning = false;
        }
        private async void Btn_Gonder_Clicked(object sender, EventArgs e)
        {
            btn_Gonder.IsEnabled = false;
            ai.IsVisible = true;
            ai.IsRunning = true;

            // The awaited pause lets the disabled button and running indicator be drawn before the
            // rest of the handler runs on this thread, including the WS call, which is not
            // awaited.
            await Task.Delay(100);

            // Null, empty and whitespace-only names such as three spaces are all rejected here;
            // the message gets the same check below.
            if (string.IsNullOrEmpty(entry_AdSoyad.Text) || string.IsNullOrWhiteSpace(entry_AdSoyad.Text))
            {
                ButonlariAc();
                await DisplayAlert("", "Adınızı soyadınızı yazınız", "Tamam");
                return;
            }
            if (string.IsNullOrEmpty(editor_Mesaj.Text) || string.IsNullOrWhiteSpace(editor_Mesaj.Text))
            {
                ButonlariAc();
                await DisplayAlert("", "Mesaj yazınız", "Tamam");
                return;
            }

            string GirilenAdSoyad = entry_AdSoyad.Text;
            string GirilenMesaj = editor_Mesaj.Text;

            // Single quotes are removed from both inputs before sending, so a name typed as O'Neil
            // is sent as ONeil.
            GirilenAdSoyad = GirilenAdSoyad.Replace("'", "");
            GirilenMesaj = GirilenMesaj.Replace("'", "");

            // Only the exact reply Başarılı counts as success. Success pops the page without
            // calling ButonlariAc; any other reply re-enables the form and shows an error.
            if (WS.Insert_BizeYazin(G_CekimId, GirilenAdSoyad, G_TelefonNo, G_EPosta, GirilenMesaj) == "Başarılı")
            {
                await DisplayAlert("", "Mesajınız gönderildi", "Tamam");
                await Navigation.PopAsync();
            }
            else
            {
                ButonlariAc();
                await DisplayAlert("", "Hata oluştu!", "Tamam");
            }
        }
    }
}
