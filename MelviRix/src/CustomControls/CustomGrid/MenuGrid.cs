/*
 * Builds a vertical menu of tappable tiles from a bound list. Setting ItemsSource calls
 * ItemsSourceChanged, which resets the grid to one star-height row per item. It then calls
 * CreateMenu to fill each row with a two-column tile: an icon on the left, a title and description
 * on the right. CreateMenu copies the items into MenuList and reads each tile's data from it by
 * position, so both lists must hold the same items in the same order. Releasing a tile runs that
 * item's NavigateCommand with its Page.
 */
using System;
using System.Collections;
using System.Collections.ObjectModel;
using System.Linq;
using System.Windows.Input;
using Xamarin.Forms;
using Color = Xamarin.Forms.Color;

using MelviRix.CustomControls.ButtonControl;
using MelviRix.CustomControls.Gradient;
using MelviRix.CustomControls.IconRenderer;
using MelviRix.Models;

namespace MelviRix.CustomControls.CustomGrid
{
	public class MenuGrid : GradientGrid

	{
		/// <summary>
		/// propertyChanging fires before the new value is stored, so ItemsSourceChanging still
		/// reads the old list. propertyChanged then rebuilds the tiles from the new one.
		/// </summary>
		public static BindableProperty ItemsSourceProperty =
			BindableProperty.Create("ItemsSource", typeof(IList), typeof(MenuGrid), defaultValue: null, defaultBindingMode: BindingMode.OneWay,
				propertyChanged: (bindable, oldValue, newValue) => ((MenuGrid)bindable).ItemsSourceChanged(),
				propertyChanging: (bindable, oldValue, newValue) => ((MenuGrid)bindable).ItemsSourceChanging());

		public static BindableProperty SelectedItemProperty = BindableProperty.Create("SelectedItem", typeof(ICommand), typeof(MenuGrid), null, BindingMode.TwoWay);

		/// <summary>
		/// Position of SelectedItem in the list being replaced. IList.IndexOf gives -1 when the
		/// item is absent.
		/// </summary>
		int _selectedIndex;

		public bool IsLandscape;

		/// <summary>
		/// Both fields are overwritten for each tile, so after CreateMenu they hold the last tile's
		/// controls.
		/// </summary>
		public Icon menuIcon;

		public GradientGrid menu;

		public ObservableCollection<MenuItems> MenuList { get; set; }

		public MenuGrid()
		{
		}

		private void CreateMenu()

