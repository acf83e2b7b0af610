/*
 * Builds an address-editing page entirely in code: four text entries and five tap-to-pick rows
 * stacked in a scrolling form, with close and save floating buttons laid over its bottom-right
 * corner. Values, error flags, visibility and commands are all bound by property path, so the page
 * shows no data until a BindingContext exposing those paths is assigned. InitializeComponent calls
 * the static helpers in order, each building one kind of control, and keeps every picker row and
 * its labels in fields. Most titles come from translation keys and the template, style and font
 * from application resources, so both must be available when the constructor runs.
 */
using Xamarin.Forms;
using Xamarin.Forms.Xaml;
using MelviRix.Helpers;
using MelviRix.CustomControls.EntryControl;
using MelviRix.CustomControls.ButtonControl;


namespace MelviRix.Views.Profile
{
	public partial class EditAddressInformation : ContentPage
	{
		/// <summary>
		/// Glyph code that only renders as an icon with the IconsFontFamily5 font applied in
		/// CreateSelectionStack.
		/// </summary>
		private const string SelectionIcon = "\uF110";

		/// <summary>
		/// Each picker row keeps its outer stack, value label and icon label, all filled through
		/// the out parameters of CreateSelectionStack.
		/// </summary>
		private StackLayout stackHomeCountry;
		private Label lblHomeCountry;
		private Label lblHomeCountryIcon;
		private StackLayout stackClosestAirportCountry;
		private Label lblClosestAirportCountry;
		private Label lblClosestAirportCountryIcon;
		private StackLayout stackClosestAirport;
		private Label lblClosestAirport;
		private Label lblClosestAirportIcon;
		private StackLayout stackAlternateAirportCountry;
		private Label lblAlternateAirportCountry;
		private Label lblAlternateAirportCountryIcon;
		private StackLayout stackAlternateAirport;
		private Label lblAlternateAirport;
		private Label lblAlternateAirportIcon;

		public EditAddressInformation()
		{
			// Runs the code-built layout below, so translations and application resources are read
			// here, at construction.
			InitializeComponent();
		}

