/*
 * Code-behind for the provident fund page. Besides the iOS safe area and back handling, it
 * switches between the summary and statement tabs by toggling visibility here, not in the view
 * model.
 */
using System;
using MelviRix.ViewModels;
using Xamarin.Forms;
using Xamarin.Forms.PlatformConfiguration.iOSSpecific;
using Xamarin.Forms.Xaml;

namespace MelviRix.Views.Payroll.ProvidentFund
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class ProvidentFund : ContentPage
    {
        public ProvidentFund()
        {
            InitializeComponent();
            this.On<Xamarin.Forms.PlatformConfiguration.iOS>().SetUseSafeArea(true);
        }

        protected override bool OnBackButtonPressed()
        {
            (this.BindingContext as ProvidentFundViewModel)?.BackCommand.Execute();
            // The press is consumed even if no view model is bound.
            return true;
        }

        private void SummaryTab_Tapped(object sender, EventArgs e)
        {
            ShowTab(true);
        }

        private void StatementTab_Tapped(object sender, EventArgs e)
        {
            ShowTab(false);
        }

        /// <summary>
        /// Shows one tab and its underline and hides the other pair, so exactly one view and one
        /// line are visible; true picks the summary.
        /// </summary>
        private void ShowTab(bool summary)
        {
            summaryView.IsVisible = summary;
            summaryTabLine.IsVisible = summary;
            statementView.IsVisible = !summary;
            statementTabLine.IsVisible = !summary;
        }
    }
}
