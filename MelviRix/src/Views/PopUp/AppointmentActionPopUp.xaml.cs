/*
 * Tracks a 250-character comment budget: the constructor shows the full count with a grey submit
 * label, and each edit of editorComment recomputes the remaining count, turning it red at zero.
 */
using System;
using MelviRix.CustomControls.PopUp;
using MelviRix.Helpers;
using Rg.Plugins.Popup.Pages;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace MelviRix.Views.PopUp
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class AppointmentActionPopUp : TempPopUp
    {
        public AppointmentActionPopUp()
        {
            InitializeComponent();
            txtCounter.Text = string.Format("{0}", 250);
            lblBtnSubmit.TextColor = Color.FromHex("#B7B7B7");
        }

        private void TapGestureRecognizer_Tapped(object sender, EventArgs e)
        {
        }

        private void CustomEditor_TextChanged(object sender, TextChangedEventArgs e)
        {
            var newWords = 250 - editorComment.Text.Length;
            txtCounter.Text = string.Format("{0}", newWords);
            txtCounter.TextColor = newWords.Equals(0) ? Color.Red : Color.FromHex("#B7B7B7");
            // The submit label stays grey only while the editor is empty; for example, 10
            // characters leave 240 and the label turns blue.
            lblBtnSubmit.TextColor = newWords.Equals(250) ? Color.FromHex("#B7B7B7") : Color.FromHex("#0076FF");
        }
    }
}
