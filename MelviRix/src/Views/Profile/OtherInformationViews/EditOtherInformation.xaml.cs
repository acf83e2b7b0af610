/*
 * Builds an edit form entirely in code: six tappable rows whose labels bind to the view model,
 * three hidden pickers, and floating close and save buttons bound to BackCommand and SaveCommand.
 * Rows "1", "2" and "5" run ShowPopUpCommand with a field name as parameter, while rows "3", "4"
 * and "6" go through Item_Tapped, which looks up a hidden picker and an arrow icon by name and
 * focuses the picker. The two date pickers report through DatePickerCommand, with
 * "AvailabilityDate" or "COCIssueDate", once they lose focus. The hardware back key never leaves
 * the page by itself; only applicants navigate back, through the view model.
 */
using System;
using MelviRix.ViewModels.ProfileViewModels.OtherInformationViewModels;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;
using MelviRix.Entities;
using MelviRix.Managers;
using Syncfusion.SfCalendar.XForms;
using MelviRix.CustomControls.Picker;
using MelviRix.CustomControls.ButtonControl;
using Prism.Behaviors;

namespace MelviRix.Views.Profile.OtherInformationViews
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class EditOtherInformation : ContentPage
    {
        #region -- Public properties --
        /// <summary>
        /// Set once in the constructor from the binding context; only Back reads it.
        /// </summary>
        public EditOtherInformationViewModel editOtherInformationModel;
        /// <summary>
        /// These are assigned by InitializeComponent below, and the pickers and icons are also
        /// registered under their field names so Item_Tapped can find them.
        /// </summary>
        private StandardDatePicker AvailabilityPicker;
        private StandardDatePicker COCIssueDatePicker;
        private CustomPicker WorkExperiencePicker;
        private Label preferredPositionIcon;
        private Label lowestPositionIcon;
        private Label AvailableFromIcon;
        private Label WorkExperienceIcon;
        private Label CertificateIcon;
        private Label COCIssueDateIcon;
        private Label lblCOCIssueDate;
        #endregion

        public EditOtherInformation()
        {
            // Runs the layout method below, which also sets up the name scope, so it must run
            // before any lookup by name.
            InitializeComponent();
            // Captured once, right after the layout is built; a BindingContext set later is not
            // picked up here, and Back tolerates null.
            editOtherInformationModel = (BindingContext as EditOtherInformationViewModel);
            // Keeps the page content inside the iOS safe area so it stays clear of the status bar
            // and screen edges.
            Xamarin.Forms.PlatformConfiguration.iOSSpecific.Page.SetUseSafeArea(this.On<Xamarin.Forms.PlatformConfiguration.iOS>(), true);
        }
        protected override bool OnBackButtonPressed()
        {
            EditOtherInformationViewModel viewModel = (BindingContext as EditOtherInformationViewModel);
            // Only applicants get navigation back through the view model's BackCommand.
            if (((BindingContext as EditOtherInformationViewModel).IsApplicant))
            {
                viewModel.BackCommand.Execute();
            }
            // Always returning true consumes the hardware back press, so non-applicants stay on
            // this page.
            return true;
        }

        private void Item_Tapped(object sender, EventArgs e)
        {
            // The ClassId set on each tapped row, "1" to "6", selects which picker and arrow icon
            // to use.
            var classId = ((StackLayout)sender).ClassId;

            // These defaults mean an unknown ClassId still falls through to the preferred-position
            // picker.
            var iconLabel = this.FindByName<Label>("preferredPositionIcon");
            var picker = this.FindByName<Picker>("PreferredPositionPicker");
            var datepicker = this.FindByName<DatePicker>("AvailabilityPicker");

            switch (classId)
            {
                case "1":
                    iconLabel = this.FindByName<Label>("preferredPositionIcon");
                    picker = this.FindByName<Picker>("PreferredPositionPicker");
                    break;
                case "2":
                    iconLabel = this.FindByName<Label>("lowestPositionIcon");
                    picker = this.FindByName<Picker>("LowestPositionPicker");
                    break;
                case "3":
                    iconLabel = this.FindByName<Label>("AvailableFromIcon");
                    datepicker = this.FindByName<DatePicker>("AvailabilityPicker");
                    break;
                case "4":
                    iconLabel = this.FindByName<Label>("WorkExperienceIcon");
                    picker = this.FindByName<Picker>("WorkExperiencePicker");
                    break;
                case "5":
                    iconLabel = this.FindByName<Label>("CertificateIcon");
                    picker = this.FindByName<Picker>("CertificatePicker");
                    break;
                case "6":
                    iconLabel = this.FindByName<Label>("COCIssueDateIcon");
                    datepicker = this.FindByName<DatePicker>("COCIssueDatePicker");
                    break;
                default:
                    break;
            }
            // Rows "3" and "6" are dates and use a DatePicker; every other row uses a Picker.
            if (!classId.Equals("3") && !classId.Equals("6"))
            {
                // The arrow animation is hooked up at tap time, before Focus is called, so the
                // first opening already rotates the icon.
                picker.Focused += new EventHandler<FocusEventArgs>((ss, ee) =>
                {
                    // Turns the arrow to -90 degrees over 250 ms while the picker is open.
                    iconLabel.RotateTo(-90, 250);

                    picker.Unfocused += new EventHandler<FocusEventArgs>((ss1, ee1) =>
                    {
                        // Returns the arrow to 0 degrees when the picker closes.
                        iconLabel.RotateTo(0, 250);

                        picker.Focused -= new EventHandler<FocusEventArgs>((ss2, ee2) =>
                        {
                        });
                    });
                });

                // Focusing the hidden picker opens its selection dialog; the arrow turns back when
                // the picker loses focus.
                picker.Focus();
            }
            else
            {
                // Date rows open their picker without rotating the arrow icon.
                datepicker.Focus();
            }
        }

        /// <summary>
        /// Backs this instance.
        /// </summary>
        private void Back()
        {
            // Both null-conditionals make this do nothing when the captured view model or its
            // command is missing.
            editOtherInformationModel?.BackCommand?.Execute();
        } 

        #region -- Layout --
        /// <summary>
        /// Each row's ClassId matches a case in Item_Tapped. The whole form shows only while
        /// NoRecordIsVisible is true, and the buttons share the root grid with the scroll view,
        /// anchored at its bottom end so they float over the form.
        /// </summary>
        private void InitializeComponent()
        {
            ControlTemplate = (ControlTemplate)Application.Current.Resources["NavigationBarNoBackTemplate"];

            var separatorColor = Color.FromHex("#8E8E8E");

            var formLayout = new StackLayout
            {
                Margin = new Thickness(15, 15, 15, 80),
                Padding = new Thickness(0),
                Orientation = StackOrientation.Vertical
            };
            formLayout.SetBinding(VisualElement.IsVisibleProperty, "NoRecordIsVisible");

            // Hidden pickers
            AvailabilityPicker = new StandardDatePicker { IsVisible = false };
            AvailabilityPicker.SetBinding(DatePicker.DateProperty, "AvailabilityPicker");
            var availabilityBehavior = new EventToCommandBehavior
            {
                EventName = "Unfocused",
                CommandParameter = "AvailabilityDate"
            };
            availabilityBehavior.SetBinding(EventToCommandBehavior.CommandProperty, "DatePickerCommand");
            AvailabilityPicker.Behaviors.Add(availabilityBehavior);
            formLayout.Children.Add(AvailabilityPicker);

            WorkExperiencePicker = new CustomPicker { IsVisible = false };
            WorkExperiencePicker.SetBinding(Picker.ItemsSourceProperty, "Experiences");
            WorkExperiencePicker.SetBinding(Picker.SelectedItemProperty, "SelectedWorkExperience", BindingMode.TwoWay);
            WorkExperiencePicker.ItemDisplayBinding = new Binding("ExperienceName");
            formLayout.Children.Add(WorkExperiencePicker);

            COCIssueDatePicker = new StandardDatePicker { IsVisible = false };
            COCIssueDatePicker.SetBinding(DatePicker.DateProperty, "COCIssueDatePicker");
            var cocIssueDateBehavior = new EventToCommandBehavior
            {
                EventName = "Unfocused",
                CommandParameter = "COCIssueDate"
            };
            cocIssueDateBehavior.SetBinding(EventToCommandBehavior.CommandProperty, "DatePickerCommand");
            COCIssueDatePicker.Behaviors.Add(cocIssueDateBehavior);
            formLayout.Children.Add(COCIssueDatePicker);

            // Preferred position
            var preferredPositionRow = new StackLayout
            {
                HorizontalOptions = LayoutOptions.FillAndExpand,
                ClassId = "1",
                Orientation = StackOrientation.Vertical,
                Margin = new Thickness(0, 15, 5, 0)
            };
            Grid.SetColumn(preferredPositionRow, 0);
            var preferredPositionTap = new TapGestureRecognizer { CommandParameter = "PreferredPosition" };
            preferredPositionTap.SetBinding(TapGestureRecognizer.CommandProperty, "ShowPopUpCommand");
            preferredPositionRow.GestureRecognizers.Add(preferredPositionTap);
            preferredPositionRow.Children.Add(new Label
            {
                Text = "* Preferred Position:",
                FontSize = 14,
                Margin = new Thickness(0)
            });
            var preferredPositionGrid = new Grid
            {
                ColumnDefinitions =
                {
                    new ColumnDefinition { Width = GridLength.Star },
                    new ColumnDefinition { Width = GridLength.Auto }
                }
            };
            var preferredPositionLabel = new Label { FontSize = 18, TextColor = Color.Black };
            Grid.SetColumn(preferredPositionLabel, 0);
            preferredPositionLabel.SetBinding(Label.TextProperty, "PreferredPosition", BindingMode.TwoWay);
            preferredPositionGrid.Children.Add(preferredPositionLabel);
            preferredPositionIcon = new Label
            {
                Text = "\uF110",
                Style = (Style)Application.Current.Resources["ButtonWithIconStyle"],
                BackgroundColor = Color.Transparent,
                FontSize = 20,
                Margin = new Thickness(0),
                TextColor = Color.Black,
                HorizontalOptions = LayoutOptions.EndAndExpand,
                VerticalOptions = LayoutOptions.Center
            };
            Grid.SetColumn(preferredPositionIcon, 1);
            preferredPositionGrid.Children.Add(preferredPositionIcon);
            preferredPositionRow.Children.Add(preferredPositionGrid);
            var rankSeparator = new BoxView { HeightRequest = 1 };
            rankSeparator.SetBinding(BoxView.ColorProperty, "RankErrorColor", BindingMode.TwoWay);
            preferredPositionRow.Children.Add(rankSeparator);
            var rankErrorLabel = new Label
            {
                Text = "Please choose a Rank.",
                TextColor = Color.Red,
                BackgroundColor = Color.White,
                FontSize = 12,
                HorizontalTextAlignment = TextAlignment.Start,
                HorizontalOptions = LayoutOptions.FillAndExpand
            };
            rankErrorLabel.SetBinding(VisualElement.IsVisibleProperty, "IsRankError", BindingMode.TwoWay);
            preferredPositionRow.Children.Add(rankErrorLabel);
            formLayout.Children.Add(preferredPositionRow);

            // Lowest position acceptable
            var lowestPositionRow = new StackLayout
            {
                HorizontalOptions = LayoutOptions.FillAndExpand,
                ClassId = "2",
                Orientation = StackOrientation.Vertical,
                Margin = new Thickness(0, 15, 5, 0)
            };
            Grid.SetColumn(lowestPositionRow, 0);
            var lowestPositionTap = new TapGestureRecognizer { CommandParameter = "LowestPosition" };
            lowestPositionTap.SetBinding(TapGestureRecognizer.CommandProperty, "ShowPopUpCommand");
            lowestPositionRow.GestureRecognizers.Add(lowestPositionTap);
            lowestPositionRow.Children.Add(new Label
            {
                Text = "Lowest Position Acceptable:",
                FontSize = 14,
                Margin = new Thickness(0)
            });
            var lowestPositionGrid = new Grid
            {
                ColumnDefinitions =
                {
                    new ColumnDefinition { Width = GridLength.Star },
                    new ColumnDefinition { Width = GridLength.Auto }
                }
            };
            var lowestPositionLabel = new Label { FontSize = 18, TextColor = Color.Black };
            Grid.SetColumn(lowestPositionLabel, 0);
            lowestPositionLabel.SetBinding(Label.TextProperty, "LowestPosition", BindingMode.TwoWay);
            lowestPositionGrid.Children.Add(lowestPositionLabel);
            lowestPositionIcon = new Label
            {
                Text = "\uF110",
                Style = (Style)Application.Current.Resources["ButtonWithIconStyle"],
                FontFamily = (string)Application.Current.Resources["IconsFontFamily5"],
                BackgroundColor = Color.Transparent,
                FontSize = 20,
                Margin = new Thickness(0),
                TextColor = Color.Black,
                HorizontalOptions = LayoutOptions.EndAndExpand,
                VerticalOptions = LayoutOptions.Center
            };
            Grid.SetColumn(lowestPositionIcon, 1);
            lowestPositionGrid.Children.Add(lowestPositionIcon);
            lowestPositionRow.Children.Add(lowestPositionGrid);
            lowestPositionRow.Children.Add(new BoxView { Color = separatorColor, HeightRequest = 1 });
            formLayout.Children.Add(lowestPositionRow);

            // Available from
            var availableFromRow = new StackLayout
            {
                HorizontalOptions = LayoutOptions.FillAndExpand,
                ClassId = "3",
                Orientation = StackOrientation.Vertical,
                Margin = new Thickness(0, 15, 5, 0)
            };
            Grid.SetColumn(availableFromRow, 0);
            var availableFromTap = new TapGestureRecognizer();
            availableFromTap.Tapped += Item_Tapped;
            availableFromRow.GestureRecognizers.Add(availableFromTap);
            availableFromRow.Children.Add(new Label
            {
                Text = "Available From:",
                FontSize = 14,
                Margin = new Thickness(0)
            });
            var availableFromGrid = new Grid
            {
                ColumnDefinitions =
                {
                    new ColumnDefinition { Width = GridLength.Star },
                    new ColumnDefinition { Width = GridLength.Auto }
                }
            };
            var availableFromLabel = new Label { FontSize = 18, TextColor = Color.Black };
            Grid.SetColumn(availableFromLabel, 0);
            availableFromLabel.SetBinding(Label.TextProperty, "AvailableFrom", BindingMode.TwoWay);
            availableFromGrid.Children.Add(availableFromLabel);
            AvailableFromIcon = new Label
            {
                Text = "\uF15C",
                Style = (Style)Application.Current.Resources["ButtonWithIconStyle"],
                FontFamily = (string)Application.Current.Resources["IconsFontFamily5"],
                BackgroundColor = Color.Transparent,
                FontSize = 20,
                Margin = new Thickness(0),
                TextColor = Color.Black,
                HorizontalOptions = LayoutOptions.EndAndExpand,
                VerticalOptions = LayoutOptions.Center
            };
            Grid.SetColumn(AvailableFromIcon, 1);
            availableFromGrid.Children.Add(AvailableFromIcon);
            availableFromRow.Children.Add(availableFromGrid);
            availableFromRow.Children.Add(new BoxView { Color = separatorColor, HeightRequest = 1 });
            formLayout.Children.Add(availableFromRow);

            // Work experience
            var workExperienceRow = new StackLayout
            {
                HorizontalOptions = LayoutOptions.FillAndExpand,
                ClassId = "4",
                Orientation = StackOrientation.Vertical,
                Margin = new Thickness(0, 15, 5, 0)
            };
            Grid.SetColumn(workExperienceRow, 0);
            var workExperienceTap = new TapGestureRecognizer();
            workExperienceTap.Tapped += Item_Tapped;
            workExperienceRow.GestureRecognizers.Add(workExperienceTap);
            workExperienceRow.Children.Add(new Label
            {
                Text = "* Work Experience:",
                FontSize = 14,
                Margin = new Thickness(0)
            });
            var workExperienceGrid = new Grid
            {
                ColumnDefinitions =
                {
                    new ColumnDefinition { Width = GridLength.Star },
                    new ColumnDefinition { Width = GridLength.Auto }
                }
            };
            var workExperienceLabel = new Label { FontSize = 18, TextColor = Color.Black };
            Grid.SetColumn(workExperienceLabel, 0);
            workExperienceLabel.SetBinding(Label.TextProperty, "WorkExperience", BindingMode.TwoWay);
            workExperienceGrid.Children.Add(workExperienceLabel);
            WorkExperienceIcon = new Label
            {
                Text = "\uF110",
                Style = (Style)Application.Current.Resources["ButtonWithIconStyle"],
                FontFamily = (string)Application.Current.Resources["IconsFontFamily5"],
                BackgroundColor = Color.Transparent,
                FontSize = 20,
                Margin = new Thickness(0),
                TextColor = Color.Black,
                HorizontalOptions = LayoutOptions.EndAndExpand,
                VerticalOptions = LayoutOptions.Center
            };
            Grid.SetColumn(WorkExperienceIcon, 1);
            workExperienceGrid.Children.Add(WorkExperienceIcon);
            workExperienceRow.Children.Add(workExperienceGrid);
            var workExperienceSeparator = new BoxView { HeightRequest = 1 };
            workExperienceSeparator.SetBinding(BoxView.ColorProperty, "WorkExperienceColor", BindingMode.TwoWay);
            workExperienceRow.Children.Add(workExperienceSeparator);
            var workExperienceErrorLabel = new Label
            {
                Text = "Please choose a Work Experience.",
                TextColor = Color.Red,
                BackgroundColor = Color.White,
                FontSize = 12,
                HorizontalTextAlignment = TextAlignment.Start,
                HorizontalOptions = LayoutOptions.FillAndExpand
            };
            workExperienceErrorLabel.SetBinding(VisualElement.IsVisibleProperty, "IsWorkExperienceError", BindingMode.TwoWay);
            workExperienceRow.Children.Add(workExperienceErrorLabel);
            formLayout.Children.Add(workExperienceRow);

            // Highest certificate
            var certificateRow = new StackLayout
            {
                HorizontalOptions = LayoutOptions.FillAndExpand,
                ClassId = "5",
                Orientation = StackOrientation.Vertical,
                Margin = new Thickness(0, 15, 5, 0)
            };
            Grid.SetColumn(certificateRow, 0);
            var certificateTap = new TapGestureRecognizer { CommandParameter = "Certificate" };
            certificateTap.SetBinding(TapGestureRecognizer.CommandProperty, "ShowPopUpCommand");
            certificateRow.GestureRecognizers.Add(certificateTap);
            certificateRow.Children.Add(new Label
            {
                Text = "* Highest Certificate:",
                FontSize = 14,
                Margin = new Thickness(0)
            });
            var certificateGrid = new Grid
            {
                ColumnDefinitions =
                {
                    new ColumnDefinition { Width = GridLength.Star },
                    new ColumnDefinition { Width = GridLength.Auto }
                }
            };
            var certificateLabel = new Label { FontSize = 18, TextColor = Color.Black };
            Grid.SetColumn(certificateLabel, 0);
            certificateLabel.SetBinding(Label.TextProperty, "Certificate", BindingMode.TwoWay);
            certificateGrid.Children.Add(certificateLabel);
            CertificateIcon = new Label
            {
                Text = "\uF110",
                Style = (Style)Application.Current.Resources["ButtonWithIconStyle"],
                FontFamily = (string)Application.Current.Resources["IconsFontFamily5"],
                BackgroundColor = Color.Transparent,
                FontSize = 20,
                Margin = new Thickness(0),
                TextColor = Color.Black,
                HorizontalOptions = LayoutOptions.EndAndExpand,
                VerticalOptions = LayoutOptions.Center
            };
            Grid.SetColumn(CertificateIcon, 1);
            certificateGrid.Children.Add(CertificateIcon);
            certificateRow.Children.Add(certificateGrid);
            var certificateSeparator = new BoxView { HeightRequest = 1 };
            certificateSeparator.SetBinding(BoxView.ColorProperty, "CertificateColor", BindingMode.TwoWay);
            certificateRow.Children.Add(certificateSeparator);
            var certificateErrorLabel = new Label
            {
                Text = "Please choose a Certificate.",
                TextColor = Color.Red,
                BackgroundColor = Color.White,
                FontSize = 12,
                HorizontalTextAlignment = TextAlignment.Start,
                HorizontalOptions = LayoutOptions.FillAndExpand
            };
            certificateErrorLabel.SetBinding(VisualElement.IsVisibleProperty, "IsCertificateError", BindingMode.TwoWay);
            certificateRow.Children.Add(certificateErrorLabel);
            formLayout.Children.Add(certificateRow);

            // Issue date of first COC
            var cocIssueDateRow = new StackLayout
            {
                HorizontalOptions = LayoutOptions.FillAndExpand,
                ClassId = "6",
                Orientation = StackOrientation.Vertical,
                Margin = new Thickness(0, 15, 5, 0)
            };
            Grid.SetColumn(cocIssueDateRow, 0);
            var cocIssueDateTap = new TapGestureRecognizer();
            cocIssueDateTap.Tapped += Item_Tapped;
            cocIssueDateRow.GestureRecognizers.Add(cocIssueDateTap);
            cocIssueDateRow.Children.Add(new Label
            {
                Text = "Issue Date of First COC:",
                FontSize = 14,
                Margin = new Thickness(0)
            });
            var cocIssueDateGrid = new Grid
            {
                ColumnDefinitions =
                {
                    new ColumnDefinition { Width = GridLength.Star },
                    new ColumnDefinition { Width = GridLength.Auto }
                }
            };
            lblCOCIssueDate = new Label { FontSize = 18, TextColor = Color.Black };
            Grid.SetColumn(lblCOCIssueDate, 0);
            lblCOCIssueDate.SetBinding(Label.TextProperty, "COCIssueDate", BindingMode.TwoWay);
            cocIssueDateGrid.Children.Add(lblCOCIssueDate);
            COCIssueDateIcon = new Label
            {
                Text = "\uF15C",
                Style = (Style)Application.Current.Resources["ButtonWithIconStyle"],
                FontFamily = (string)Application.Current.Resources["IconsFontFamily5"],
                BackgroundColor = Color.Transparent,
                FontSize = 20,
                Margin = new Thickness(0),
                TextColor = Color.Black,
                HorizontalOptions = LayoutOptions.EndAndExpand,
                VerticalOptions = LayoutOptions.Center
            };
            Grid.SetColumn(COCIssueDateIcon, 1);
            cocIssueDateGrid.Children.Add(COCIssueDateIcon);
            cocIssueDateRow.Children.Add(cocIssueDateGrid);
            cocIssueDateRow.Children.Add(new BoxView { Color = separatorColor, HeightRequest = 1 });
            formLayout.Children.Add(cocIssueDateRow);

            var contentGrid = new Grid
            {
                HorizontalOptions = LayoutOptions.FillAndExpand,
                VerticalOptions = LayoutOptions.FillAndExpand
            };
            contentGrid.Children.Add(formLayout);

            var scrollView = new ScrollView
            {
                Padding = new Thickness(0),
                Margin = new Thickness(0),
                HorizontalOptions = LayoutOptions.FillAndExpand,
                VerticalOptions = LayoutOptions.FillAndExpand,
                Content = contentGrid
            };

            // Floating action buttons
            var buttonsLayout = new StackLayout
            {
                Orientation = StackOrientation.Horizontal,
                HorizontalOptions = LayoutOptions.End,
                VerticalOptions = LayoutOptions.End,
                Spacing = 0,
                Margin = new Thickness(15),
                IsVisible = true
            };

            var backButton = new FloatingActionButton();
            backButton.SetValue(FloatingActionButton.DiameterProperty, 60d);
            backButton.SetValue(FloatingActionButton.IconSizeProperty, 30d);
            backButton.SetValue(FloatingActionButton.ButtonMarginProperty, new Thickness(0));
            backButton.SetValue(FloatingActionButton.IconBackgroundColorProperty, Color.FromHex("#777777"));
            backButton.SetValue(FloatingActionButton.IconColorProperty, Color.White);
            backButton.SetValue(FloatingActionButton.IconProperty, "Close");
            backButton.SetBinding(VisualElement.IsVisibleProperty, "IsBackVisible");
            backButton.SetBinding(FloatingActionButton.CommandProperty, "BackCommand");
            buttonsLayout.Children.Add(backButton);

            var saveButton = new FloatingActionButton();
            saveButton.SetValue(FloatingActionButton.DiameterProperty, 60d);
            saveButton.SetValue(FloatingActionButton.IconSizeProperty, 30d);
            saveButton.SetValue(FloatingActionButton.ButtonMarginProperty, new Thickness(5, 0, 0, 0));
            saveButton.SetValue(FloatingActionButton.IconBackgroundColorProperty, Color.FromHex("#0B408A"));
            saveButton.SetValue(FloatingActionButton.IconColorProperty, Color.White);
            saveButton.SetValue(FloatingActionButton.IconProperty, "Check");
            saveButton.SetBinding(FloatingActionButton.CommandProperty, "SaveCommand");
            buttonsLayout.Children.Add(saveButton);

            var rootGrid = new Grid();
            rootGrid.Children.Add(scrollView);
            rootGrid.Children.Add(buttonsLayout);

            Content = rootGrid;

            // The rows' tap handler finds its pickers and icons by name.
            Xamarin.Forms.Internals.INameScope names = new Xamarin.Forms.Internals.NameScope();
            Xamarin.Forms.Internals.NameScope.SetNameScope(this, names);
            names.RegisterName(nameof(AvailabilityPicker), AvailabilityPicker);
            names.RegisterName(nameof(COCIssueDatePicker), COCIssueDatePicker);
            names.RegisterName(nameof(WorkExperiencePicker), WorkExperiencePicker);
            names.RegisterName(nameof(preferredPositionIcon), preferredPositionIcon);
            names.RegisterName(nameof(lowestPositionIcon), lowestPositionIcon);
            names.RegisterName(nameof(AvailableFromIcon), AvailableFromIcon);
            names.RegisterName(nameof(WorkExperienceIcon), WorkExperienceIcon);
            names.RegisterName(nameof(CertificateIcon), CertificateIcon);
            names.RegisterName(nameof(COCIssueDateIcon), COCIssueDateIcon);
        }
        #endregion
    }
}
