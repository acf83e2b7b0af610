/*
 * A Xamarin.Forms Grid that draws one tab per item of a bound list of TabItems and highlights the
 * tab matching the bound SelectedItem. When ItemsSource changes, the old selection's index is
 * recorded, one star column is made per item, and CreateTabs builds a StackLayout per item before
 * selecting item 1. Each tap or bound change of SelectedItem runs SelectedItemChanged, which
 * recolors the tabs, turns the icon label and stores the index in CurrentIndex. PageTitle changes
 * rewrite the last title label built.
 */
using System;
using System.Collections;
using System.Collections.ObjectModel;
using System.Collections.Generic;
using Xamarin.Forms;
using System.Linq;
using MelviRix.Models;

namespace MelviRix.CustomControls.CustomCarousel
{
	public class CarouselTab : Grid
	{
		/// <summary>
		/// Index of the selected item in the list being replaced, captured just before ItemsSource
		/// changes.
		/// </summary>
		int _selectedIndex;
		/// <summary>
		/// Each of these fields holds the last label of its kind that CreateTabs built, and is
		/// overwritten on every rebuild.
		/// </summary>
		public Label tabIcon;
		public Label tabMainTitle;

		/// <summary>
		/// The changing callback runs while the old list is still set, so the old selection's index
		/// can be read before ItemsSourceChanged rebuilds.
		/// </summary>
		public static BindableProperty ItemsSourceProperty = BindableProperty.Create("ItemsSource", typeof(IList), typeof(CarouselTab), null, BindingMode.OneWay, null, (bindable, oldValue, newValue) => ((CarouselTab)bindable).ItemsSourceChanged(),
																				  (bindable, oldValue, newValue) => ((CarouselTab)bindable).ItemsSourceChanging());
		/// <summary>
		/// TwoWay, so a selection made by tapping flows back to the binding source.
		/// </summary>
		public static BindableProperty SelectedItemProperty = BindableProperty.Create("SelectedItem", typeof(object), typeof(CarouselTab), null, BindingMode.TwoWay, null, (bindable, oldValue, newValue) => ((CarouselTab)bindable).SelectedItemChanged());
		/// <summary>
		/// Runs on propertyChanging with the incoming value, so the label shows the new title
		/// before the property stores it.
		/// </summary>
		public static BindableProperty PageTitleProperty = BindableProperty.Create("PageTitle", typeof(string), typeof(CarouselTab), string.Empty, BindingMode.TwoWay, null, propertyChanging: (bindable, oldValue, newValue) => {
			var title = (string)newValue;
			((CarouselTab)bindable).UpdateMainMenuTitle(title);
		});
		public Color DotColor { get; set; }

		public double DotSize { get; set; }

		/// <summary>
		/// Index of the selected tab, or -1 when SelectedItem is not in the list; the tap commands
		/// read it.
		/// </summary>
		public double CurrentIndex { get; set; }

		public ObservableCollection<TabItems> Tab { get; set; }