		/// <summary>
		/// Builds the layout in code. Fields appear in the order they are added to formStack, and
		/// all bindings resolve once a BindingContext is assigned.
		/// </summary>
		private void InitializeComponent()
		{
			ControlTemplate = (ControlTemplate)GetStaticResource("NavigationBarNoBackTemplate");

			var formStack = new StackLayout
			{
				Margin = new Thickness(15, 15, 15, 80),
				Padding = new Thickness(0),
				Orientation = StackOrientation.Vertical
			};
			formStack.SetBinding(VisualElement.IsVisibleProperty, "NoRecordIsVisible");

			var streetEntry = CreateEntryView("StreetAddress", "IsStreetAddressError", true);
			streetEntry.SetValue(CustomEntryView.IndicatorTextProperty, "Please enter a Street Address.");
			streetEntry.TitleText = Translate("ADDRESS_INFORMATION_LABEL_001");
			formStack.Children.Add(CreateEntryStack(new Thickness(0), streetEntry));

			var cityEntry = CreateEntryView("City", "IsCityError", true);
			cityEntry.SetValue(CustomEntryView.IndicatorTextProperty, "Please enter a City.");
			cityEntry.TitleText = Translate("ADDRESS_INFORMATION_LABEL_002");
			formStack.Children.Add(CreateEntryStack(new Thickness(0, 15, 0, 0), cityEntry));

			var postalEntry = CreateEntryView("ZipCode", "IsZipCodeError", false);
			postalEntry.SetBinding(CustomEntryView.IndicatorTextProperty, "PostalLabelError");
			postalEntry.SetBinding(CustomEntryView.TitleTextProperty, "PostalLabel");
			formStack.Children.Add(CreateEntryStack(new Thickness(0, 15, 0, 0), postalEntry));

			var municipalityEntry = CreateEntryView("Municipality", "IsMunicipalityError", false);
			municipalityEntry.SetValue(CustomEntryView.IndicatorTextProperty, "Please enter a municipality");
			municipalityEntry.TitleText = Translate("ADDRESS_INFORMATION_LABEL_003");
			formStack.Children.Add(CreateEntryStack(new Thickness(0, 15, 0, 0), municipalityEntry));

			stackHomeCountry = CreateSelectionStack("1", "CountryList", "ADDRESS_INFORMATION_LABEL_004",
				"SelectedCountry.CountryName", out lblHomeCountry, out lblHomeCountryIcon);
			formStack.Children.Add(stackHomeCountry);

			stackClosestAirportCountry = CreateSelectionStack("2", "ClosestAirportCountryList", "ADDRESS_INFORMATION_LABEL_011",
				"SelectedClosestAirportCountry.CountryName", out lblClosestAirportCountry, out lblClosestAirportCountryIcon);
			formStack.Children.Add(stackClosestAirportCountry);

			stackClosestAirport = CreateSelectionStack("3", "ClosestAirportList", "ADDRESS_INFORMATION_LABEL_005",
				"SelectedClosestAirport.AirportName", out lblClosestAirport, out lblClosestAirportIcon);
			lblClosestAirport.SetBinding(VisualElement.IsEnabledProperty, "IsEnableClosestAirport", BindingMode.TwoWay);
			lblClosestAirportIcon.SetBinding(VisualElement.IsEnabledProperty, "IsEnableClosestAirport", BindingMode.TwoWay);
			formStack.Children.Add(stackClosestAirport);

			stackAlternateAirportCountry = CreateSelectionStack("4", "AlternateAirportCountryList", "ADDRESS_INFORMATION_LABEL_012",
				"SelectedAlternateAirportCountry.CountryName", out lblAlternateAirportCountry, out lblAlternateAirportCountryIcon);
			formStack.Children.Add(stackAlternateAirportCountry);

			stackAlternateAirport = CreateSelectionStack("5", "AlternateAirportList", "ADDRESS_INFORMATION_LABEL_006",
				"SelectedAlternateAirport.AirportName", out lblAlternateAirport, out lblAlternateAirportIcon);
			lblAlternateAirport.SetBinding(VisualElement.IsEnabledProperty, "IsEnableAlternateAirport", BindingMode.TwoWay);
			lblAlternateAirportIcon.SetBinding(VisualElement.IsEnabledProperty, "IsEnableAlternateAirport", BindingMode.TwoWay);
			formStack.Children.Add(stackAlternateAirport);

			var spacerStack = new StackLayout
			{
				HorizontalOptions = LayoutOptions.FillAndExpand,
				Orientation = StackOrientation.Vertical,
				Margin = new Thickness(0, 10, 0, 0)
			};
			spacerStack.Children.Add(new Label
			{
				Text = " ",
				FontSize = 14
			});
			spacerStack.Children.Add(new Label
			{
				Text = " ",
				TextColor = Color.Black,
				FontAttributes = FontAttributes.Bold,
				FontSize = 18,
				LineBreakMode = LineBreakMode.CharacterWrap
			});
			formStack.Children.Add(spacerStack);

			var contentGrid = new Grid
			{
				HorizontalOptions = LayoutOptions.FillAndExpand,
				VerticalOptions = LayoutOptions.FillAndExpand
			};
			contentGrid.Children.Add(formStack);

			var scrollView = new ScrollView
			{
				Padding = new Thickness(0),
				Margin = new Thickness(0),
				HorizontalOptions = LayoutOptions.FillAndExpand,
				VerticalOptions = LayoutOptions.FillAndExpand,
				Content = contentGrid
			};

			var buttonStack = new StackLayout
			{
				Orientation = StackOrientation.Horizontal,
				HorizontalOptions = LayoutOptions.End,
				VerticalOptions = LayoutOptions.End,
				Spacing = 0,
				Margin = new Thickness(15)
			};
			buttonStack.SetBinding(VisualElement.IsVisibleProperty, "StackIsVisible");

			var backButton = CreateFloatingButton(new Thickness(0), Color.FromHex("#777777"), "Close");
			backButton.SetBinding(VisualElement.IsVisibleProperty, "IsBackVisible");
			backButton.SetBinding(FloatingActionButton.CommandProperty, "BackCommand");
			buttonStack.Children.Add(backButton);

			var saveButton = CreateFloatingButton(new Thickness(5, 0, 0, 0), Color.FromHex("#0B408A"), "Check");
			saveButton.SetBinding(FloatingActionButton.CommandProperty, "SaveAddressCommand");
			buttonStack.Children.Add(saveButton);

			var pageGrid = new Grid();
			pageGrid.Children.Add(scrollView);
			pageGrid.Children.Add(buttonStack);

			Content = pageGrid;
		}

		/// <summary>
		/// Binds the text two-way to entryPath and the error flag two-way to errorPath, so both the
		/// view model and the control can change either. Indicator text and title are left to the
		/// caller; for example the street field passes "StreetAddress", "IsStreetAddressError" and
		/// true, then sets its own message.
		/// </summary>
		private static CustomEntryView CreateEntryView(string entryPath, string errorPath, bool isRequired)
		{
			var entry = new CustomEntryView();
			entry.SetValue(CustomEntryView.IndicatorBackgroundColorProperty, Color.White);
			entry.SetValue(CustomEntryView.IndicatorTextColorProperty, Color.Red);
			entry.SetValue(CustomEntryView.PlaceholderTextProperty, "");
			entry.SetValue(CustomEntryView.PlaceholderTextColorProperty, Color.Gray);
			entry.SetValue(CustomEntryView.TitleTextColorProperty, Color.Black);
			entry.SetBinding(CustomEntryView.EntryTextProperty, entryPath, BindingMode.TwoWay);
			entry.SetValue(CustomEntryView.EntryTextColorProperty, Color.Black);
			entry.SetBinding(CustomEntryView.IsErrorProperty, errorPath, BindingMode.TwoWay);
			entry.SetValue(CustomEntryView.IsRequiredProperty, isRequired);
			return entry;
		}

