using System;
using System.Collections;
using System.Collections.Specialized;
using Xamarin.Forms;

namespace MelviRix.CustomControls.CustomCarousel
{
    /// <summary>
    /// Pages side by side, one screen wide each, built from ItemTemplate for every item of
    /// ItemsSource. SelectedItem scrolls to its page, and a swipe that comes to rest on a page
    /// makes that page's item the SelectedItem.
    /// </summary>
    public class CarouselLayout : ScrollView
    {
        public enum IndicatorStyleEnum
        {
            None,
            Dots,
            Tabs
        }

        public static readonly BindableProperty ItemsSourceProperty = BindableProperty.Create(
            nameof(ItemsSource), typeof(IList), typeof(CarouselLayout), null,
            propertyChanged: (bindable, oldValue, newValue) => ((CarouselLayout)bindable).OnItemsSourceChanged((IList)oldValue, (IList)newValue));

        public static readonly BindableProperty SelectedItemProperty = BindableProperty.Create(
            nameof(SelectedItem), typeof(object), typeof(CarouselLayout), null, BindingMode.TwoWay,
            propertyChanged: (bindable, oldValue, newValue) => ((CarouselLayout)bindable).ScrollToSelected(true));

        public static readonly BindableProperty ItemTemplateProperty = BindableProperty.Create(
            nameof(ItemTemplate), typeof(DataTemplate), typeof(CarouselLayout), null,
            propertyChanged: (bindable, oldValue, newValue) => ((CarouselLayout)bindable).BuildPages());

        public static readonly BindableProperty IndicatorStyleProperty = BindableProperty.Create(
            nameof(IndicatorStyle), typeof(IndicatorStyleEnum), typeof(CarouselLayout), IndicatorStyleEnum.None);

        private readonly StackLayout _stack;
        private bool _layingOut;

        public CarouselLayout()
        {
            Orientation = ScrollOrientation.Horizontal;
            HorizontalScrollBarVisibility = ScrollBarVisibility.Never;
            _stack = new StackLayout { Orientation = StackOrientation.Horizontal, Spacing = 0 };
            Content = _stack;
            Scrolled += OnScrolled;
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

        public DataTemplate ItemTemplate
        {
            get { return (DataTemplate)GetValue(ItemTemplateProperty); }
            set { SetValue(ItemTemplateProperty, value); }
        }

        public IndicatorStyleEnum IndicatorStyle
        {
            get { return (IndicatorStyleEnum)GetValue(IndicatorStyleProperty); }
            set { SetValue(IndicatorStyleProperty, value); }
        }

        public int SelectedIndex
        {
            get { return ItemsSource == null || SelectedItem == null ? -1 : ItemsSource.IndexOf(SelectedItem); }
        }

        protected override void LayoutChildren(double x, double y, double width, double height)
        {
            if (width > 0)
            {
                foreach (var page in _stack.Children)
                {
                    page.WidthRequest = width;
                    page.HeightRequest = height;
                }
            }

            _layingOut = true;
            base.LayoutChildren(x, y, width, height);
            _layingOut = false;
            ScrollToSelected(false);
        }

        private void OnItemsSourceChanged(IList oldItems, IList newItems)
        {
            if (oldItems is INotifyCollectionChanged oldObservable)
                oldObservable.CollectionChanged -= OnItemsCollectionChanged;
            if (newItems is INotifyCollectionChanged newObservable)
                newObservable.CollectionChanged += OnItemsCollectionChanged;
            BuildPages();
        }

        private void OnItemsCollectionChanged(object sender, NotifyCollectionChangedEventArgs e)
        {
            BuildPages();
        }

        private void BuildPages()
        {
            _stack.Children.Clear();
            if (ItemsSource == null || ItemTemplate == null)
                return;

            foreach (var item in ItemsSource)
            {
                var template = ItemTemplate is DataTemplateSelector selector ? selector.SelectTemplate(item, this) : ItemTemplate;
                var content = template.CreateContent();
                var page = content as View ?? (content as ViewCell)?.View;
                if (page == null)
                    continue;

                page.BindingContext = item;
                if (Width > 0)
                {
                    page.WidthRequest = Width;
                    page.HeightRequest = Height;
                }
                _stack.Children.Add(page);
            }

            if (SelectedItem == null && ItemsSource.Count > 0)
                SelectedItem = ItemsSource[0];
            else
                ScrollToSelected(false);
        }

        private void ScrollToSelected(bool animated)
        {
            var index = SelectedIndex;
            if (index < 0 || Width <= 0 || _layingOut)
                return;

            var target = index * Width;
            if (Math.Abs(ScrollX - target) > 0.5)
                ScrollToAsync(target, 0, animated);
        }

        private void OnScrolled(object sender, ScrolledEventArgs e)
        {
            if (ItemsSource == null || Width <= 0)
                return;

            var index = (int)Math.Round(e.ScrollX / Width);
            // Only a page that has come to rest on the screen is taken as chosen.
            if (Math.Abs(e.ScrollX - index * Width) > 0.5 || index < 0 || index >= ItemsSource.Count)
                return;

            if (!Equals(ItemsSource[index], SelectedItem))
                SelectedItem = ItemsSource[index];
        }
    }
}
