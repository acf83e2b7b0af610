/*
 * Builds one tab item's view in code as a three-row grid: a thin grey separator, two icons stacked
 * in the same cell, and a caption at the bottom. The icons and caption bind to the tab item's
 * BindingContext, so they switch when its IsSelected changes. Styles and converters come from
 * FindStaticResource, which looks in the page's resources first and then in the application's, so
 * every key must be defined before the template is built.
 */
using System.Collections.Generic;
using Xamarin.Forms;

namespace MelviRix.Views.SeaService
{
	public partial class TestTabGrialPage : ContentPage
	{
		/// <summary>
		/// Returns a new grid on each call. The bindings have no explicit source, so they resolve
		/// against the BindingContext given by the host, which should expose IsSelected, Icon,
		/// IconSelected, HasText and Text.
		/// </summary>
		private View LoadTabItemTemplate()
		{
			Grid grid = new Grid
			{
				Padding = new Thickness(0.0),
				Margin = new Thickness(0.0),
				ColumnSpacing = 0.0,
				RowSpacing = 0.0,
				Style = (Style)FindStaticResource("iOSTabItemStyle")
			};
			Grid.SetRow(grid, 0);
			Grid.SetColumn(grid, 0);
			// Row heights are an absolute 1 unit for the separator, auto-sized for the icons, and
			// 17 units for the caption.
			grid.RowDefinitions.Add(new RowDefinition { Height = new GridLength(1.0) });
			grid.RowDefinitions.Add(new RowDefinition { Height = GridLength.Auto });
			grid.RowDefinitions.Add(new RowDefinition { Height = new GridLength(17.0) });

			BoxView separator = new BoxView
			{
				HeightRequest = 1.0,
				BackgroundColor = Color.FromRgb(178, 178, 178),
				Margin = new Thickness(0.0)
			};
			Grid.SetRow(separator, 0);
			grid.Children.Add(separator);

			Image defaultIcon = new Image
			{
				Margin = new Thickness(0.0, 7.0, 0.0, 0.0),
				VerticalOptions = LayoutOptions.Start
			};
			Grid.SetRow(defaultIcon, 1);
			Grid.SetColumn(defaultIcon, 0);
			// Both icons share row 1. This one shows IsSelected through the looked-up converter,
			// while selectedIcon binds IsSelected directly.
			defaultIcon.SetBinding(VisualElement.IsVisibleProperty, new Binding("IsSelected", converter: (IValueConverter)FindStaticResource("iOSInvertBoolConverter")));
			defaultIcon.Style = (Style)FindStaticResource("iOSTabItemIconImageDefaultStateStyle");
			defaultIcon.SetBinding(Image.SourceProperty, new Binding("Icon"));
			grid.Children.Add(defaultIcon);

			Image selectedIcon = new Image
			{
				Margin = new Thickness(0.0, 7.0, 0.0, 0.0),
				VerticalOptions = LayoutOptions.Start
			};
			Grid.SetRow(selectedIcon, 1);
			Grid.SetColumn(selectedIcon, 0);
			selectedIcon.SetBinding(VisualElement.IsVisibleProperty, new Binding("IsSelected"));
			selectedIcon.Style = (Style)FindStaticResource("iOSTabItemIconImageActiveStateStyle");
			selectedIcon.SetBinding(Image.SourceProperty, new Binding("IconSelected"));
			grid.Children.Add(selectedIcon);

			Label caption = new Label
			{
				VerticalOptions = LayoutOptions.End,
				Margin = new Thickness(0.0, 0.0, 0.0, 3.0)
			};
			Grid.SetRow(caption, 2);
			Grid.SetColumn(caption, 0);
			caption.SetBinding(VisualElement.IsVisibleProperty, new Binding("HasText"));
			// The style is chosen by the converter from IsSelected, so the caption restyles when
			// selection changes.
			caption.SetBinding(VisualElement.StyleProperty, new Binding("IsSelected", BindingMode.OneWay, (IValueConverter)FindStaticResource("iOSTabItemTextStateStyleConverter")));
			caption.SetBinding(Label.TextProperty, new Binding("Text"));
			grid.Children.Add(caption);

			return grid;
		}

		private object FindStaticResource(string key)
		{
			object value;
			// If a key exists in both places, the page's value is used.
			if (Resources != null && Resources.TryGetValue(key, out value))
			{
				return value;
			}
			if (Application.Current != null && Application.Current.Resources != null && Application.Current.Resources.TryGetValue(key, out value))
			{
				return value;
			}
			// A missing key stops the template from being built. A value of the wrong type fails
			// at the caller's cast instead.
			throw new KeyNotFoundException("StaticResource not found for key " + key);
		}
	}
}
