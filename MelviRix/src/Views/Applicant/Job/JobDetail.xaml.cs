/*
 * Builds the job detail page entirely in code, wiring each label, list and button to a property
 * path on the binding context. InitializeComponent stacks eleven rows into a detail grid inside a
 * scroll view, with small static helpers giving grids, captions, icons and action buttons a shared
 * look. Visibility bindings on the view model decide which sections, which of the two buttons and
 * whether the record or the "not available" label shows. Only two handlers act after construction:
 * the back press, which delegates to the view model, and the information-icon tap, which toggles a
 * note.
 */
using System;
using MelviRix.ViewModels.ApplicantViewModels.JobViewModels;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;
using MelviRix.CustomControls.ListViewRenderer;
using MelviRix.CustomControls.IconRenderer;
using MelviRix.CustomControls.CustomLabel;
using MelviRix.CustomControls.CustomViewCell;
using MelviRix.CustomControls.FrameCustom;

namespace MelviRix.Views.Applicant.Job
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class JobDetail : ContentPage
    {
        /// <summary>
        /// The glyph icons and labels are assigned during construction; ShowRequiredLabel must stay
        /// a field because the tap handler changes it afterwards.
        /// </summary>
        private Icon Bookmark;
        private Label lblRank;
        private Label lblExperience;
        private Icon VesselTypeIcon;
        private Icon NationalityIcon;
        private Icon Requirements;
        private Icon Edit;
        private Icon Clock;
        private Icon Status;
        private Icon information_Circle;
        private Label ShowRequiredLabel;

        /// <summary>
        /// The navigation bar back button is hidden after the content is built, so leaving the page
        /// goes through OnBackButtonPressed.
        /// </summary>
        public JobDetail()
        {
           
            InitializeComponent();
           
            NavigationPage.SetHasBackButton(this, false);
        }

        /// <summary>
        /// Detail grid rows run 0 name, 1 rank, experience and vacancy, 2 vessel types, 3 crew
        /// nationality, 4 document requirements, 5 description, 6 deadline, 7 application status, 8
        /// disclaimer, 9 both buttons, 10 a 50-unit spacer. The vessel-type and nationality
        /// sections both bind IsCrewNationalityVisible. The disclaimer grid starts with one auto
        /// row and gets a second for the hidden note. The no-record label and the scroll view share
        /// the root grid's single cell, so IsNoRecordVisible and IsRecordVisible choose between
        /// them. The NavigationBarTemplate key must exist in the application resources, or the
        /// lookup throws.
        /// </summary>
        private void InitializeComponent()
        {
            ControlTemplate = (Xamarin.Forms.ControlTemplate)Application.Current.Resources["NavigationBarTemplate"];

            var noRecordLabel = new Label
            {
                HorizontalOptions = LayoutOptions.CenterAndExpand,
                VerticalOptions = LayoutOptions.CenterAndExpand,
                Text = "Job is not available",
                TextColor = Color.Gray,
                FontSize = 16
            };
            noRecordLabel.SetBinding(VisualElement.IsVisibleProperty, "IsNoRecordVisible");

            var detailGrid = CreateAutoGrid(0, 11);
            detailGrid.Padding = new Thickness(10, 15, 10, 0);
            detailGrid.IsVisible = true;
            detailGrid.VerticalOptions = LayoutOptions.FillAndExpand;
            detailGrid.RowSpacing = 0;

            var jobNameLabel = new Label { FontSize = 13, TextColor = Color.Black, FontAttributes = FontAttributes.Bold };
            jobNameLabel.SetBinding(Label.TextProperty, "JobDetail.Name");
            Grid.SetRow(jobNameLabel, 0);
            detailGrid.Children.Add(jobNameLabel);

            var summaryGrid = CreateAutoGrid(3, 5);
            summaryGrid.Padding = new Thickness(0);
            summaryGrid.Margin = new Thickness(0, 0, 0, 10);
            summaryGrid.RowSpacing = 0;
            summaryGrid.VerticalOptions = LayoutOptions.FillAndExpand;
            summaryGrid.HorizontalOptions = LayoutOptions.FillAndExpand;
            Grid.SetRow(summaryGrid, 1);

            Bookmark = CreateIcon("", 14);
            Grid.SetColumn(Bookmark, 0);
            summaryGrid.Children.Add(Bookmark);

            var rankLayout = CreateRowLayout(1, 0);
            rankLayout.Children.Add(CreateCaption("Rank: "));
            lblRank = new Label { FontSize = 13 };
            lblRank.SetBinding(Label.TextProperty, "JobDetail.RankName");
            lblRank.SetBinding(Label.TextColorProperty, "RankColor");
            rankLayout.Children.Add(lblRank);
            summaryGrid.Children.Add(rankLayout);

            var experienceLayout = CreateRowLayout(1, 2);
            experienceLayout.Children.Add(CreateCaption("Years of Experience: "));
            lblExperience = new Label { FontSize = 13 };
            lblExperience.SetBinding(Label.TextProperty, "JobDetail.Experience");
            lblExperience.SetBinding(Label.TextColorProperty, "ExperienceColor");
            experienceLayout.Children.Add(lblExperience);
            summaryGrid.Children.Add(experienceLayout);

            var vacancyLayout = CreateRowLayout(1, 4);
            vacancyLayout.SetBinding(VisualElement.IsVisibleProperty, "IsVacancyVisible");
            var vacancyCaption = CreateCaption("Vacancy: ");
            vacancyCaption.SetBinding(VisualElement.IsVisibleProperty, "IsVacancyVisible");
            vacancyLayout.Children.Add(vacancyCaption);
            var vacancyLabel = new Label { TextColor = Color.Black, FontSize = 13 };
            vacancyLabel.SetBinding(Label.TextProperty, "JobDetail.NoRequired");
            vacancyLabel.SetBinding(VisualElement.IsVisibleProperty, "IsVacancyVisible");
            vacancyLayout.Children.Add(vacancyLabel);
            summaryGrid.Children.Add(vacancyLayout);
            detailGrid.Children.Add(summaryGrid);

            var vesselTypeGrid = CreateAutoGrid(2, 2);
            vesselTypeGrid.Padding = new Thickness(0);
            vesselTypeGrid.RowSpacing = 0;
            vesselTypeGrid.VerticalOptions = LayoutOptions.FillAndExpand;
            vesselTypeGrid.HorizontalOptions = LayoutOptions.FillAndExpand;
            vesselTypeGrid.SetBinding(VisualElement.IsVisibleProperty, "IsCrewNationalityVisible");
            Grid.SetRow(vesselTypeGrid, 2);

            VesselTypeIcon = CreateIcon("\uF2F8", 14);
            VesselTypeIcon.Style = (Style)Application.Current.Resources["ButtonWithIconStyle"];
            Grid.SetColumn(VesselTypeIcon, 0);
            Grid.SetRow(VesselTypeIcon, 0);
            vesselTypeGrid.Children.Add(VesselTypeIcon);

            var vesselTypeCaption = CreateCaption("Vessel Types:");
            Grid.SetColumn(vesselTypeCaption, 1);
            Grid.SetRow(vesselTypeCaption, 0);
            vesselTypeGrid.Children.Add(vesselTypeCaption);

            var vesselTypesLabel = new MultipleFormattedLabel();
            vesselTypesLabel.SetBinding(MultipleFormattedLabel.ItemsSourceProperty, new Binding("formattedVesselTypes", BindingMode.TwoWay));
            Grid.SetRow(vesselTypesLabel, 1);
            Grid.SetColumn(vesselTypesLabel, 1);
            vesselTypeGrid.Children.Add(vesselTypesLabel);
            detailGrid.Children.Add(vesselTypeGrid);

            var nationalityGrid = CreateAutoGrid(2, 2);
            nationalityGrid.Margin = new Thickness(0);
            nationalityGrid.Padding = new Thickness(0);
            nationalityGrid.RowSpacing = 0;
            nationalityGrid.VerticalOptions = LayoutOptions.FillAndExpand;
            nationalityGrid.HorizontalOptions = LayoutOptions.FillAndExpand;
            nationalityGrid.SetBinding(VisualElement.IsVisibleProperty, "IsCrewNationalityVisible");
            Grid.SetRow(nationalityGrid, 3);

            NationalityIcon = CreateIcon("\uF1F9", 14);
            NationalityIcon.Style = (Style)Application.Current.Resources["ButtonWithIconStyle"];
            Grid.SetColumn(NationalityIcon, 0);
            Grid.SetRow(NationalityIcon, 0);
            nationalityGrid.Children.Add(NationalityIcon);

            var nationalityCaption = CreateCaption("Crew Nationality:");
            Grid.SetColumn(nationalityCaption, 1);
            Grid.SetRow(nationalityCaption, 0);
            nationalityGrid.Children.Add(nationalityCaption);

            var countriesLabel = new MultipleFormattedLabel();
            countriesLabel.SetBinding(MultipleFormattedLabel.ItemsSourceProperty, new Binding("formattedCountries", BindingMode.TwoWay));
            Grid.SetRow(countriesLabel, 1);
            Grid.SetColumn(countriesLabel, 1);
            nationalityGrid.Children.Add(countriesLabel);
            detailGrid.Children.Add(nationalityGrid);

            var requirementsGrid = CreateAutoGrid(2, 2);
            requirementsGrid.Margin = new Thickness(0);
            requirementsGrid.Padding = new Thickness(0);
            requirementsGrid.RowSpacing = 0;
            requirementsGrid.VerticalOptions = LayoutOptions.FillAndExpand;
            requirementsGrid.HorizontalOptions = LayoutOptions.FillAndExpand;
            requirementsGrid.SetBinding(VisualElement.IsVisibleProperty, "IsDocumentRequirementsVisible");
            Grid.SetRow(requirementsGrid, 4);

            Requirements = CreateIcon("", 14);
            Grid.SetColumn(Requirements, 0);
            Grid.SetRow(Requirements, 0);
            requirementsGrid.Children.Add(Requirements);

            var requirementsLayout = CreateRowLayout(1, 0);
            var requirementsCaption = new Label { Text = "Document Requirements:", FontSize = 13, FontAttributes = FontAttributes.Bold };
            requirementsCaption.SetBinding(Label.TextColorProperty, new Binding("lblDocumentRequirementsColor", BindingMode.TwoWay));
            requirementsLayout.Children.Add(requirementsCaption);
            requirementsGrid.Children.Add(requirementsLayout);

            var requiredDocumentsList = new ListViewCustomRenderer
            {
                HasUnevenRows = true,
                HorizontalOptions = LayoutOptions.FillAndExpand,
                SeparatorVisibility = SeparatorVisibility.None,
                ItemTemplate = CreateDocumentTemplate()
            };
            requiredDocumentsList.SetBinding(ListView.ItemsSourceProperty, new Binding("ListOfJobRequiredDocuments", BindingMode.TwoWay));
            requiredDocumentsList.SetBinding(VisualElement.HeightRequestProperty, "LVHeight");
            Grid.SetColumn(requiredDocumentsList, 1);
            Grid.SetRow(requiredDocumentsList, 1);
            requirementsGrid.Children.Add(requiredDocumentsList);
            detailGrid.Children.Add(requirementsGrid);

            var descriptionGrid = CreateAutoGrid(2, 1);
            descriptionGrid.Margin = new Thickness(0);
            descriptionGrid.Padding = new Thickness(0);
            descriptionGrid.RowSpacing = 0;
            descriptionGrid.VerticalOptions = LayoutOptions.FillAndExpand;
            descriptionGrid.HorizontalOptions = LayoutOptions.FillAndExpand;
            Grid.SetRow(descriptionGrid, 5);

            Edit = CreateIcon("", 14);
            Grid.SetColumn(Edit, 0);
            descriptionGrid.Children.Add(Edit);

            var descriptionLayout = CreateRowLayout(1, 0);
            descriptionLayout.Children.Add(CreateCaption("Description:"));
            descriptionGrid.Children.Add(descriptionLayout);

            var descriptionLabel = new Label { TextColor = Color.Black, FontSize = 13 };
            descriptionLabel.SetBinding(Label.TextProperty, "JobDetail.Description");
            Grid.SetRow(descriptionLabel, 1);
            Grid.SetColumn(descriptionLabel, 1);
            descriptionGrid.Children.Add(descriptionLabel);
            detailGrid.Children.Add(descriptionGrid);

            var deadlineGrid = CreateAutoGrid(2, 0);
            deadlineGrid.VerticalOptions = LayoutOptions.FillAndExpand;
            deadlineGrid.HorizontalOptions = LayoutOptions.FillAndExpand;
            deadlineGrid.Margin = new Thickness(0, 10, 0, 0);
            deadlineGrid.RowSpacing = 0;
            Grid.SetRow(deadlineGrid, 6);

            Clock = CreateIcon("", 14);
            Grid.SetColumn(Clock, 0);
            deadlineGrid.Children.Add(Clock);

            var deadlineLayout = CreateRowLayout(1, 0);
            deadlineLayout.Children.Add(CreateCaption("Application Deadline: "));
            var deadlineLabel = new Label { TextColor = Color.Black, FontSize = 13 };
            deadlineLabel.SetBinding(Label.TextProperty, "ApplicantDeadline");
            deadlineLayout.Children.Add(deadlineLabel);
            deadlineGrid.Children.Add(deadlineLayout);
            detailGrid.Children.Add(deadlineGrid);

            var statusGrid = CreateAutoGrid(2, 0);
            statusGrid.VerticalOptions = LayoutOptions.FillAndExpand;
            statusGrid.HorizontalOptions = LayoutOptions.FillAndExpand;
            statusGrid.Margin = new Thickness(0, 10, 0, 0);
            statusGrid.SetBinding(VisualElement.IsVisibleProperty, "IsFromApplicationJob");
            Grid.SetRow(statusGrid, 7);

            Status = CreateIcon("", 14);
            Grid.SetColumn(Status, 0);
            statusGrid.Children.Add(Status);

            var statusLayout = CreateRowLayout(1, 0);
            statusLayout.Children.Add(CreateCaption("Application Status: "));
            var statusLabel = new Label { TextColor = Color.Black, FontSize = 13 };
            statusLabel.SetBinding(Label.TextProperty, new Binding("JobDetail.Status", stringFormat: "{0:dd.MM.yyyy}"));
            statusLayout.Children.Add(statusLabel);
            statusGrid.Children.Add(statusLayout);
            detailGrid.Children.Add(statusGrid);

            var disclaimerGrid = CreateAutoGrid(2, 1);

            information_Circle = new Icon
            {
                FontSize = 16,
                Margin = new Thickness(0, 0, 5, 0),
                HorizontalOptions = LayoutOptions.FillAndExpand,
                VerticalOptions = LayoutOptions.FillAndExpand,
                TextColor = Color.FromHex("#B20000"),
                HorizontalTextAlignment = TextAlignment.Start,
                FontAttributes = FontAttributes.Bold,
                Text = "",
                BackgroundColor = Color.Transparent
            };
            Grid.SetColumn(information_Circle, 0);
            Grid.SetRow(information_Circle, 0);
            var informationCircleTap = new TapGestureRecognizer();
            informationCircleTap.Tapped += OnShowInformationCircle_Tapped;
            information_Circle.GestureRecognizers.Add(informationCircleTap);
            disclaimerGrid.Children.Add(information_Circle);

            var disclaimerLabel = new MultiLineLabel
            {
                Text = "Your registered information does not meet the above requirements. Please update your information to apply this job post.",
                LineBreakMode = LineBreakMode.CharacterWrap,
                HorizontalOptions = LayoutOptions.FillAndExpand,
                TextColor = Color.FromHex("#B20000"),
                FontSize = 12
            };
            Grid.SetColumn(disclaimerLabel, 1);
            Grid.SetRow(disclaimerLabel, 0);
            disclaimerGrid.Children.Add(disclaimerLabel);

            ShowRequiredLabel = new Label { FontSize = 12, TextColor = Color.FromHex("#B20000"), IsVisible = false };
            disclaimerGrid.RowDefinitions.Add(new RowDefinition { Height = GridLength.Auto });
            Grid.SetColumn(ShowRequiredLabel, 1);
            Grid.SetRow(ShowRequiredLabel, 1);
            disclaimerGrid.Children.Add(ShowRequiredLabel);

            var disclaimerFrame = new DroidFrameOutline
            {
                CornerRadius = 10f,
                BackgroundColor = Color.Transparent,
                OutlineColor = Color.FromHex("#B20000"),
                HasShadow = false,
                Padding = new Thickness(5),
                Margin = new Thickness(0, 15, 0, 0),
                Content = disclaimerGrid
            };
            disclaimerFrame.SetBinding(VisualElement.IsVisibleProperty, "CannotApplyDisclaimer");
            Grid.SetRow(disclaimerFrame, 8);
            detailGrid.Children.Add(disclaimerFrame);

            detailGrid.Children.Add(CreateActionButton("Apply Now", "IsApplyButtonVisible", "ApplyCommand"));
            detailGrid.Children.Add(CreateActionButton("Withdraw Application", "IsWithdrawButtonVisible", "WithdrawCommand"));

            var bottomSpacer = new StackLayout { HeightRequest = 50 };
            Grid.SetRow(bottomSpacer, 10);
            detailGrid.Children.Add(bottomSpacer);

            var scrollView = new ScrollView
            {
                VerticalOptions = LayoutOptions.FillAndExpand,
                Content = detailGrid
            };
            scrollView.SetBinding(VisualElement.IsVisibleProperty, "IsRecordVisible");

            var rootGrid = new Grid();
            rootGrid.Children.Add(noRecordLabel);
            rootGrid.Children.Add(scrollView);
            Content = rootGrid;
        }

        /// <summary>
        /// Every column and row gets Auto size; passing 0 leaves that dimension undefined, so
        /// children share the single implicit cell. Example: CreateAutoGrid(2, 0) gives two auto
        /// columns and one implicit row.
        /// </summary>
        private static Grid CreateAutoGrid(int columns, int rows)
        {
            var grid = new Grid();
            for (int i = 0; i < columns; i++)
                grid.ColumnDefinitions.Add(new ColumnDefinition { Width = GridLength.Auto });
            for (int i = 0; i < rows; i++)
                grid.RowDefinitions.Add(new RowDefinition { Height = GridLength.Auto });
            return grid;
        }

        /// <summary>
        /// Puts a horizontal stack in one grid cell so that a caption and its value label read as a
        /// single line.
        /// </summary>
        private static StackLayout CreateRowLayout(int column, int row)
        {
            var layout = new StackLayout
            {
                Orientation = StackOrientation.Horizontal,
                HorizontalOptions = LayoutOptions.FillAndExpand
            };
            Grid.SetColumn(layout, column);
            Grid.SetRow(layout, row);
            return layout;
        }

        /// <summary>
        /// Every section caption uses this bold black 13-point style, the same size as the value
        /// labels beside it.
        /// </summary>
        private static Label CreateCaption(string text)
        {
            return new Label
            {
                Text = text,
                FontSize = 13,
                TextColor = Color.Black,
                FontAttributes = FontAttributes.Bold
            };
        }

        /// <summary>
        /// Common look for the row icons. When a caller assigns ButtonWithIconStyle afterwards, the
        /// values set here keep precedence over that style's setters.
        /// </summary>
        private static Icon CreateIcon(string glyph, double fontSize)
        {
            return new Icon
            {
                Text = glyph,
                BackgroundColor = Color.Transparent,
                HorizontalOptions = LayoutOptions.Start,
                FontSize = fontSize,
                TextColor = Color.Black,
                FontAttributes = FontAttributes.Bold
            };
        }

        /// <summary>
        /// Both action buttons go to row 9 of the detail grid, so their visibility bindings must
        /// keep them from showing together.
        /// </summary>
        private static UXDivers.Artina.Shared.Button CreateActionButton(string text, string visibilityPath, string commandPath)
        {
            // Margin and width resolve by idiom and platform. For example, an Android phone gets a
            // top margin of 10 and a width of 320, and an iOS tablet gets 20 and 420.
            var button = new UXDivers.Artina.Shared.Button
            {
                HorizontalOptions = LayoutOptions.Center,
                VerticalOptions = LayoutOptions.End,
                FontFamily = "Calibri Regular",
                FontSize = 16,
                BorderRadius = 20,
                IsEnabled = true,
                Text = text,
                Margin = new OnIdiom<Thickness>
                {
                    Tablet = new OnPlatform<Thickness>
                    {
                        iOS = new Thickness(0, 20, 0, 0),
                        Android = new Thickness(0, 20, 0, 0),
                        WinPhone = new Thickness(0, 0, 0, 0)
                    },
                    Phone = new OnPlatform<Thickness>
                    {
                        iOS = new Thickness(0, 10, 0, 0),
                        Android = new Thickness(0, 10, 0, 0),
                        WinPhone = new Thickness(0, 0, 0, 0)
                    }
                },
                WidthRequest = new OnIdiom<double> { Phone = 320, Tablet = 420 }
            };
            // Both paths resolve against the binding context that the button inherits from the
            // page, so the view model must expose the named flag and command.
            button.SetBinding(VisualElement.IsVisibleProperty, visibilityPath);
            button.SetBinding(Xamarin.Forms.Button.CommandProperty, commandPath);
            // Two triggers on IsEnabled swap colours: disabled gives a darker blue background with
            // pale text, enabled a bright blue with white text.
            button.Triggers.Add(CreateEnabledTrigger(false, "#0046AD", "#638BC6"));
            button.Triggers.Add(CreateEnabledTrigger(true, "#0076FF", "#FFFFFF"));
            Grid.SetRow(button, 9);
            return button;
        }

        /// <summary>
        /// A property trigger applies its setters only while IsEnabled equals the given value and
        /// reverts them otherwise, so each pair of triggers covers both states.
        /// </summary>
        private static Trigger CreateEnabledTrigger(bool isEnabled, string backgroundColor, string textColor)
        {
            var trigger = new Trigger(typeof(Xamarin.Forms.Button))
            {
                Property = VisualElement.IsEnabledProperty,
                Value = isEnabled
            };
            trigger.Setters.Add(new Setter { Property = VisualElement.BackgroundColorProperty, Value = Color.FromHex(backgroundColor) });
            trigger.Setters.Add(new Setter { Property = Xamarin.Forms.Button.TextColorProperty, Value = Color.FromHex(textColor) });
            return trigger;
        }

    
        /// <summary>
        /// Returning true consumes the press, so the platform does not pop the page itself. The
        /// binding context must be a JobDetailViewModel; otherwise the as-cast yields null and the
        /// call throws.
        /// </summary>
        protected override bool OnBackButtonPressed()
        {
            // The view model goes back with the user context it received.
            (BindingContext as JobDetailViewModel).BackCommand.Execute();
            return true;
        }
        
      
        /// <summary>
        /// Flips the required-info note and sets its text from the translation each time.
        /// </summary>
        private void OnShowInformationCircle_Tapped(object sender, EventArgs args)
        {
            ShowRequiredLabel.IsVisible = !ShowRequiredLabel.IsVisible;

            ShowRequiredLabel.Text = UIHelpers.GetTranslation("have_required_vessel_experience");
        }

        /// <summary>
        /// Builds one cell per required document. Each bound item must expose DocumentName and
        /// DocumentColor.
        /// </summary>
        DataTemplate CreateDocumentTemplate()
        {
            // The factory runs for each realized cell, so every row gets its own labels bound to
            // that row's item.
            return new DataTemplate(() =>
            {
                var bullet = new Label
                {
                    Text = "•",
                    FontSize = 14,
                    TextColor = Color.Black,
                    HorizontalTextAlignment = TextAlignment.Start
                };

                var documentName = new MultiLineLabel
                {
                    FontSize = 13,
                    LineBreakMode = LineBreakMode.WordWrap
                };
                documentName.SetBinding(Label.TextProperty, "DocumentName");
                documentName.SetBinding(Label.TextColorProperty, "DocumentColor", BindingMode.TwoWay);

                var documentLayout = new StackLayout
                {
                    Orientation = StackOrientation.Vertical
                };
                documentLayout.Children.Add(documentName);

                // The bullet and the name sit in separate columns of a horizontal row, so a
                // wrapped name stays indented under its first line. The right margin keeps the
                // text from reaching the edge.
                var row = new StackLayout
                {
                    Orientation = StackOrientation.Horizontal,
                    HorizontalOptions = LayoutOptions.FillAndExpand,
                    Padding = new Thickness(0),
                    Margin = new Thickness(0, 0, 40, 0)
                };
                // The bullet is added first, which keeps it to the left of the name.
                row.Children.Add(bullet);
                row.Children.Add(documentLayout);

                // Disabled so rows cannot be selected. The list only displays documents.
                return new CustomViewCellRenderer
                {
                    IsEnabled = false,
                    View = row
                };
            });
        }
    }
}