		public CarouselTab()
		{
			HorizontalOptions = LayoutOptions.Fill;
			VerticalOptions = LayoutOptions.Center;

			DotColor = Color.Black;

			if (Device.RuntimePlatform == "iOS")
				BackgroundColor = Color.Gray;
		}
		void CreateTabs()
		{
			// ItemsSource items must be TabItems; any IList holding them is copied into Tab.
			Tab = new ObservableCollection<TabItems>(ItemsSource.Cast<TabItems>());
			if (Children != null && Children.Count > 0)
				Children.Clear();

			foreach (var item in ItemsSource)
			{
				// Children were cleared above, so this counts up 0, 1, 2… and equals both the
				// item's position and its grid column.
				int index = Children.Count;
				var tab = new StackLayout { Orientation = StackOrientation.Horizontal, VerticalOptions = LayoutOptions.FillAndExpand, Padding = new Thickness(15, 0), Spacing = 0, Margin = 0, BackgroundColor = Color.FromHex("0e4ba1") };
				// Icon tabs hug their content; title tabs stretch to fill their column.
				if (Tab[index].IsIcon)
					tab.HorizontalOptions = LayoutOptions.Start;
				else
					tab.HorizontalOptions = LayoutOptions.FillAndExpand;

				switch (Device.RuntimePlatform)
				{
					case "iOS":
						if (Tab[index].IsIcon)
						{
							// An Auto column shrinks to the icon, while title columns stay
							// star-sized and split the rest; with one icon and two titles, the
							// titles each get half of what the icon leaves.
							ColumnDefinitions[index].Width = new GridLength(1, GridUnitType.Auto);
							tabIcon = new Label
							{
								Text = Tab[index].Tab,
								Style = (Style)Application.Current.Resources["TabIconStyle"],
							};

							tab.Children.Add(tabIcon);
						}
						else
						{
							ColumnDefinitions[index].Width = new GridLength(1, GridUnitType.Star);
							// Only the phone (font 16) and tablet (font 18) idioms get a title
							// label; other idioms leave the tab empty.
							if (Device.Idiom.ToString() == TargetIdiom.Phone.ToString())
							{
								tabMainTitle = new Label
								{
									Text = Tab[index].Tab,
									WidthRequest = 120,
									TextColor = Color.White,
									FontSize = 16,
									VerticalOptions = LayoutOptions.CenterAndExpand,
									HorizontalOptions = LayoutOptions.CenterAndExpand,
									HorizontalTextAlignment = TextAlignment.Center
								};

								tab.Children.Add(tabMainTitle);
							}
							else if (Device.Idiom.ToString() == TargetIdiom.Tablet.ToString())
							{
								tabMainTitle = new Label
								{
									Text = Tab[index].Tab,
									WidthRequest = 120,
									TextColor = Color.White,
									FontSize = 18,
									VerticalOptions = LayoutOptions.CenterAndExpand,
									HorizontalOptions = LayoutOptions.CenterAndExpand,
									HorizontalTextAlignment = TextAlignment.Center
								};

								tab.Children.Add(tabMainTitle);
							}
						}
						break;
					case "Android":
						if (Tab[index].IsIcon)
						{
							ColumnDefinitions[index].Width = new GridLength(1, GridUnitType.Auto);
							tabIcon = new Label
							{
								Text = Tab[index].Tab,
								Style = (Style)Application.Current.Resources["TabIconStyle"],
							};

							tab.Children.Add(tabIcon);
						}
						else
						{
							ColumnDefinitions[index].Width = new GridLength(1, GridUnitType.Star);
							if (Device.Idiom.ToString() == TargetIdiom.Phone.ToString())
							{
								tabMainTitle = new Label
								{
									Text = Tab[index].Tab,
									WidthRequest = 120,
									TextColor = Color.White,
									FontSize = 16,
									VerticalOptions = LayoutOptions.CenterAndExpand,
									HorizontalOptions = LayoutOptions.CenterAndExpand,
									HorizontalTextAlignment = TextAlignment.Center
								};

								tab.Children.Add(tabMainTitle);
							}
							else if (Device.Idiom.ToString() == TargetIdiom.Tablet.ToString())
							{
								tabMainTitle = new Label
								{
									Text = Tab[index].Tab,
									WidthRequest = 120,
									TextColor = Color.White,
									FontSize = 18,
									VerticalOptions = LayoutOptions.CenterAndExpand,
									HorizontalOptions = LayoutOptions.CenterAndExpand,
									HorizontalTextAlignment = TextAlignment.Center
								};

								tab.Children.Add(tabMainTitle);
							}
						}
						break;
					default:
						break;
				}

				var gesture = new TapGestureRecognizer();
				// From tab 0 (CurrentIndex 0) any tap selects item 1; otherwise a tap selects its
				// own item. `index` is declared inside the loop, so each command keeps its own
				// value.
				gesture.Command = new Command(() =>
				{
					if (CurrentIndex == 0)
					{
						SelectedItem = ItemsSource[1];
					}
					else
					{
						SelectedItem = ItemsSource[index];
					}
				});
				tab.GestureRecognizers.Add(gesture);

				// Places the tab in column index, row 0.
				Children.Add(tab, index, 0);
			}

			// Item 1 starts selected, so the list needs at least two items.
			SelectedItem = ItemsSource[1];
		}

		public System.Collections.IList ItemsSource
		{
			get
			{
				return (IList)GetValue(ItemsSourceProperty);
			}
			set
			{
				SetValue(ItemsSourceProperty, value);
			}
		}

		public object SelectedItem
		{
			get { return GetValue(SelectedItemProperty); }
			set { SetValue(SelectedItemProperty, value); }
		}

		void ItemsSourceChanging()
		{
			if (ItemsSource != null)
			{
				// IndexOf returns -1 when SelectedItem is not in the list.
				_selectedIndex = ItemsSource.IndexOf(SelectedItem);
			}
		}

		void ItemsSourceChanged()
		{
			if (ItemsSource == null)
				return;

			// Every column starts star-sized; CreateTabs then switches icon columns to Auto.
			this.ColumnDefinitions.Clear();

			foreach (var item in ItemsSource)
			{
				this.ColumnDefinitions.Add(new ColumnDefinition
				{
					Width = new GridLength(1, GridUnitType.Star),
				});
			}

			CreateTabs();
		}

		void SelectedItemChanged()
		{
			int selectedIndex = ItemsSource.IndexOf(SelectedItem);

			// CreateTabs adds only StackLayouts as children, so this cast matches what it built.
			List<StackLayout> tabs = Enumerable.ToList(Children.Cast<StackLayout>());

			foreach (var tab in tabs)
				UnselectTab(tab);

			// With -1, every tab stays unselected.
			if (selectedIndex > -1)
				SelectTab(tabs[selectedIndex]);

			// tabIcon is the last icon label built, and is left alone when there is no icon tab. Its
			// text is restored from item 0, which assumes item 0 is that tab.
			if (tabIcon != null && selectedIndex == 0)
			{
				// Selecting item 0 turns the icon a quarter turn over 250 ms and swaps its glyph;
				// other selections turn it back.
				tabIcon.RotateTo(-90, 250);
				tabIcon.Text = "\uf191";
			}


			else if (tabIcon != null)
			{
				tabIcon.RotateTo(0, 250);
				tabIcon.Text = Tab[0].Tab;
			}

			CurrentIndex = selectedIndex;
		}

		static void UnselectTab(StackLayout tab)
		{
			tab.BackgroundColor = Color.FromHex("0e4ba1");
		}

		static void SelectTab(StackLayout tab)
		{
			// Navy at about half opacity (alpha 128 of 255), set over the unselected blue.
			tab.BackgroundColor = Color.FromRgba(0, 0, 128, 128);
		}

		void UpdateMainMenuTitle(string Title)
		{
			// Blank or whitespace titles are ignored; others are shown in upper case.
			if (!string.IsNullOrWhiteSpace(Title))
				tabMainTitle.Text = Title.ToUpper();
		}

		public string PageTitle
		{
			get
			{
				return (string)GetValue(PageTitleProperty);
			}
			set
			{
				SetValue(PageTitleProperty, value);
			}
		}
	}
}