		/// <summary>
		/// Wraps one entry in a full-width stack so the caller sets the spacing: the first entry
		/// gets no margin, later ones get 15 on top.
		/// </summary>
		private static StackLayout CreateEntryStack(Thickness margin, View entry)
		{
			var stack = new StackLayout
			{
				HorizontalOptions = LayoutOptions.FillAndExpand,
				Margin = margin,
				Orientation = StackOrientation.Vertical
			};
			stack.Children.Add(entry);
			return stack;
		}

		/// <summary>
		/// The row, its value label and its icon all carry the same ClassId, so any of them
		/// identifies which picker row it belongs to. commandParameter names the list the shared
		/// PopUpCommand should open.
		/// </summary>
		private static StackLayout CreateSelectionStack(string classId, string commandParameter, string titleKey, string valuePath, out Label valueLabel, out Label iconLabel)
		{
			var stack = new StackLayout
			{
				HorizontalOptions = LayoutOptions.FillAndExpand,
				Orientation = StackOrientation.Vertical,
				Margin = new Thickness(0, 10, 0, 0),
				ClassId = classId
			};

			// The recognizer sits on the whole row, so a tap on the title, value, icon or
			// underline runs the command with this row's list name, for example "CountryList" for
			// row "1".
			var tapGesture = new TapGestureRecognizer
			{
				CommandParameter = commandParameter
			};
			// Bound by path rather than set directly, so the command comes from whatever
			// BindingContext the page receives after construction.
			tapGesture.SetBinding(TapGestureRecognizer.CommandProperty, "PopUpCommand");
			stack.GestureRecognizers.Add(tapGesture);

			stack.Children.Add(new Label
			{
				Text = Translate(titleKey),
				FontSize = 14,
				Margin = new Thickness(0)
			});

			var valueGrid = new Grid();
			// The star column lets the value take the remaining width while the auto column keeps
			// the icon pinned at the right edge.
			valueGrid.ColumnDefinitions.Add(new ColumnDefinition { Width = GridLength.Star });
			valueGrid.ColumnDefinitions.Add(new ColumnDefinition { Width = GridLength.Auto });

			// CharacterWrap lets a long selected name, such as an airport, break onto further
			// lines instead of pushing the icon out of its column.
			valueLabel = new Label
			{
				ClassId = classId,
				TextColor = Color.Black,
				FontSize = 18,
				LineBreakMode = LineBreakMode.CharacterWrap
			};
			valueLabel.SetBinding(Label.TextProperty, valuePath, BindingMode.TwoWay);
			Grid.SetColumn(valueLabel, 0);
			valueGrid.Children.Add(valueLabel);

			iconLabel = new Label
			{
				ClassId = classId,
				Text = SelectionIcon,
				Style = (Style)GetStaticResource("ButtonWithIconStyle"),
				FontFamily = (string)GetStaticResource("IconsFontFamily5"),
				BackgroundColor = Color.Transparent,
				FontSize = 16,
				Margin = new Thickness(0),
				TextColor = Color.Black,
				HorizontalOptions = LayoutOptions.EndAndExpand,
				VerticalOptions = LayoutOptions.Center
			};
			Grid.SetColumn(iconLabel, 1);
			valueGrid.Children.Add(iconLabel);

			stack.Children.Add(valueGrid);

			// A one-unit-high grey BoxView draws the underline beneath each picker row.
			stack.Children.Add(new BoxView
			{
				Color = Color.FromHex("#8E8E8E"),
				HeightRequest = 1
			});

			return stack;
		}

		/// <summary>
		/// Every floating button gets a 60 diameter and a 30 icon, so the icon fills half the
		/// width; only the margin, background colour and icon name differ, such as "Close" or
		/// "Check".
		/// </summary>
		private static FloatingActionButton CreateFloatingButton(Thickness buttonMargin, Color iconBackgroundColor, string icon)
		{
			var button = new FloatingActionButton();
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
			// Builds the extension with the key as its Text and reads the translated string
			// straight from it.
			var extension = new TranslateExtension { Text = key };
			// Runs the translate markup extension outside XAML, passing no service provider.
			return (string)((IMarkupExtension)extension).ProvideValue(null);
		}

		private static object GetStaticResource(string key)
		{
			// Requires Application.Current with its resources already loaded. A missing key throws
			// rather than returning null, so every key used here must exist in the app resources.
			return Application.Current.Resources[key];
		}
	}
}
