/*
 * Builds, in code, one tab item whose look follows bindings on the binding context's Icon,
 * IconSelected, IsSelected and Text properties. CreateTabItemView puts the icon and caption in a
 * centred upper row and a selection indicator in a lower row. FindResource supplies every style
 * and converter by key, so those keys must exist in page or application resources.
 */
using Xamarin.Forms;

namespace MelviRix.Views.SeaService
{
	public partial class TestTabGrialPage : ContentPage
	{
		private View CreateTabItemView()
		{
			var tabItem = new Grid
			{
				Padding = new Thickness(0),
				ColumnSpacing = 0,
				RowSpacing = 0,
				Style = (Style)FindResource("TabItemStyle")
			};
			Grid.SetRow(tabItem, 0);
			Grid.SetColumn(tabItem, 0);
			// Row 0 takes the remaining height for the content; row 1 is sized by the indicator.
			tabItem.RowDefinitions.Add(new RowDefinition { Height = GridLength.Star });
			tabItem.RowDefinitions.Add(new RowDefinition { Height = GridLength.Auto });

			var content = new Grid
			{
				VerticalOptions = LayoutOptions.Center,
				RowSpacing = 0
			};
			Grid.SetRow(content, 0);
			content.RowDefinitions.Add(new RowDefinition { Height = GridLength.Auto });
			content.RowDefinitions.Add(new RowDefinition { Height = GridLength.Auto });

			var iconContainer = new Grid();
			iconContainer.SetBinding(VisualElement.IsVisibleProperty,
				new Binding("Icon", converter: (IValueConverter)FindResource("IsNotNullConverter")));

			// Both images sit in the same cell, with visibility bound to IsSelected and its
			// converted value, so the default Icon image is meant for the unselected state and
			// IconSelected for the selected one.
			var defaultIcon = new Image
			{
				Style = (Style)FindResource("TabItemIconImageDefaultStateStyle")
			};
			Grid.SetRow(defaultIcon, 0);
			Grid.SetColumn(defaultIcon, 0);
			defaultIcon.SetBinding(VisualElement.IsVisibleProperty,
				new Binding("IsSelected", converter: (IValueConverter)FindResource("InvertBoolConverter")));
			defaultIcon.SetBinding(Image.SourceProperty, new Binding("Icon"));
			iconContainer.Children.Add(defaultIcon);

			var activeIcon = new Image
			{
				Style = (Style)FindResource("TabItemIconImageActiveStateStyle")
			};
			Grid.SetRow(activeIcon, 0);
			Grid.SetColumn(activeIcon, 0);
			activeIcon.SetBinding(VisualElement.IsVisibleProperty, new Binding("IsSelected"));
			activeIcon.SetBinding(Image.SourceProperty, new Binding("IconSelected"));
			iconContainer.Children.Add(activeIcon);

			content.Children.Add(iconContainer);

			var caption = new Label();
			Grid.SetRow(caption, 1);
			Grid.SetColumn(caption, 0);
			caption.SetBinding(VisualElement.IsVisibleProperty,
				new Binding("Text", converter: (IValueConverter)FindResource("IsNotStringEmptyConverter")));
			// The converter turns IsSelected into a Style, so a selection change restyles the
			// label without rebuilding the view.
			caption.SetBinding(VisualElement.StyleProperty,
				new Binding("IsSelected", BindingMode.OneWay, (IValueConverter)FindResource("TabItemTextStateStyleConverter")));
			caption.SetBinding(Label.TextProperty, new Binding("Text"));
			content.Children.Add(caption);

			tabItem.Children.Add(content);

			var indicator = new BoxView
			{
				VerticalOptions = LayoutOptions.End,
				Margin = new Thickness(0)
			};
			Grid.SetRow(indicator, 1);
			// Same approach as the caption: IsSelected picks the indicator style through a
			// converter.
			indicator.SetBinding(VisualElement.StyleProperty,
				new Binding("IsSelected", BindingMode.OneWay, (IValueConverter)FindResource("TabItemIndicatorStateStyleConverter")));
			tabItem.Children.Add(indicator);

			return tabItem;
		}

		/// <summary>
		/// Page resources are checked first, so a page key shadows an application key with the same
		/// name; a key found in neither returns null, and the callers' casts pass that null on.
		/// </summary>
		private object FindResource(string key)
		{
			object value;
			if (Resources != null && Resources.TryGetValue(key, out value))
				return value;
			if (Application.Current != null && Application.Current.Resources != null
				&& Application.Current.Resources.TryGetValue(key, out value))
				return value;
			return null;
		}
	}
}
