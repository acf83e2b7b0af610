/*
 * ContentView that shows a list of CountryEntity items inside a wrapper element and exposes cancel
 * and tap actions as bindable commands. Setting ItemSource hands the sequence to the listCountries
 * list, and setting IsVisibleItem shows or hides Wrapper, both through property-changed callbacks.
 * The two private handlers each run their command with its own bound parameter object, never with
 * event data. Both callbacks rely on the XAML-created elements, which exist only after
 * InitializeComponent has run.
 */
using MelviRix.Entities.SeafarerProfile;
using System;
using System.Collections.Generic;
using System.Windows.Input;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace MelviRix.CustomControls.PopUp
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class ListViewPopUp : ContentView
    {

        public ListViewPopUp()
        {
            // Builds the XAML tree and assigns listCountries and Wrapper, which the
            // property-changed callbacks below dereference.
            InitializeComponent();
        }

        public static readonly BindableProperty CancelCommandProperty =
            BindableProperty.Create(
            propertyName: "CancelCommand",
            returnType: typeof(ICommand),
            declaringType: typeof(ListViewPopUp),
            defaultValue: default(ICommand));

        /// <summary>
        /// Although typed object, the default default(ICommand) is simply null, and that is what
        /// CancelCommand.Execute receives until a parameter is bound.
        /// </summary>
        public static readonly BindableProperty CancelCommandParameterProperty =
            BindableProperty.Create(
            propertyName: "CancelCommandParameter",
            returnType: typeof(object),
            declaringType: typeof(ListViewPopUp),
            defaultValue: default(ICommand));


        public static readonly BindableProperty ItemTappedCommandProperty =
            BindableProperty.Create(
            propertyName: "ItemTappedCommand",
            returnType: typeof(ICommand),
            declaringType: typeof(ListViewPopUp),
            defaultValue: default(ICommand));

        /// <summary>
        /// Defaults to null, and it is passed unchanged to ItemTappedCommand.Execute; the tapped
        /// row itself is never added.
        /// </summary>
        public static readonly BindableProperty ItemTappedCommandParameterProperty =
            BindableProperty.Create(
            propertyName: "ItemTappedCommandParameter",
            returnType: typeof(object),
            declaringType: typeof(ListViewPopUp),
            defaultValue: default(ICommand));

        public ICommand CancelCommand
        {
            get { return (ICommand)GetValue(CancelCommandProperty); }
            set { SetValue(CancelCommandProperty, value); }
        }

        public object CancelCommandParameter
        {
            get { return GetValue(CancelCommandParameterProperty); }
            set { SetValue(CancelCommandParameterProperty, value); }
        }

        public ICommand ItemTappedCommand
        {
            get { return (ICommand)GetValue(ItemTappedCommandProperty); }
            set { SetValue(ItemTappedCommandProperty, value); }
        }

        public object ItemTappedCommandParameter
        {
            get { return GetValue(ItemTappedCommandParameterProperty); }
            set { SetValue(ItemTappedCommandParameterProperty, value); }
        }

        /// <summary>
        /// Declared as IEnumerable&lt;CountryEntity&gt; but cast to IEnumerable&lt;object&gt; in
        /// the callback; a null value casts to null, so clearing ItemSource clears the list's
        /// ItemsSource too.
        /// </summary>
        public static BindableProperty ItemSourceProperty = BindableProperty.Create(
                propertyName: "ItemSource",
                returnType: typeof(IEnumerable<CountryEntity>),
                declaringType: typeof(ListViewPopUp),
                defaultValue: default(IEnumerable<object>),
                propertyChanged: (bindable, oldValue, newValue) =>
                {
                    var popup = (ListViewPopUp)bindable;
                    var source = (IEnumerable<object>)newValue;
                    popup.listCountries.ItemsSource = source;
                }
            );

        public IEnumerable<CountryEntity> ItemSource
        {
            get { return (IEnumerable<CountryEntity>)GetValue(ItemSourceProperty); }
            set { SetValue(ItemSourceProperty, value); }
        }

        /// <summary>
        /// Defaults to false, and the callback fires only when the value changes, so Wrapper keeps
        /// the visibility declared in XAML until IsVisibleItem is first set to true.
        /// </summary>
        public static BindableProperty IsVisibleItemProperty = BindableProperty.Create(
                propertyName: "IsVisibleItem",
                returnType: typeof(bool),
                declaringType: typeof(ListViewPopUp),
                defaultValue: default(bool),
                propertyChanged: (bindable, oldValue, newValue) =>
                {
                    var popup = (ListViewPopUp)bindable;
                    var source = (bool)newValue;
                    // Only Wrapper is toggled; the ContentView's own IsVisible is left as it is.
                    popup.Wrapper.IsVisible = source;
                }
            );

        public bool IsVisibleItem
        {
            get { return (bool)GetValue(IsVisibleItemProperty); }
            set { SetValue(IsVisibleItemProperty, value); }
        }

        private void CancelButton_Clicked(object sender, EventArgs e)
        {
            // CanExecute is asked with null while Execute gets CancelCommandParameter, so a
            // command whose CanExecute looks at its parameter sees null here.
            if (CancelCommand != null && CancelCommand.CanExecute(null))
            {
                CancelCommand.Execute(CancelCommandParameter);
            }
        }

        private void listCountries_ItemTapped(object sender, ItemTappedEventArgs e)
        {
            // e.Item is not forwarded; the command gets ItemTappedCommandParameter, whatever it is
            // bound to, and CanExecute is again asked with null.
            if (ItemTappedCommand != null && ItemTappedCommand.CanExecute(null))
            {
                ItemTappedCommand.Execute(ItemTappedCommandParameter);
            }
        }
    }
}
