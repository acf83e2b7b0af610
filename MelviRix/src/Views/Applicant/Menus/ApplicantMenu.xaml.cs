/*
 * Builds a page whose constructor loads its compiled XAML layout and catches any exception thrown
 * while loading, so construction still completes.
 */
using System;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace MelviRix.Views.Applicant.Menus
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class ApplicantMenu : ContentPage
    {
        public ApplicantMenu()
		{
            try
            {
                InitializeComponent();
            }catch(Exception ex)
            {
                ex.ToString();
            }            
		}		
    }   
}