		{
			// ItemsSource items must be MenuItems. The tiles read icon, title, description and
			// command from this copy by position.
			MenuList = new ObservableCollection<MenuItems>(ItemsSource.Cast<MenuItems>());

			// Clearing first stops tiles from a previous list from piling up.
			if (this.Children != null && this.Children.Count > 0)
				this.Children.Clear();

			foreach (var add in ItemsSource)
			{
				// Each pass adds exactly one child, so the count before adding equals this item's
				// position: the first item gets 0, the second 1. The Released handler captures
				// this per-pass local, so each button uses its own index.
				var index = Children.Count;

				menu = new GradientGrid { VerticalOptions = LayoutOptions.FillAndExpand, HorizontalOptions = LayoutOptions.FillAndExpand,Margin=0 };
				menu.RowDefinitions.Add(new RowDefinition { Height = new GridLength(1, GridUnitType.Star) });
				// The 0.25 and 0.75 star widths give the icon a quarter of the tile and the text
				// three quarters.
				menu.ColumnDefinitions.Add(new ColumnDefinition { Width = new GridLength(0.25, GridUnitType.Star) });
				menu.ColumnDefinitions.Add(new ColumnDefinition { Width = new GridLength(0.75, GridUnitType.Star) });


				var sl = new StackLayout { Orientation = StackOrientation.Vertical, VerticalOptions = LayoutOptions.FillAndExpand, HorizontalOptions = LayoutOptions.FillAndExpand };

				menu.Children.Add(sl, 0, 0);

				menuIcon = new Icon { Text = MenuList[index].Icon, VerticalOptions = LayoutOptions.CenterAndExpand, HorizontalOptions = LayoutOptions.End, Style = (Style)Application.Current.Resources["MenuIconStyle"], HorizontalTextAlignment = TextAlignment.End, VerticalTextAlignment = TextAlignment.Center, MinimumWidthRequest = 70 };

				sl.Children.Add(menuIcon);


				var testlayout = new StackLayout { Orientation = StackOrientation.Vertical, VerticalOptions = LayoutOptions.FillAndExpand, HorizontalOptions = LayoutOptions.Start, Spacing = (double)0.0 };

				var label = new Label { HorizontalOptions = LayoutOptions.Start, VerticalOptions = LayoutOptions.FillAndExpand, VerticalTextAlignment = TextAlignment.End, Text = MenuList[index].Title, Style = (Style)Application.Current.Resources["MenuTitleStyle"], FontAttributes = FontAttributes.Bold };

				var label2 = new Label { HorizontalOptions = LayoutOptions.Start, VerticalOptions = LayoutOptions.FillAndExpand, VerticalTextAlignment = TextAlignment.Start, Text = MenuList[index].Description, Style = (Style)Application.Current.Resources["MenuDescriptionStyle"], TextColor=Color.White };

				testlayout.Children.Add(label);
				testlayout.Children.Add(label2);

				menu.Children.Add(testlayout, 1, 0);

				var frame = new Frame { HorizontalOptions = LayoutOptions.FillAndExpand, VerticalOptions = LayoutOptions.FillAndExpand, HasShadow = true, BackgroundColor=Color.Transparent};

				// The frame and the button span both columns. The button is added last, so it sits
				// on top and takes touches across the whole tile.
				menu.Children.Add(frame, 0, 0);
				Grid.SetColumnSpan(frame, 2);

				// Only Android and iOS get colors; other platforms keep the defaults. Android uses
				// a flat background, while iOS uses a gradient with the frame at 0.1 opacity.
				switch (Device.RuntimePlatform)
				{
					case "Android":
						menu.BackgroundColor = Color.FromHex("033F97");
						frame.OutlineColor = Color.Black;
						break;
					case "iOS":
						frame.OutlineColor = Color.Black;
						frame.Opacity = 0.1;
						menu.StartColor = Color.FromHex("#002673");
						menu.EndColor = Color.FromHex("#2076E0");
						break;
				}

				var button = new CustomButton { HorizontalOptions = LayoutOptions.FillAndExpand, VerticalOptions = LayoutOptions.FillAndExpand, BackgroundColor=Color.Transparent};

				button.Pressed += async delegate
				{
				};

				button.Released += (object sender, EventArgs args) =>
				{
					// The command runs on release, not on press.
					MenuList[index].NavigateCommand.Execute(MenuList[index].Page);
				};

				button.Move += (sender, args) =>
				{

				};

				menu.Children.Add(button, 0, 0);
				Grid.SetColumnSpan(button, 2);

				Children.Add(menu, 0, index);
			}
		}		

		public IList ItemsSource
		{
			get { return (IList)GetValue(ItemsSourceProperty); }
			set { SetValue(ItemsSourceProperty, value); }
		}

		public object SelectedItem
		{
			get { return GetValue(SelectedItemProperty); }
			set { SetValue(SelectedItemProperty, value); }
		}

		private void ItemsSourceChanging()
		{
			if (ItemsSource != null)
				_selectedIndex = ItemsSource.IndexOf(SelectedItem);
		}

		private void ItemsSourceChanged()
		{
			// A null list leaves the existing tiles and rows in place.
			if (ItemsSource == null)
			{
				return;
			}

			// With no column definitions, each tile fills the single implicit column.
			ColumnDefinitions.Clear();
			RowDefinitions.Clear();

			// Each item gets an equal share of the height; for example, four items give four rows
			// of a quarter each.
			foreach (var s in ItemsSource)
			{
				RowDefinitions.Add(new RowDefinition { Height = new GridLength(1, GridUnitType.Star) });
			}

			CreateMenu();
		}
	}
}
