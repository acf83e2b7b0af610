/*
 * A Xamarin.Forms page that loads its XAML and can also build a tab item view in code. The view is
 * an absolute-layout root holding a centered horizontal stack of two overlapping icons and a
 * label, bound to a tab item's IsSelected, HasIcon, Icon, IconSelected, HasText and Text
 * properties. Its styles and converters come from FindResource, which checks page resources before
 * application resources.
 */
using System.Collections.Generic;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace MelviRix.Views.SeaService
{
	[XamlCompilation (XamlCompilationOptions.Compile)]
	public partial class TestTabGrialPage : ContentPage
	{
		public TestTabGrialPage ()
		{
			InitializeComponent ();
		}

		/// <summary>
		/// Each call builds a new view tree, so tabs never share views; bindings resolve against
		/// whatever BindingContext the tree later gets.
		/// </summary>
		private object LoadTabItemTemplate ()
		{
			var root = new AbsoluteLayout ();
			// The converter maps IsSelected to a style, so the indicator's look follows selection
			// one way.
			root.SetBinding (VisualElement.StyleProperty, new Binding ("IsSelected", BindingMode.OneWay, (IValueConverter)FindResource ("GrialTabItemIndicatorStateStyleConverter")));

			var content = new StackLayout ();
			AbsoluteLayout.SetLayoutFlags (content, AbsoluteLayoutFlags.SizeProportional);
			// With SizeProportional, width and height of 1.0 fill the root, while x and y of 0
			// stay absolute.
			AbsoluteLayout.SetLayoutBounds (content, new Rectangle (0.0, 0.0, 1.0, 1.0));
			content.Padding = new Thickness (0.0);
			content.Spacing = 10.0;
			content.Orientation = StackOrientation.Horizontal;
			content.HorizontalOptions = LayoutOptions.Center;

			var iconGrid = new Grid ();
			iconGrid.SetBinding (VisualElement.IsVisibleProperty, new Binding ("HasIcon"));
			iconGrid.VerticalOptions = LayoutOptions.Center;

			var defaultIcon = new Image ();
			Grid.SetRow (defaultIcon, 0);
			Grid.SetColumn (defaultIcon, 0);
			// Both images share cell 0,0, and inverted versus direct IsSelected bindings keep one
			// visible at a time.
			defaultIcon.SetBinding (VisualElement.IsVisibleProperty, new Binding ("IsSelected", converter: (IValueConverter)FindResource ("GrialInvertBoolConverter")));
			defaultIcon.Style = (Style)FindResource ("GrialTabItemIconImageDefaultStateStyle");
			defaultIcon.SetBinding (Image.SourceProperty, new Binding ("Icon"));
			iconGrid.Children.Add (defaultIcon);

			var selectedIcon = new Image ();
			Grid.SetRow (selectedIcon, 0);
			Grid.SetColumn (selectedIcon, 0);
			selectedIcon.SetBinding (VisualElement.IsVisibleProperty, new Binding ("IsSelected"));
			selectedIcon.Style = (Style)FindResource ("GrialTabItemIconImageActiveStateStyle");
			selectedIcon.SetBinding (Image.SourceProperty, new Binding ("IconSelected"));
			iconGrid.Children.Add (selectedIcon);

			content.Children.Add (iconGrid);

			var label = new Label ();
			label.SetBinding (VisualElement.IsVisibleProperty, new Binding ("HasText"));
			label.SetBinding (VisualElement.StyleProperty, new Binding ("IsSelected", BindingMode.OneWay, (IValueConverter)FindResource ("GrialTabItemTextStateStyleConverter")));
			label.SetBinding (Label.TextProperty, new Binding ("Text"));
			content.Children.Add (label);

			root.Children.Add (content);
			return root;
		}

		private object FindResource (string key)
		{
			object value;
			// Page keys are checked first, so they override application keys of the same name.
			if (Resources != null && Resources.TryGetValue (key, out value))
				return value;
			if (Application.Current != null && Application.Current.Resources != null && Application.Current.Resources.TryGetValue (key, out value))
				return value;
			// A missing key throws rather than returning null.
			throw new KeyNotFoundException ("StaticResource not found for key " + key);
		}
	}
}
