/*
 * Builds a profile page of basic personal details bound to a view model: names are read-only
 * labels, birth place and social ID are editable, and nationality, marital status, sex and birth
 * date use invisible pickers. Tap recognizers and picker Unfocused events call handlers on this
 * partial class, and floating buttons run BackCommand and SaveCommand.
 */
using MelviRix.Behaviours;
using MelviRix.CustomControls.ButtonControl;
using MelviRix.CustomControls.EntryControl;
using MelviRix.CustomControls.Picker;
using MelviRix.Helpers;
using Prism.Behaviors;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace MelviRix.Views.Profile.BasicInformationView
{
	public partial class BasicInformationEditView : global::Xamarin.Forms.ContentPage
	{
#pragma warning disable 0169, 0649
		
		/// <summary>
		/// Stays invisible; its SelectedItem and SelectedIndex bind two-way to the view model.
		/// </summary>
		private global::MelviRix.CustomControls.Picker.PickerLanguage NationalityPicker;
		
		private global::MelviRix.CustomControls.Picker.PickerLanguage MaritalStatusPicker;
		
		private global::MelviRix.CustomControls.Picker.PickerLanguage SexesPicker;
		
		private global::Xamarin.Forms.DatePicker DatePicker;
		
		private global::Xamarin.Forms.BoxView lineLastName;
		
		private global::Xamarin.Forms.BoxView lineFirstName;
		
		private global::Xamarin.Forms.Label lblNationality;
		
		private global::Xamarin.Forms.TapGestureRecognizer stackMaritalTap;
		
		private global::Xamarin.Forms.Label lblMaritalIcon;
		
		private global::Xamarin.Forms.Label lblBirthDate;
		
		private global::Xamarin.Forms.Label lblBirthDateIcon;
		
		private global::Xamarin.Forms.TapGestureRecognizer stackSexTap;
		
		private global::Xamarin.Forms.Label lblSexesIcon;
		
		private global::MelviRix.CustomControls.EntryControl.NumericEntry entrySSID;
		
		private global::Xamarin.Forms.BoxView lineSSID;
		
		/// <summary>
		/// Shown only while IsSSIDError is true; lineSSID takes its color from SSIDColor.
		/// </summary>
		private global::Xamarin.Forms.Label lblSSIDError;
		#pragma warning restore 0169, 0649
		[global::System.CodeDom.Compiler.GeneratedCode("Xamarin.Forms.Build.Tasks.XamlG", "0.0.0.0")]
		private void InitializeComponent() {
			var dividerColor = new Color(0.5568627715110779, 0.5568627715110779, 0.5568627715110779, 1d);

			ControlTemplate = (ControlTemplate)Application.Current.Resources["NavigationBarNoBackTemplate"];

			var rootGrid = new Grid();

			var scrollView = new ScrollView
			{
				Padding = new Thickness(0d),
				Margin = new Thickness(0d),
				HorizontalOptions = LayoutOptions.FillAndExpand,
				VerticalOptions = LayoutOptions.FillAndExpand
			};

			var contentGrid = new Grid
			{
				HorizontalOptions = LayoutOptions.FillAndExpand,
				VerticalOptions = LayoutOptions.FillAndExpand
			};

			var stackContainerBasicInfo = new StackLayout
			{
				Margin = new Thickness(15d, 15d, 15d, 80d),
				Padding = new Thickness(0d),
				Orientation = StackOrientation.Vertical
			};
			stackContainerBasicInfo.SetBinding(VisualElement.IsVisibleProperty, "NoRecordIsVisible");

			// Hidden pickers opened from the tap areas below
			NationalityPicker = new PickerLanguage();
			NationalityPicker.SetBinding(Picker.ItemsSourceProperty, "Nationalities");
			NationalityPicker.IsVisible = false;
			NationalityPicker.Unfocused += NationalityPicker_Unfocused;
			NationalityPicker.SetBinding(Picker.SelectedItemProperty, "SelectedNationality", BindingMode.TwoWay);
			NationalityPicker.SetBinding(Picker.SelectedIndexProperty, "SelectedNationalityIndex", BindingMode.TwoWay);
			NationalityPicker.ItemDisplayBinding = new Binding("CountryName");
			stackContainerBasicInfo.Children.Add(NationalityPicker);

			MaritalStatusPicker = new PickerLanguage();
			MaritalStatusPicker.SetBinding(Picker.ItemsSourceProperty, "MaritalStatuses");
			MaritalStatusPicker.IsVisible = false;
			MaritalStatusPicker.Unfocused += MaritalStatusPicker_Unfocused;
			MaritalStatusPicker.SetBinding(Picker.SelectedItemProperty, "SelectedMaritalStatus", BindingMode.TwoWay);
			MaritalStatusPicker.SetBinding(Picker.SelectedIndexProperty, "SelectedMaritalStatusIndex", BindingMode.TwoWay);
			MaritalStatusPicker.ItemDisplayBinding = new Binding("MaritalStatusName");
			stackContainerBasicInfo.Children.Add(MaritalStatusPicker);

			SexesPicker = new PickerLanguage();
			SexesPicker.SetBinding(Picker.ItemsSourceProperty, "Sexes");
			SexesPicker.IsVisible = false;
			SexesPicker.Unfocused += SexesPicker_Unfocused;
			SexesPicker.SetBinding(Picker.SelectedItemProperty, "SelectedSex", BindingMode.TwoWay);
			SexesPicker.SetBinding(Picker.SelectedIndexProperty, "SelectedSexIndex", BindingMode.TwoWay);
			SexesPicker.ItemDisplayBinding = new Binding("SexName");
			stackContainerBasicInfo.Children.Add(SexesPicker);

			DatePicker = new DatePicker();
			DatePicker.IsVisible = false;
			DatePicker.SetBinding(global::Xamarin.Forms.DatePicker.DateProperty, "BirthDate");
			DatePicker.Unfocused += DatePicker_Unfocused;
			stackContainerBasicInfo.Children.Add(DatePicker);

			// Last name
			var stackLastName = new StackLayout
			{
				HorizontalOptions = LayoutOptions.FillAndExpand,
				Orientation = StackOrientation.Vertical
			};
			var txtLastName = new Label
			{
				Text = (string)((IMarkupExtension)new TranslateExtension { Text = "BASIC_INFORMATION_LABEL_001" }).ProvideValue(null),
				FontSize = 14d,
				Margin = new Thickness(0d, 15d, 0d, 0d)
			};
			stackLastName.Children.Add(txtLastName);
			var txtLastNameInput = new Label
			{
				TextColor = Color.LightGray,
				FontSize = 18d,
				LineBreakMode = LineBreakMode.CharacterWrap
			};
			txtLastNameInput.SetBinding(Label.TextProperty, "GeneralInfo.LastName");
			stackLastName.Children.Add(txtLastNameInput);
			lineLastName = new BoxView { Color = dividerColor, HeightRequest = 1d };
			stackLastName.Children.Add(lineLastName);
			stackContainerBasicInfo.Children.Add(stackLastName);

			// First name
			var stackFirstName = new StackLayout
			{
				HorizontalOptions = LayoutOptions.FillAndExpand,
				Orientation = StackOrientation.Vertical,
				Margin = new Thickness(0d)
			};
			var txtFirstName = new Label
			{
				Text = (string)((IMarkupExtension)new TranslateExtension { Text = "BASIC_INFORMATION_LABEL_002" }).ProvideValue(null),
				FontSize = 14d
			};
			stackFirstName.Children.Add(txtFirstName);
			var txtFirstNameInput = new Label
			{
				TextColor = Color.LightGray,
				FontSize = 18d,
				LineBreakMode = LineBreakMode.CharacterWrap
			};
			txtFirstNameInput.SetBinding(Label.TextProperty, "GeneralInfo.FirstName");
			stackFirstName.Children.Add(txtFirstNameInput);
			lineFirstName = new BoxView { Color = dividerColor, HeightRequest = 1d };
			stackFirstName.Children.Add(lineFirstName);
			stackContainerBasicInfo.Children.Add(stackFirstName);

			// Middle name
			var stackMiddleName = new StackLayout
			{
				HorizontalOptions = LayoutOptions.FillAndExpand,
				Orientation = StackOrientation.Vertical,
				Margin = new Thickness(0d, 15d, 0d, 0d)
			};
			var txtMiddleName = new Label
			{
				Text = (string)((IMarkupExtension)new TranslateExtension { Text = "BASIC_INFORMATION_LABEL_003" }).ProvideValue(null),
				FontSize = 14d,
				Margin = new Thickness(0d)
			};
			stackMiddleName.Children.Add(txtMiddleName);
			var txtMiddleNameInput = new Label
			{
				TextColor = Color.LightGray,
				FontSize = 18d,
				LineBreakMode = LineBreakMode.CharacterWrap
			};
			txtMiddleNameInput.SetBinding(Label.TextProperty, "GeneralInfo.MiddleName");
			stackMiddleName.Children.Add(txtMiddleNameInput);
			stackMiddleName.Children.Add(new BoxView { Color = dividerColor, HeightRequest = 1d });
			stackContainerBasicInfo.Children.Add(stackMiddleName);

			// Nationality
			var stackNationality = new StackLayout
			{
				HorizontalOptions = LayoutOptions.FillAndExpand,
				Orientation = StackOrientation.Vertical,
				Margin = new Thickness(0d, 15d, 5d, 0d)
			};
			var txtNationality = new Label
			{
				Text = (string)((IMarkupExtension)new TranslateExtension { Text = "BASIC_INFORMATION_LABEL_004" }).ProvideValue(null),
				FontSize = 14d
			};
			stackNationality.Children.Add(txtNationality);
			var gridNationality = new Grid();
			gridNationality.ColumnDefinitions.Add(new ColumnDefinition { Width = GridLength.Star });
			gridNationality.ColumnDefinitions.Add(new ColumnDefinition { Width = GridLength.Auto });
			lblNationality = new Label
			{
				TextColor = Color.LightGray,
				FontSize = 18d,
				LineBreakMode = LineBreakMode.CharacterWrap
			};
			lblNationality.SetBinding(Label.TextProperty, "Nationality", BindingMode.TwoWay);
			Grid.SetColumn(lblNationality, 0);
			gridNationality.Children.Add(lblNationality);
			stackNationality.Children.Add(gridNationality);
			stackNationality.Children.Add(new BoxView { Color = dividerColor, HeightRequest = 1d });
			stackContainerBasicInfo.Children.Add(stackNationality);

			// Marital status
			var stackMarital = new StackLayout
			{
				HorizontalOptions = LayoutOptions.FillAndExpand,
				Orientation = StackOrientation.Vertical,
				Margin = new Thickness(0d, 15d, 5d, 0d)
			};
			stackMaritalTap = new TapGestureRecognizer();
			stackMaritalTap.Tapped += stackMaritalTap_Tapped;
			stackMarital.GestureRecognizers.Add(stackMaritalTap);
			var txtMaritalStatus = new Label
			{
				Text = (string)((IMarkupExtension)new TranslateExtension { Text = "BASIC_INFORMATION_LABEL_005" }).ProvideValue(null),
				FontSize = 14d
			};
			stackMarital.Children.Add(txtMaritalStatus);
			var gridMarital = new Grid();
			gridMarital.ColumnDefinitions.Add(new ColumnDefinition { Width = GridLength.Star });
			gridMarital.ColumnDefinitions.Add(new ColumnDefinition { Width = GridLength.Auto });
			var txtMaritalStatusInput = new Label
			{
				Margin = new Thickness(0d, 0d, 0d, 0d),
				TextColor = Color.Black,
				FontSize = 18d,
				LineBreakMode = LineBreakMode.CharacterWrap
			};
			txtMaritalStatusInput.SetBinding(Label.TextProperty, "MaritalStatus", BindingMode.TwoWay);
			Grid.SetColumn(txtMaritalStatusInput, 0);
			gridMarital.Children.Add(txtMaritalStatusInput);
			lblMaritalIcon = new Label();
			lblMaritalIcon.SetBinding(Label.TextProperty, "Icon");
			lblMaritalIcon.Style = (Style)Application.Current.Resources["ButtonWithIconStyle"];
			lblMaritalIcon.BackgroundColor = Color.Transparent;
			lblMaritalIcon.FontSize = 16d;
			lblMaritalIcon.Margin = new Thickness(0d);
			lblMaritalIcon.TextColor = Color.Black;
			Grid.SetColumn(lblMaritalIcon, 1);
			lblMaritalIcon.HorizontalOptions = LayoutOptions.EndAndExpand;
			lblMaritalIcon.VerticalOptions = LayoutOptions.Center;
			gridMarital.Children.Add(lblMaritalIcon);
			stackMarital.Children.Add(gridMarital);
			stackMarital.Children.Add(new BoxView { Color = dividerColor, HeightRequest = 1d });
			stackContainerBasicInfo.Children.Add(stackMarital);

			// Birth place
			var stackBirthPlace = new StackLayout
			{
				HorizontalOptions = LayoutOptions.FillAndExpand,
				Orientation = StackOrientation.Vertical,
				Margin = new Thickness(0d, 15d, 0d, 0d)
			};
			var txtBirthPlace = new Label
			{
				Text = (string)((IMarkupExtension)new TranslateExtension { Text = "BASIC_INFORMATION_LABEL_006" }).ProvideValue(null),
				FontSize = 14d,
				Margin = new Thickness(0d)
			};
			stackBirthPlace.Children.Add(txtBirthPlace);
			var entryBirthPlace = new NoPaddingEntry { FontSize = 18d };
			entryBirthPlace.SetBinding(Entry.TextProperty, "GeneralInfo.BirthPlace");
			var entryBirthPlaceMaxLength = new EntryMaxLengthBehaviour();
			entryBirthPlaceMaxLength.SetValue(EntryMaxLengthBehaviour.PinMaxLengthProperty, 30);
			entryBirthPlace.Behaviors.Add(entryBirthPlaceMaxLength);
			stackBirthPlace.Children.Add(entryBirthPlace);
			stackBirthPlace.Children.Add(new BoxView { Color = dividerColor, HeightRequest = 1d });
			stackContainerBasicInfo.Children.Add(stackBirthPlace);

			// Birth date
			var stackBirthDate = new StackLayout
			{
				HorizontalOptions = LayoutOptions.FillAndExpand,
				Orientation = StackOrientation.Vertical,
				Margin = new Thickness(0d, 15d, 5d, 0d)
			};
			Grid.SetColumn(stackBirthDate, 0);
			var txtBirthDate = new Label
			{
				Text = (string)((IMarkupExtension)new TranslateExtension { Text = "BASIC_INFORMATION_LABEL_007" }).ProvideValue(null),
				FontSize = 14d,
				Margin = new Thickness(0d)
			};
			stackBirthDate.Children.Add(txtBirthDate);
			var gridBirthDate = new Grid();
			gridBirthDate.ColumnDefinitions.Add(new ColumnDefinition { Width = GridLength.Star });
			gridBirthDate.ColumnDefinitions.Add(new ColumnDefinition { Width = GridLength.Auto });
			lblBirthDate = new Label { FontSize = 18d, TextColor = Color.LightGray };
			Grid.SetColumn(lblBirthDate, 0);
			lblBirthDate.SetBinding(Label.TextProperty, "UserBirthDate", BindingMode.TwoWay);
			gridBirthDate.Children.Add(lblBirthDate);
			lblBirthDateIcon = new Label();
			lblBirthDateIcon.SetBinding(Label.TextProperty, "CalendarIcon");
			lblBirthDateIcon.Style = (Style)Application.Current.Resources["ButtonWithIconStyle"];
			lblBirthDateIcon.BackgroundColor = Color.Transparent;
			lblBirthDateIcon.FontSize = 20d;
			lblBirthDateIcon.Margin = new Thickness(0d);
			lblBirthDateIcon.TextColor = Color.Black;
			Grid.SetColumn(lblBirthDateIcon, 1);
			lblBirthDateIcon.HorizontalOptions = LayoutOptions.EndAndExpand;
			lblBirthDateIcon.VerticalOptions = LayoutOptions.Center;
			gridBirthDate.Children.Add(lblBirthDateIcon);
			stackBirthDate.Children.Add(gridBirthDate);
			stackBirthDate.Children.Add(new BoxView { Color = dividerColor, HeightRequest = 1d });
			stackContainerBasicInfo.Children.Add(stackBirthDate);

			// Sex
			var stackSexes = new StackLayout
			{
				HorizontalOptions = LayoutOptions.FillAndExpand,
				Orientation = StackOrientation.Vertical,
				Margin = new Thickness(0d, 15d, 5d, 0d)
			};
			Grid.SetColumn(stackSexes, 1);
			stackSexTap = new TapGestureRecognizer();
			stackSexTap.Tapped += stackSexTap_Tapped;
			stackSexes.GestureRecognizers.Add(stackSexTap);
			var txtSex = new Label
			{
				Text = (string)((IMarkupExtension)new TranslateExtension { Text = "BASIC_INFORMATION_LABEL_008" }).ProvideValue(null),
				FontSize = 14d,
				Margin = new Thickness(0d)
			};
			stackSexes.Children.Add(txtSex);
			var gridSexes = new Grid();
			gridSexes.ColumnDefinitions.Add(new ColumnDefinition { Width = GridLength.Star });
			gridSexes.ColumnDefinitions.Add(new ColumnDefinition { Width = GridLength.Auto });
			var txtSexInput = new Label
			{
				TextColor = Color.Black,
				FontSize = 18d,
				LineBreakMode = LineBreakMode.CharacterWrap
			};
			txtSexInput.SetBinding(Label.TextProperty, "Sex", BindingMode.TwoWay);
			Grid.SetColumn(txtSexInput, 0);
			gridSexes.Children.Add(txtSexInput);
			lblSexesIcon = new Label();
			lblSexesIcon.SetBinding(Label.TextProperty, "Icon");
			lblSexesIcon.Style = (Style)Application.Current.Resources["ButtonWithIconStyle"];
			lblSexesIcon.BackgroundColor = Color.Transparent;
			lblSexesIcon.FontSize = 16d;
			lblSexesIcon.Margin = new Thickness(0d);
			lblSexesIcon.TextColor = Color.Black;
			Grid.SetColumn(lblSexesIcon, 1);
			lblSexesIcon.HorizontalOptions = LayoutOptions.EndAndExpand;
			lblSexesIcon.VerticalOptions = LayoutOptions.Center;
			gridSexes.Children.Add(lblSexesIcon);
			stackSexes.Children.Add(gridSexes);
			stackSexes.Children.Add(new BoxView { Color = dividerColor, HeightRequest = 1d });
			stackContainerBasicInfo.Children.Add(stackSexes);

			// Social security ID, shown for applicants only
			var stackSSID = new StackLayout
			{
				HorizontalOptions = LayoutOptions.FillAndExpand,
				Orientation = StackOrientation.Vertical
			};
			stackSSID.SetBinding(VisualElement.IsVisibleProperty, "IsApplicant");
			var txtSSID = new Label
			{
				Text = "Social Security ID:",
				FontSize = 14d,
				Margin = new Thickness(0d, 15d, 0d, 0d)
			};
			stackSSID.Children.Add(txtSSID);
			entrySSID = new NumericEntry { FontSize = 18d };
			entrySSID.SetBinding(Entry.TextProperty, "GeneralInfo.SSID");
			var entrySSIDChange = new EventToCommandBehavior();
			entrySSIDChange.SetBinding(EventToCommandBehavior.CommandProperty, "entrySSIDTextChangedCommand");
			entrySSIDChange.SetValue(EventToCommandBehavior.EventNameProperty, "PropertyChanged");
			entrySSID.Behaviors.Add(entrySSIDChange);
			stackSSID.Children.Add(entrySSID);
			lineSSID = new BoxView { HeightRequest = 1d };
			lineSSID.SetBinding(BoxView.ColorProperty, "SSIDColor");
			stackSSID.Children.Add(lineSSID);
			lblSSIDError = new Label
			{
				TextColor = Color.Red,
				BackgroundColor = Color.White,
				FontSize = 12d,
				HorizontalTextAlignment = TextAlignment.Start,
				HorizontalOptions = LayoutOptions.FillAndExpand
			};
			lblSSIDError.SetBinding(VisualElement.IsVisibleProperty, "IsSSIDError");
			lblSSIDError.SetBinding(Label.TextProperty, "lblSSIDError");
			stackSSID.Children.Add(lblSSIDError);
			stackContainerBasicInfo.Children.Add(stackSSID);

			contentGrid.Children.Add(stackContainerBasicInfo);
			scrollView.Content = contentGrid;
			rootGrid.Children.Add(scrollView);

			// Floating action buttons
			var stackFloatingActionButton = new StackLayout
			{
				Orientation = StackOrientation.Horizontal,
				HorizontalOptions = LayoutOptions.End,
				VerticalOptions = LayoutOptions.End,
				Spacing = 0d,
				Margin = new Thickness(15d),
				IsVisible = true
			};

			var closeButton = new FloatingActionButton();
			closeButton.SetValue(FloatingActionButton.DiameterProperty, 60d);
			closeButton.SetValue(FloatingActionButton.IconSizeProperty, 30d);
			closeButton.SetValue(FloatingActionButton.ButtonMarginProperty, new Thickness(0d));
			closeButton.SetValue(FloatingActionButton.IconBackgroundColorProperty, new Color(0.46666666865348816, 0.46666666865348816, 0.46666666865348816, 1d));
			closeButton.SetValue(FloatingActionButton.IconColorProperty, Color.White);
			closeButton.SetValue(FloatingActionButton.IconProperty, "Close");
			closeButton.SetBinding(FloatingActionButton.CommandProperty, "BackCommand");
			stackFloatingActionButton.Children.Add(closeButton);

			var saveButton = new FloatingActionButton();
			saveButton.SetValue(FloatingActionButton.DiameterProperty, 60d);
			saveButton.SetValue(FloatingActionButton.IconSizeProperty, 30d);
			saveButton.SetValue(FloatingActionButton.ButtonMarginProperty, new Thickness(5d, 0d, 0d, 0d));
			saveButton.SetValue(FloatingActionButton.IconBackgroundColorProperty, new Color(0.04313725605607033, 0.250980406999588, 0.5411764979362488, 1d));
			saveButton.SetValue(FloatingActionButton.IconColorProperty, Color.White);
			saveButton.SetValue(FloatingActionButton.IconProperty, "Check");
			saveButton.SetBinding(FloatingActionButton.CommandProperty, "SaveCommand");
			stackFloatingActionButton.Children.Add(saveButton);

			rootGrid.Children.Add(stackFloatingActionButton);

			Content = rootGrid;
		}
	}
}
