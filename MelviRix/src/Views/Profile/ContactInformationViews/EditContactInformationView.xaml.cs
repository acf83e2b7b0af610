/*
 * Builds a contact-editing page entirely in code, with two email fields, four phone rows and a
 * Skype field, plus close and save floating buttons. Each phone row is split into a tappable
 * dial-code area and a numeric entry. Every control binds by path to the page's binding context.
 * The constructor builds the tree and then, on Android, queues a main-thread pass that sets each
 * entry's InputTransparent to false. Email text changes and focus loss are forwarded to a
 * ContactInformationEditViewModel only when that is the binding context. Exceptions in the
 * constructor and handlers are written to a log file rather than propagated.
 */
using System;
using MelviRix.Behaviours;
using MelviRix.CustomControls.ButtonControl;
using MelviRix.CustomControls.EntryControl;
using MelviRix.Helpers;
using Prism.Events;
using Prism.Navigation;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;
using MelviRix.ViewModels.ProfileViewModels.ContactInformationViewModels;
using Xamarin.Forms.PlatformConfiguration;
using Xamarin.Forms.PlatformConfiguration.AndroidSpecific;
using MelviRix.Services.DiagnosticsService;

namespace MelviRix.Views.Profile.ContactInformationViews
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class EditContactInformationView : ContentPage
    {
        #region Properties

        #endregion

        #region Controls

        /// <summary>
        /// Fixed underline color for the second email and the Skype field, whose lines are not
        /// bound to the view model.
        /// </summary>
        private static readonly Color LineColor = Color.FromHex("#8E8E8E");

        /// <summary>
        /// These fields are assigned in InitializeComponent, the phone-row ones through the out
        /// parameters of CreatePhoneGrid, so they are non-null only after it has run.
        /// </summary>
        private NoPaddingEmailEntry entryEmail1;
        private BoxView lineEmail1;
        private Label lblEmail1Error;
        private NoPaddingEmailEntry entryEmail2;
        private BoxView lineEmail2;
        private Label lblEmail2Error;
        private Label lblPhone1CountryOptions;
        private Label lblPhone1CountryOptionsIcon;
        private BoxView linePickerPhone1;
        private NumericEntry entryPhone1;
        private BoxView lineLabelPhone1;
        private Label lblPhone1Error;
        private Label lblPhone2CountryOptions;
        private Label lblPhone2CountryOptionsIcon;
        private BoxView linePickerPhone2;
        private NumericEntry entryPhone2;
        private BoxView lineLabelPhone2;
        private Label lblPhone2Error;
        private Label lblMobilePhone1CountryOptions;
        private Label lblMobilePhone1CountryOptionsIcon;
        private BoxView linePickerMobile1;
        private NumericEntry entryMobilePhone1;
        private BoxView lineLabelMobile1;
        private Label lblMobile1Error;
        private Label lblMobilePhone2CountryOptions;
        private Label lblMobilePhone2CountryOptionsIcon;
        private BoxView linePickerMobile2;
        private NumericEntry entryMobilePhone2;
        private BoxView lineLabelMobile2;
        private Label lblMobile2Error;
        private NoPaddingEntry entrySkypeId;

        #endregion

        #region Constructors

        public EditContactInformationView()
        {
            try
            {
                InitializeComponent();
                // The Android block is queued rather than run inline, so it executes after the
                // constructor returns; the entry fields are already set because
                // InitializeComponent ran first.
                Device.BeginInvokeOnMainThread(() =>
                {
                    if (Device.RuntimePlatform == Device.Android)
                    {

                        entryEmail1.InputTransparent = false;
                        entryEmail2.InputTransparent = false;
                        entryPhone1.InputTransparent = false;
                        entryPhone2.InputTransparent = false;
                        entryMobilePhone1.InputTransparent = false;
                        entryMobilePhone2.InputTransparent = false;
                        entrySkypeId.InputTransparent = false;

                    }


                });
            }
            catch (Exception e)
            {
                // Only the message and stack trace are kept; if building the tree fails partway,
                // the page keeps whatever content was assigned so far.
                LogManagerHelper.CreateLogFile(e.Message + ",   " + e.StackTrace);
            }

        }



        #endregion

        #region Layout

        /// <summary>
        /// Sections are stacked in this order: email 1, email 2, phone 1, phone 2, mobile 1, mobile
        /// 2, Skype. The three second-number sections show only while IsNotApplicant is true, and
        /// the whole form shows only while NoRecordIsVisible is true. The scroll view and the
        /// button row share the root grid's single cell, so the buttons overlay the content at the
        /// bottom right. The 80-unit bottom margin on the content leaves room to scroll the last
        /// field above them.
        /// </summary>
        private void InitializeComponent()
        {
            ControlTemplate = (ControlTemplate)Xamarin.Forms.Application.Current.Resources["NavigationBarNoBackTemplate"];

            var requiredMark = new Label { Text = "*", FontSize = 14, Margin = new Thickness(0) };
            var email1Title = new Label { FontSize = 14, Margin = new Thickness(5, 0, 0, 0) };
            email1Title.SetBinding(Label.TextProperty, "lblEmail1Title");
            var email1TitleLayout = new StackLayout { Orientation = StackOrientation.Horizontal, Spacing = 0 };
            email1TitleLayout.Children.Add(requiredMark);
            email1TitleLayout.Children.Add(email1Title);

            entryEmail1 = new NoPaddingEmailEntry { FontSize = 18, FontAttributes = FontAttributes.Bold };
            entryEmail1.SetBinding(Xamarin.Forms.Entry.TextProperty, "ContactInfo.Email1");
            entryEmail1.TextChanged += entryEmail1_TextChanged;
            entryEmail1.Unfocused += entryEmail1_Unfocused;
            entryEmail1.Behaviors.Add(CreateMaxLengthBehaviour());

            lineEmail1 = CreateLine();
            lineEmail1.HorizontalOptions = LayoutOptions.FillAndExpand;
            lineEmail1.SetBinding(BoxView.ColorProperty, new Binding("lineEmail1Color", BindingMode.TwoWay));

            lblEmail1Error = CreateErrorLabel();
            lblEmail1Error.SetBinding(Label.TextProperty, new Binding("lblEmail1Error", BindingMode.TwoWay));
            lblEmail1Error.SetBinding(IsVisibleProperty, new Binding("lblEmail1ErrorIsVisible", BindingMode.TwoWay));

            var email1Layout = new StackLayout { HorizontalOptions = LayoutOptions.FillAndExpand, Orientation = StackOrientation.Vertical };
            email1Layout.Children.Add(email1TitleLayout);
            email1Layout.Children.Add(entryEmail1);
            email1Layout.Children.Add(lineEmail1);
            email1Layout.Children.Add(lblEmail1Error);

            var email2Layout = CreateSectionLayout();
            email2Layout.SetBinding(IsVisibleProperty, "IsNotApplicant");
            var email2Title = CreateTitleLabel();
            email2Title.Text = Translate("CONTACT_INFORMATION_LABEL_002");
            email2Layout.Children.Add(email2Title);

            entryEmail2 = new NoPaddingEmailEntry { FontSize = 18, FontAttributes = FontAttributes.Bold };
            entryEmail2.SetBinding(Xamarin.Forms.Entry.TextProperty, "ContactInfo.Email2");
            entryEmail2.TextChanged += entryEmail2_TextChanged;
            entryEmail2.Unfocused += entryEmail2_Unfocused;
            entryEmail2.Behaviors.Add(CreateMaxLengthBehaviour());
            email2Layout.Children.Add(entryEmail2);

            lineEmail2 = CreateLine();
            lineEmail2.Color = LineColor;
            email2Layout.Children.Add(lineEmail2);

            lblEmail2Error = CreateErrorLabel();
            lblEmail2Error.Text = "";
            lblEmail2Error.IsVisible = false;
            email2Layout.Children.Add(lblEmail2Error);

            var phone1Layout = CreateSectionLayout();
            var phone1Title = CreateTitleLabel();
            phone1Title.SetBinding(Label.TextProperty, "lblPhone1Title");
            phone1Layout.Children.Add(phone1Title);
            phone1Layout.Children.Add(CreatePhoneGrid("Phone1", "Phone1DialCode", "PickerPhone1Color", "entryPhone1", "Phone1Color",
                out lblPhone1CountryOptions, out lblPhone1CountryOptionsIcon, out linePickerPhone1, out entryPhone1, out lineLabelPhone1));
            lblPhone1Error = CreateErrorLabel();
            lblPhone1Error.SetBinding(Label.TextProperty, "Phone1TextError");
            lblPhone1Error.SetBinding(IsVisibleProperty, "IsPhone1Error");
            phone1Layout.Children.Add(lblPhone1Error);

            var phone2Layout = CreateSectionLayout();
            phone2Layout.SetBinding(IsVisibleProperty, "IsNotApplicant");
            var phone2Title = CreateTitleLabel();
            phone2Title.Text = Translate("CONTACT_INFORMATION_LABEL_004");
            phone2Layout.Children.Add(phone2Title);
            phone2Layout.Children.Add(CreatePhoneGrid("Phone2", "Phone2DialCode", "PickerPhone2Color", "entryPhone2", "Phone2Color",
                out lblPhone2CountryOptions, out lblPhone2CountryOptionsIcon, out linePickerPhone2, out entryPhone2, out lineLabelPhone2));
            lblPhone2Error = CreateErrorLabel();
            lblPhone2Error.SetBinding(Label.TextProperty, "Phone2TextError");
            lblPhone2Error.SetBinding(IsVisibleProperty, "IsPhone2Error");
            phone2Layout.Children.Add(lblPhone2Error);

            var mobile1Layout = CreateSectionLayout();
            var mobile1Title = CreateTitleLabel();
            mobile1Title.SetBinding(Label.TextProperty, "lblMobilePhone1Title");
            mobile1Layout.Children.Add(mobile1Title);
            mobile1Layout.Children.Add(CreatePhoneGrid("MobilePhone1", "MobilePhone1DialCode", "PickerMobilePhone1Color", "entryMobilePhone1", "MobilePhone1Color",
                out lblMobilePhone1CountryOptions, out lblMobilePhone1CountryOptionsIcon, out linePickerMobile1, out entryMobilePhone1, out lineLabelMobile1));
            lblMobile1Error = CreateErrorLabel();
            lblMobile1Error.SetBinding(Label.TextProperty, "MobilePhone1TextError");
            lblMobile1Error.SetBinding(IsVisibleProperty, "IsMobilePhone1Error");
            mobile1Layout.Children.Add(lblMobile1Error);

            var mobile2Layout = CreateSectionLayout();
            mobile2Layout.SetBinding(IsVisibleProperty, "IsNotApplicant");
            var mobile2Title = CreateTitleLabel();
            mobile2Title.Text = Translate("CONTACT_INFORMATION_LABEL_006");
            mobile2Layout.Children.Add(mobile2Title);
            mobile2Layout.Children.Add(CreatePhoneGrid("MobilePhone2", "MobilePhone2DialCode", "PickerMobilePhone2Color", "entryMobilePhone2", "MobilePhone2Color",
                out lblMobilePhone2CountryOptions, out lblMobilePhone2CountryOptionsIcon, out linePickerMobile2, out entryMobilePhone2, out lineLabelMobile2));
            lblMobile2Error = CreateErrorLabel();
            lblMobile2Error.SetBinding(Label.TextProperty, "MobilePhone2TextError");
            lblMobile2Error.SetBinding(IsVisibleProperty, "IsMobilePhone2Error");
            mobile2Layout.Children.Add(lblMobile2Error);

            var skypeLayout = CreateSectionLayout();
            var skypeTitle = CreateTitleLabel();
            skypeTitle.Text = Translate("CONTACT_INFORMATION_LABEL_007");
            skypeLayout.Children.Add(skypeTitle);

            entrySkypeId = new NoPaddingEntry { FontSize = 18, FontAttributes = FontAttributes.Bold };
            entrySkypeId.SetBinding(Xamarin.Forms.Entry.TextProperty, "ContactInfo.SkypeId");
            entrySkypeId.Behaviors.Add(CreateMaxLengthBehaviour());
            skypeLayout.Children.Add(entrySkypeId);

            var skypeLine = CreateLine();
            skypeLine.Color = LineColor;
            skypeLayout.Children.Add(skypeLine);

            var contentLayout = new StackLayout
            {
                Margin = new Thickness(15, 15, 15, 80),
                Padding = new Thickness(0),
                Orientation = StackOrientation.Vertical
            };
            contentLayout.SetBinding(IsVisibleProperty, "NoRecordIsVisible");
            contentLayout.Children.Add(email1Layout);
            contentLayout.Children.Add(email2Layout);
            contentLayout.Children.Add(phone1Layout);
            contentLayout.Children.Add(phone2Layout);
            contentLayout.Children.Add(mobile1Layout);
            contentLayout.Children.Add(mobile2Layout);
            contentLayout.Children.Add(skypeLayout);

            var contentGrid = new Grid
            {
                HorizontalOptions = LayoutOptions.FillAndExpand,
                VerticalOptions = LayoutOptions.FillAndExpand
            };
            contentGrid.Children.Add(contentLayout);

            var scrollView = new ScrollView
            {
                Padding = new Thickness(0),
                Margin = new Thickness(0),
                HorizontalOptions = LayoutOptions.FillAndExpand,
                VerticalOptions = LayoutOptions.FillAndExpand,
                Content = contentGrid
            };

            var closeButton = CreateFloatingActionButton(new Thickness(0), Color.FromHex("#777777"), "Close");
            closeButton.SetBinding(IsVisibleProperty, "IsBackVisible");
            closeButton.SetBinding(FloatingActionButton.CommandProperty, "BackCommand");

            var saveButton = CreateFloatingActionButton(new Thickness(5, 0, 0, 0), Color.FromHex("#0B408A"), "Check");
            saveButton.SetBinding(FloatingActionButton.CommandProperty, "SaveCommand");

            var buttonLayout = new StackLayout
            {
                Orientation = StackOrientation.Horizontal,
                HorizontalOptions = LayoutOptions.End,
                VerticalOptions = LayoutOptions.End,
                Spacing = 0,
                Margin = new Thickness(15),
                IsVisible = true
            };
            buttonLayout.Children.Add(closeButton);
            buttonLayout.Children.Add(saveButton);

            var rootGrid = new Grid();
            rootGrid.Children.Add(scrollView);
            rootGrid.Children.Add(buttonLayout);

            Content = rootGrid;
        }

        /// <summary>
        /// Returns a two-column grid: a 110-wide dial-code area on the left and a star-sized
        /// numeric entry on the right. The path arguments are binding paths resolved against the
        /// inherited binding context. For example, the phone 1 call binds the dial code to
        /// Phone1DialCode and its underline color to PickerPhone1Color. Tapping the dial-code area
        /// runs PopUpCommand with popUpParameter, such as "Phone1", so one command can serve all
        /// four rows. The out parameters hand the created controls back to the caller's fields.
        /// </summary>
        private static Grid CreatePhoneGrid(string popUpParameter, string dialCodePath, string pickerColorPath, string entryPath, string lineColorPath,
            out Label countryOptions, out Label countryOptionsIcon, out BoxView linePicker, out NumericEntry entry, out BoxView lineLabel)
        {
            countryOptions = new Label
            {
                TextColor = Color.Black,
                FontSize = 18,
                LineBreakMode = LineBreakMode.CharacterWrap
            };
            // Two-way, so a dial code chosen through the pop-up flows back to the label and any
            // label change flows back to the view model.
            countryOptions.SetBinding(Label.TextProperty, new Binding(dialCodePath, BindingMode.TwoWay));
            Grid.SetColumn(countryOptions, 0);

            countryOptionsIcon = new Label
            {
                Style = (Style)Xamarin.Forms.Application.Current.Resources["ButtonWithIconStyle"],
                BackgroundColor = Color.Transparent,
                FontSize = 16,
                Margin = new Thickness(0),
                TextColor = Color.Black,
                HorizontalOptions = LayoutOptions.EndAndExpand,
                VerticalOptions = LayoutOptions.Center
            };
            // Every row binds its icon to the same "Icon" path, so all four show the same glyph.
            countryOptionsIcon.SetBinding(Label.TextProperty, "Icon");
            Grid.SetColumn(countryOptionsIcon, 1);

            var countryGrid = new Grid();
            countryGrid.ColumnDefinitions.Add(new ColumnDefinition { Width = GridLength.Star });
            countryGrid.ColumnDefinitions.Add(new ColumnDefinition { Width = GridLength.Auto });
            countryGrid.Children.Add(countryOptions);
            countryGrid.Children.Add(countryOptionsIcon);

            linePicker = CreateLine();
            linePicker.SetBinding(BoxView.ColorProperty, pickerColorPath);

            var pickerLayout = new StackLayout { Orientation = StackOrientation.Vertical, Margin = new Thickness(0) };
            // The recognizer sits on the whole picker stack, so taps on the code text, the icon or
            // the underline all trigger the command.
            var popUpTap = new TapGestureRecognizer { CommandParameter = popUpParameter };
            popUpTap.SetBinding(TapGestureRecognizer.CommandProperty, "PopUpCommand");
            pickerLayout.GestureRecognizers.Add(popUpTap);
            pickerLayout.Children.Add(countryGrid);
            pickerLayout.Children.Add(linePicker);
            Grid.SetColumn(pickerLayout, 0);

            entry = new NumericEntry { FontSize = 18 };
            entry.SetBinding(Xamarin.Forms.Entry.TextProperty, entryPath);
            entry.Behaviors.Add(CreateMaxLengthBehaviour());

            lineLabel = CreateLine();
            lineLabel.SetBinding(BoxView.ColorProperty, lineColorPath);

            var entryLayout = new StackLayout { Orientation = StackOrientation.Vertical };
            entryLayout.Children.Add(entry);
            entryLayout.Children.Add(lineLabel);
            Grid.SetColumn(entryLayout, 1);

            var phoneGrid = new Grid();
            // The fixed width keeps the dial-code column aligned across all four rows, whatever
            // the code's length; longer text wraps by character.
            phoneGrid.ColumnDefinitions.Add(new ColumnDefinition { Width = new GridLength(110) });
            phoneGrid.ColumnDefinitions.Add(new ColumnDefinition { Width = GridLength.Star });
            phoneGrid.Children.Add(pickerLayout);
            phoneGrid.Children.Add(entryLayout);
            return phoneGrid;
        }

        private static StackLayout CreateSectionLayout()
        {
            return new StackLayout
            {
                HorizontalOptions = LayoutOptions.FillAndExpand,
                Orientation = StackOrientation.Vertical,
                Margin = new Thickness(0, 15, 0, 0)
            };
        }

        private static Label CreateTitleLabel()
        {
            return new Label { FontSize = 14, Margin = new Thickness(0) };
        }

        private static Label CreateErrorLabel()
        {
            return new Label
            {
                TextColor = Color.Red,
                BackgroundColor = Color.White,
                FontSize = 12,
                HorizontalTextAlignment = TextAlignment.Start,
                HorizontalOptions = LayoutOptions.FillAndExpand
            };
        }

        private static BoxView CreateLine()
        {
            // A one-unit-high box acts as an underline; callers set or bind its color.
            return new BoxView { HeightRequest = 1 };
        }

        private static EntryMaxLengthBehaviour CreateMaxLengthBehaviour()
        {
            var behaviour = new EntryMaxLengthBehaviour();
            // Every entry that gets this behaviour has PinMaxLengthProperty set to 40, including
            // the email and Skype fields.
            behaviour.SetValue(EntryMaxLengthBehaviour.PinMaxLengthProperty, 40);
            return behaviour;
        }

        private static FloatingActionButton CreateFloatingActionButton(Thickness buttonMargin, Color iconBackgroundColor, string icon)
        {
            var button = new FloatingActionButton();
            // Diameter 60 and icon size 30 apply to both the close and save buttons; only margin,
            // background color and icon differ.
            button.SetValue(FloatingActionButton.DiameterProperty, 60d);
            button.SetValue(FloatingActionButton.IconSizeProperty, 30d);
            button.SetValue(FloatingActionButton.ButtonMarginProperty, buttonMargin);
            button.SetValue(FloatingActionButton.IconBackgroundColorProperty, iconBackgroundColor);
            button.SetValue(FloatingActionButton.IconColorProperty, Color.White);
            button.SetValue(FloatingActionButton.IconProperty, icon);
            return button;
        }

        private static string Translate(string key)
        {
            // The markup extension is evaluated once, with no service provider, while the page is
            // built, so these titles are fixed strings rather than bindings.
            return (string)((IMarkupExtension)new TranslateExtension { Text = key }).ProvideValue(null);
        }

        #endregion

        #region Events

        /// <summary>
        /// Passes both the old and new text. The as-cast with ?. makes this a no-op when the
        /// binding context is null or another type.
        /// </summary>
        private void entryEmail1_TextChanged(object sender, TextChangedEventArgs e)
        {
            try
            {
                (BindingContext as ContactInformationEditViewModel)?.OnEmail1TextChange(e.OldTextValue, e.NewTextValue);

            }
            catch (Exception ex)
            {
                LogManagerHelper.CreateLogFile(ex.Message + ",   " + ex.StackTrace);
            }
        }

        private void entryEmail2_TextChanged(object sender, TextChangedEventArgs e)
        {
            try
            {
                (BindingContext as ContactInformationEditViewModel)?.OnEmail2TextChange(e.OldTextValue, e.NewTextValue);
            }
            catch (Exception ex)
            {
                LogManagerHelper.CreateLogFile(ex.Message + ",   " + ex.StackTrace);
            }
        }

        /// <summary>
        /// Lets the view model validate email 1 when the field loses focus, separately from the
        /// per-keystroke text check.
        /// </summary>
        private void entryEmail1_Unfocused(object sender, FocusEventArgs e)
        {
            try
            {
                (BindingContext as ContactInformationEditViewModel)?.OnEmail1EntryUnfocused();
            }
            catch (Exception ex)
            {
                LogManagerHelper.CreateLogFile(ex.Message + ",   " + ex.StackTrace);
            }
        }

        /// <summary>
        /// Same forwarding as email 1 but for the second field; the body has no await, so it
        /// completes synchronously.
        /// </summary>
        private async void entryEmail2_Unfocused(object sender, FocusEventArgs e)
        {
            try
            {
                (BindingContext as ContactInformationEditViewModel)?.OnEmail2EntryUnfocused();
            }
            catch (Exception ex)
            {
                LogManagerHelper.CreateLogFile(ex.Message + ",   " + ex.StackTrace);
            }
        }

        #endregion


    }
}
