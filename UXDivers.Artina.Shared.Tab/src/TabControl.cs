namespace UXDivers.Artina.Shared
{
    using System;
    using System.Collections;
    using System.Collections.Generic;
    using System.Collections.ObjectModel;
    using System.Collections.Specialized;
    using System.Linq;
    using UXDivers.Artina.Shared.Licensing;
    using Xamarin.Forms;

    /// <summary>
    /// A Tab view where the user can provide any control to be inside of a Tab, <para/>
    /// or you can specify an IEumerable
    /// </summary>
    [ContentProperty(nameof(Tabs))]
    public class TabControl : ContentView, ILayoutDirectionAware
    {
        /// <summary>
        /// The name of the Artina feature. Do not modify.
        /// </summary>
        internal const string ControlFeatureName = "Tab";

        /// <summary>
        /// The grid that holds the content child and the tab strip.<para/>
        /// Contains the content grid and a single ScrollView that contains the _tabStrip grid
        /// </summary>
        private readonly Grid _mainContainerGrid = new Grid();

        /// <summary>
        /// The grid that holds the tab content child.<para/>
        /// Contains several childrens, one foreach tab in the TabControl
        /// </summary>
        private readonly Grid _contentGrid = new Grid();

        /// <summary>
        /// The scrollview that holds the _tabStrip grid
        /// </summary>
        private readonly ScrollView _tabsScrollView = new ScrollView();

        /// <summary>
        /// The grid that holds the actual tab headers.<para/>
        /// Each tab will have it's own column, constantly growing. Starting by 0.
        /// </summary>
        private readonly Grid _tabStrip = new Grid();

        /// <summary>
        /// A boolean that determines if the manual tabs are drawn or not. This is important, as two <para/>
        /// recurrences exist. One controlled by an ItemsSource/ItemsSource and an other controlled with
        /// a series of TabItems provided directly. This means that either of manual tabs or itemssource based<para/>
        /// tabs can draw independently, however, as soon as manual tabs are drawn tab source selection and draw<para/>
        /// for the itemsource based tabcontrol is not allowed. When manual tabs begin to draw, the ItemsSourceChanged<para/>
        /// event, if fired at all, will be ignored.
        /// </summary>
        private bool _manualTabDrawingEnabled;

        /// <summary>
        /// The views controlled by this Tab Control.<para/>
        /// The key is the provided ItemSource item. (if using IS)<para/>
        /// If using manual tabs, the key is the TabItem.
        /// </summary>
        private readonly IDictionary<object, View> _views = new Dictionary<object, View>();

        /// <summary>
        /// An observable collection of tabs
        /// </summary>
        private readonly ObservableCollection<TabItem> _manualTabs = new ObservableCollection<TabItem>();

        /// <summary>
        /// Used when the selected index changed. This events collides with the SelectedItem changed.
        /// While the selected item change updates the selected index, this boolean disables
        /// the selected index changed handler.
        /// </summary>
        private bool _triggerTabChange = true;

        /// <summary>
        /// True if the last known parent dimention ratio was known to be portrait.
        /// The only valid value for this field is only when _isLastknownParentRatioPortraitKnown is set to true.
        /// </summary>
        private bool _lastknownParentRatioPortrait;

        /// <summary>
        /// Set to true to indicate <see cref="_lastknownParentRatioPortrait"/> holds a valid value.
        /// </summary>
        private bool _isLastknownParentRatioPortraitKnown;

        /// <summary>
        /// Indicates the current layout direction.
        /// </summary>
        private LayoutDirection _layoutDirection;

        /// <summary>
        /// Constructor of the tab control.
        /// </summary>
        public TabControl()
        {
            LicenseVerifier.VerifyFeture(ControlFeatureName);

            Initialize();
            // Because of ContentProperty, tabs declared in XAML are added to Tabs and arrive here
            // one at a time.
            _manualTabs.CollectionChanged += OnManualTabsCollectionChanged;

            // Since this relates directly to styles, if they use an error tab strip style, it means that is what they want!
            Rtl.SetMirrorBehavior(_tabStrip, MirrorBehavior.RTLOnly);
        }

        #region BindableProperties

        /// <summary>
        /// The items source property
        /// </summary>
        public static readonly BindableProperty ItemsSourceProperty = BindableProperty.Create(
            nameof(ItemsSource),
            typeof(IEnumerable<object>),
            typeof(TabControl),
            default(IEnumerable<object>),
            BindingMode.TwoWay,
            propertyChanged: OnItemsSourceChanged);

        /// <summary>
        /// The datatemplate configured on this boolean property will be drawn at the moment the <see cref="ItemsSourceProperty"/> has
        /// at list one item and the <see cref="ContentTemplateProperty"/> exists.
        /// 
        /// This property is usually required for the function of <see cref="ContentTemplateSelectorProperty" />.
        /// </summary>
        public static readonly BindableProperty TabTemplateProperty = BindableProperty.Create(
            nameof(TabTemplate),
            typeof(DataTemplate),
            typeof(TabControl),
            default(DataTemplate),
            BindingMode.TwoWay,
            propertyChanged: OnTabTemplateChanged);

        /// <summary>
        /// Only used if <see cref="ContentTemplateSelectorProperty"/> is null.
        /// <para/>
        /// 
        /// This type configured will be used foreach item in the <see cref="ItemsSourceProperty"/>.
        /// 
        /// </summary>
        public static readonly BindableProperty ContentTemplateProperty = BindableProperty.Create(
            nameof(ContentTemplate),
            typeof(DataTemplate),
            typeof(TabControl),
            default(DataTemplate),
            BindingMode.TwoWay);

        /// <summary>
        /// Only used if <see cref="ContentTemplateProperty"/> is null.
        /// <para/>
        /// 
        /// This selector determines the type of item from the <see cref="ItemsSourceProperty"/> 
        /// the type is used.
        /// 
        /// </summary>
        public static readonly BindableProperty ContentTemplateSelectorProperty = BindableProperty.Create(
            nameof(ContentTemplateSelector),
            typeof(DataTemplateSelector),
            typeof(TabControl),
            default(DataTemplateSelector),
            BindingMode.Default);

        /// <summary>
        /// The selected item property
        /// </summary>
        public static readonly BindableProperty SelectedItemProperty = BindableProperty.Create(
            nameof(SelectedItem),
            typeof(object),
            typeof(TabControl), 
            default(object),
            BindingMode.TwoWay,
            propertyChanged: OnSelectedItemChanged);

        /// <summary>
        /// The selected index property
        /// </summary>
        public static readonly BindableProperty SelectedIndexProperty = BindableProperty.Create(
            nameof(SelectedIndex),
            typeof(int),
            typeof(TabControl),
            default(int),
            BindingMode.TwoWay,
            propertyChanged: OnSelectedIndexChanged);

        /// <summary>
        /// Determines where the tab strip will be drawn. Either on the top or the bottom
        /// </summary>
        public static readonly BindableProperty TabStripPlacementProperty = BindableProperty.Create(
            nameof(TabStripPlacement),
            typeof(TabStripPlacement),
            typeof(TabControl),
            TabStripPlacement.Top,
            BindingMode.TwoWay,
            propertyChanged: OnTabStripPlacementChanged);

        /// <summary>
        /// Determines the background colour for the Tab strip element
        /// </summary>
        public static readonly BindableProperty TabStripBackgroundColorProperty = BindableProperty.Create(
            nameof(TabStripBackgroundColor),
            typeof(Color),
            typeof(TabControl),
            default(Color),
            BindingMode.TwoWay);

        /// <summary>
        /// Determines the style used for the tab strip
        /// </summary>
        public static readonly BindableProperty TabStripStyleProperty = BindableProperty.Create(
            nameof(TabStripStyle),
            typeof(Style),
            typeof(TabControl),
            default(Style),
            BindingMode.TwoWay);

        /// <summary>
        /// Determines the Height of the tab strip, when it's located on top or at the bottom.
        /// On 0 ignores any definition
        /// </summary>
        public static readonly BindableProperty TabStripHeightRequestProperty = BindableProperty.Create(
            nameof(TabStripHeightRequest),
            typeof(int),
            typeof(TabControl),
            0,
            BindingMode.TwoWay);

        /// <summary>
        /// Determines the background color for the tab content element.<para/>
        /// If no color is defined, the Content element bg color is set to TabContentBackgroundColor
        /// </summary>
        public static readonly BindableProperty TabContentBackgroundColorProperty = BindableProperty.Create(
            nameof(TabContentBackgroundColor),
            typeof(Color),
            typeof(TabControl),
            default(Color),
            BindingMode.TwoWay);

        /// <summary>
        /// Determines the Height of the tab content, when it's located on top or at the bottom.<para/>
        /// On 0 ignores any definition
        /// </summary>
        public static readonly BindableProperty TabContentHeightRequestProperty = BindableProperty.Create(
            nameof(TabContentHeightRequest),
            typeof(int),
            typeof(TabControl),
            0,
            BindingMode.TwoWay);

        /// <summary>
        /// Determines the background color for the tab item element
        /// </summary>
        public static readonly BindableProperty TabStripItemBackgroundColorProperty = BindableProperty.Create(
            nameof(TabStripItemBackgroundColor),
            typeof(Color),
            typeof(TabControl),
            default(Color),
            BindingMode.TwoWay);

        /// <summary>
        /// Defines the width of the tabs when they are provided
        /// statically, not via templates.
        /// </summary>
        public static readonly BindableProperty TabsWidthProperty = BindableProperty.Create(
            nameof(TabsWidth),
            typeof(GridLength),
            typeof(TabControl),
            GridLength.Star,
            BindingMode.TwoWay);

        /// <summary>
        /// Determines if there is only singleDescriptionTabs
        /// </summary>
        public static readonly BindableProperty SingleDescriptionTabsProperty = BindableProperty.Create(
            nameof(SingleDescriptionTabs),
            typeof(bool),
            typeof(TabControl),
            false,
            BindingMode.OneWayToSource);

        /// <summary>
        /// Determines if the Tab view should have animation ot not. Defaults to true
        /// </summary>
        public static readonly BindableProperty AnimateTransitionProperty = BindableProperty.Create(
            nameof(AnimateTransition),
            typeof(bool),
            typeof(TabControl),
            true,
            BindingMode.OneWayToSource);

        #endregion

        #region Properties

        /// <summary>
        /// The items source
        /// </summary>
        public IEnumerable<object> ItemsSource
        {
            get { return (IEnumerable<object>)GetValue(ItemsSourceProperty); }
            set { SetValue(ItemsSourceProperty, value); }
        }

        /// <summary>
        /// The datatemplate configured on this boolean property will be drawn at the moment the <see cref="ItemsSource"/> has
        /// at list one item and the <see cref="ContentTemplate"/> exists.
        /// 
        /// This property is usually required for the function of <see cref="ContentTemplateSelector" />.
        /// </summary>
        public DataTemplate TabTemplate
        {
            get { return (DataTemplate)GetValue(TabTemplateProperty); }
            set { SetValue(TabTemplateProperty, value); }
        }

        /// <summary>
        /// Only used if <see cref="ContentTemplateSelector"/> is null.
        /// <para/>
        /// 
        /// This type configured will be used foreach item in the <see cref="ItemsSource"/>.
        /// </summary>
        public DataTemplate ContentTemplate
        {
            get { return (DataTemplate)GetValue(ContentTemplateProperty); }
            set { SetValue(ContentTemplateProperty, value); }
        }

        /// <summary>
        /// Only used if <see cref="ContentTemplate"/> is null.
        /// <para/>
        /// 
        /// This selector determines the type of item from the <see cref="ItemsSource"/> 
        /// the type is used.
        /// </summary>
        public DataTemplateSelector ContentTemplateSelector
        {
            get { return (DataTemplateSelector)GetValue(ContentTemplateSelectorProperty); }
            set { SetValue(ContentTemplateSelectorProperty, value); }
        }

        /// <summary>
        /// The selected item
        /// </summary>
        public object SelectedItem
        {
            get { return GetValue(SelectedItemProperty); }
            set { SetValue(SelectedItemProperty, value); }
        }

        /// <summary>
        /// The selected index
        /// </summary>
        public int SelectedIndex
        {
            get { return (int)GetValue(SelectedIndexProperty); }
            set { SetValue(SelectedIndexProperty, value); }
        }

        /// <summary>
        /// Determines where the tab strip will be drawn. Either on the top or the bottom
        /// </summary>
        public TabStripPlacement TabStripPlacement
        {
            get { return (TabStripPlacement)GetValue(TabStripPlacementProperty); }
            set { SetValue(TabStripPlacementProperty, value); }
        }

        /// <summary>
        /// A list of static tabs
        /// </summary>
        public IList<TabItem> Tabs
        {
            // The same collection instance is always returned, so XAML and code add to it instead
            // of replacing it.
            get { return _manualTabs; }
        }

        /// <summary>
        /// Determines the background colour for the Tab strip element
        /// </summary>
        public Color TabStripBackgroundColor
        {
            get { return (Color)GetValue(TabStripBackgroundColorProperty); }
            set { SetValue(TabStripBackgroundColorProperty, value); }
        }

        /// <summary>
        /// Determines the style used for the tab strip
        /// </summary>
        public Style TabStripStyle
        {
            get { return (Style)GetValue(TabStripStyleProperty); }
            set { SetValue(TabStripStyleProperty, value); }
        }

        /// <summary>
        /// Determines the Height of the tab strip, when it's located on top or at the bottom.
        /// On 0 ignores any definition
        /// </summary>
        public int TabStripHeightRequest
        {
            get { return (int)GetValue(TabStripHeightRequestProperty); }
            set { SetValue(TabStripHeightRequestProperty, value); }
        }

        /// <summary>
        /// Determines the background color for the tab content element.<para/>
        /// If no color is defined, the Content element bg color is set to TabContentBackgroundColor
        /// </summary>
        public Color TabContentBackgroundColor
        {
            get { return (Color)GetValue(TabContentBackgroundColorProperty); }
            set { SetValue(TabContentBackgroundColorProperty, value); }
        }

        /// <summary>
        /// Determines the Height of the tab content, when it's located on top or at the bottom.<para/>
        /// On 0 ignores any definition
        /// </summary>
        public int TabContentHeightRequest
        {
            get { return (int)GetValue(TabContentHeightRequestProperty); }
            set { SetValue(TabContentHeightRequestProperty, value); }
        }

        /// <summary>
        /// Determines the background color for the tab item element
        /// </summary>
        public Color TabStripItemBackgroundColor
        {
            get { return (Color)GetValue(TabStripItemBackgroundColorProperty); }
            set { SetValue(TabStripItemBackgroundColorProperty, value); }
        }

        /// <summary>
        /// Defines the width of the tabs when they are provided
        /// statically, not via templates.
        /// </summary>
        public GridLength TabsWidth
        {
            get { return (GridLength)GetValue(TabsWidthProperty); }
            set { SetValue(TabsWidthProperty, value); }
        }

        /// <summary>
        /// Determines if there is only described tab  wich means there no multiple header element.
        /// This value is determined by analizing the <see cref="Tabs"/> imnput parameter.
        /// if none of the elements has both a Text and an Icon property this would equal true.
        /// </summary>
        /// <value>
        /// <c>true</c> if [single description tabs]; otherwise, <c>false</c>.
        /// </value>
        public bool SingleDescriptionTabs
        {
            get { return (bool)GetValue(SingleDescriptionTabsProperty); }
            // XAML and UpdateSingleDescriptionTabs set this. OneWayToSource lets a binding read the
            // value out.
            set { SetValue(SingleDescriptionTabsProperty, value); }
        }

        /// <summary>
        /// Determines if the Tab view should have an animated transition. Fade Animation.
        /// </summary>
        public bool AnimateTransition
        {
            get { return (bool)GetValue(AnimateTransitionProperty); }
            set { SetValue(AnimateTransitionProperty, value); }
        }

        #endregion

        /// <summary>
        /// Called when the element property changes to the parent.
        /// </summary>
        protected override void OnParentSet()
        {
            base.OnParentSet();

            bool isPortrait;
            // The orientation is recorded as soon as a page with a size is found above, so the
            // first Height change is not taken for a rotation.
            if (CheckOrientation(Parent, out isPortrait))
            {
                _isLastknownParentRatioPortraitKnown = true;
                _lastknownParentRatioPortrait = isPortrait;
            }
        }

        /// <summary>
        /// Updates the <see cref="SingleDescriptionTabs"/>.
        /// </summary>
        /// <param name="item">TabItem to update or all if null.</param>
        internal void UpdateSingleDescriptionTabs(TabItem item = null)
        {
            // A tab counts as double when it has both non-blank Text and an Icon.
            Func<TabItem, bool> isDouble = x => !string.IsNullOrWhiteSpace(x.Text) && x.Icon != null;

            if (item != null)
            {
                // An item no longer in Tabs is detached and does not affect the flag.
                if (!Tabs.Contains(item))
                {
                    item.Owner = null;
                    return;
                }

                // This is a shortcut for when the item already agrees with the flag: a double item
                // while the flag is false, or a single item while it is true. Otherwise the item
                // may have been the only double tab, or the first one, so every tab is scanned
                // again.
                if (isDouble(item) == !this.SingleDescriptionTabs)
                {
                    return;
                }
            }

            // This is true only when no tab is double. An empty Tabs gives true.
            SingleDescriptionTabs = !Tabs.Any(x => isDouble(x));
        }

        /// <summary>
        /// Raises the <see cref="E:PropertyChanged" /> event. This method is called whenever the bound property is set.
        /// </summary>
        /// <param name="propertyName">The name of the property that has been changed.</param>
        protected override void OnPropertyChanged(string propertyName = null)
        {
            base.OnPropertyChanged(propertyName);

            if (propertyName == nameof(Height))
            {
                // Any exception here is swallowed, so a Height change never throws from this
                // handler.
                try
                {
                    var forceHack = false;
                    bool isPortrait;
                    if (CheckOrientation(Parent, out isPortrait))
                    {
                        // Solve the initialization issue
                        if (!_isLastknownParentRatioPortraitKnown)
                        {
                            _isLastknownParentRatioPortraitKnown = true;
                            _lastknownParentRatioPortrait = isPortrait;
                            forceHack = false;
                        }
                        else if (isPortrait != _lastknownParentRatioPortrait)
                        {
                            _isLastknownParentRatioPortraitKnown = true;
                            _lastknownParentRatioPortrait = isPortrait;
                            forceHack = true;
                        }
                    }

                    // When the page turns between portrait and landscape, HorizontalOptions is set
                    // to Start and restored 10 ms later, which makes the grid lay out again. The
                    // first reading only records the orientation.
                    if (forceHack)
                    {
                        var oldHorizontal = _mainContainerGrid.HorizontalOptions;
                        _mainContainerGrid.HorizontalOptions = LayoutOptions.Start;
                        // Returning false makes the timer callback run only once.
                        Device.StartTimer(TimeSpan.FromMilliseconds(10), () =>
                        {
                            _mainContainerGrid.HorizontalOptions = oldHorizontal;
                            return false;
                        });
                    }
                }
                catch (Exception)
                {
                    // Ignore errors
                }
            }
        }

        /// <summary>
        /// Checks the device's orientation.
        /// </summary>
        /// <param name="view">VIew to check its parents.</param>
        /// <param name="isPortrait">True if portrait, false if landscape.</param>
        /// <returns>True if the parent page was found, false if not.</returns>
        private static bool CheckOrientation(Element view, out bool isPortrait)
        {
            Page referencePage = null;

            isPortrait = false;

            if (view != null)
            {
                // This walks up to the root and keeps the outermost Page, so nested pages use the
                // size of the topmost page.
                while (view.Parent != null)
                {
                    var parent = view.Parent;

                    if (parent != null)
                    {
                        var page = parent as Page;

                        if (page != null)
                        {
                            referencePage = page;
                        }

                        view = parent;
                    }
                }

                if (referencePage != null)
                {
                    var height = referencePage.Height;
                    var width = referencePage.Width;

                    // A page sized NaN or zero has not been laid out yet. In that case the
                    // orientation stays unknown and false is returned. A page 400 wide and 700
                    // high counts as portrait.
                    if (!double.IsNaN(height) && height > 0
                        && !double.IsNaN(width) && width > 0)
                    {
                        isPortrait = height > width;
                        return true;
                    }
                }
            }

            return false;
        }

        #region Methods

        /// <summary>
        /// Sets the layout direction.
        /// </summary>
        /// <param name="layoutDirection">The new layout direction.</param>
        public void SetLayoutDirection(LayoutDirection layoutDirection)
        {
            // Columns are reassigned only when the direction actually changes.
            if (_layoutDirection != layoutDirection)
            {
                _layoutDirection = layoutDirection;
                UpdateDirection();
            }
        }

        /// <summary>
        /// Updates the direction of tab strip position based on the current
        /// layout direction.
        /// </summary>
        private void UpdateDirection()
        {
            for (int i = 0; i < _tabStrip.Children.Count; i++)
            {
                // Child order stays in insertion order; only the columns are reassigned. Any
                // direction other than Ltr is mirrored. With three headers, child 0 goes to column
                // 2 and child 2 goes to column 0.
                var row = _layoutDirection == LayoutDirection.Ltr ? i : _tabStrip.Children.Count - i - 1;
                Grid.SetColumn(_tabStrip.Children[i], row);
            }
        }

        /// <summary>
        /// Draws the manual tab.
        /// </summary>
        /// <param name="tabDescriptor">The tab descriptor.</param>
        private void DrawManualTab(TabItem tabDescriptor)
        {
            tabDescriptor.Owner = this;
            // Content is the view shown when this tab is selected, so a tab without one stops the
            // draw with an exception.
            if (tabDescriptor.Content == null)
            {
                throw new ArgumentException("All tabs need to have the Content property set.");
            }

            // When there is no separate selected icon, the normal icon is reused, so headers bound
            // to IconSelected still show an image.
            if (tabDescriptor.IconSelected == null)
            {
                tabDescriptor.IconSelected = tabDescriptor.Icon;
            }

            // A declared Header takes priority. Otherwise TabTemplate builds the header, and
            // DrawIfReady only reaches this point for tabs without headers when TabTemplate is
            // set.
            View tabView = tabDescriptor.Header ?? (View)TabTemplate.CreateContent();

            // The header binds to the TabItem itself. The same TabItem is also the _views key and
            // the tap parameter, so lookups by BindingContext find it.
            tabView.BindingContext = tabDescriptor;

            AddTransitionBehavior(tabDescriptor.Content);

            _contentGrid.Children.Add(tabDescriptor.Content);

            // Adding the same TabItem twice throws here, because keys in _views must be unique.
            _views.Add(tabDescriptor, tabDescriptor.Content);

            SetTapRecognizer(tabView, tabDescriptor);

            AddTabViewToTabStrip(tabView);
        }

        /// <summary>
        /// Proccess changes from the manual tabs property and the manual tabs observable collection.
        /// </summary>
        private void OnManualTabsCollectionChanged(object sender, NotifyCollectionChangedEventArgs e)
        {
            // When replacing or removing, we have to clear the owner
            if (e.OldItems != null)
            {
                foreach (TabItem t in e.OldItems)
                {
                    // Only an owner equal to this control is cleared, so a TabItem already moved
                    // into another TabControl keeps its new owner.
                    if (t.Owner == this)
                    {
                        t.Owner = null;
                    }
                }
            }

            // This runs even while drawing is disabled, so SingleDescriptionTabs follows Tabs from
            // the first item declared in XAML onward.
            UpdateSingleDescriptionTabs();

            // Until Draw runs in manual mode, collection changes only update
            // SingleDescriptionTabs, and Draw later draws all tabs together. After that, each
            // added tab is drawn as soon as it arrives.
            if (!_manualTabDrawingEnabled)
            {
                return;
            }

            if (e.NewItems != null)
            {
                foreach (TabItem t in e.NewItems)
                {
                    DrawManualTab(t);
                }
            }

            // This applies a SelectedIndex set before its tab existed. With SelectedIndex 2, the
            // third header added selects that tab, and the fourth added leaves the selection
            // alone.
            if (SelectedIndex == _tabStrip.Children.Count() - 1)
            {
                SelectDefaultManualTab();
            }
        }

        /// <summary>
        /// Selects the default manual tab based on the current selected index.
        /// </summary>
        private void SelectDefaultManualTab()
        {
            // Both callers make sure SelectedIndex is below the header count.
            var tabView = _tabStrip.Children[SelectedIndex];

            SelectedItem = tabView.BindingContext;
        }

        /// <summary>
        /// Sets the selection tap detector in the tab strip.
        /// </summary>
        /// <param name="tab">Tab strip view to attach the tap recognizer</param>
        /// <param name="param">Selection parameter</param>
        private void SetTapRecognizer(View tab, object param)
        {
            tab.GestureRecognizers.Add(new TapGestureRecognizer
            {
                Command = new Command(tabSelected =>
                {
                    // A tap passes the item bound when the header was created. Setting
                    // SelectedItem then updates the index, the views and TabSelected.
                    SelectedItem = tabSelected;
                }),

                CommandParameter = param
            });
        }

        /// <summary>
        /// Called when [selected index changed].
        /// </summary>
        /// <param name="bindable">The bindable.</param>
        /// <param name="oldValue">The old value.</param>
        /// <param name="newValue">The new value.</param>
        private static void OnSelectedIndexChanged(BindableObject bindable, object oldValue, object newValue)
        {
            if (Equals(newValue, oldValue))
            {
                return;
            }

            var control = (TabControl)bindable;
            var index = (int)newValue;
            // While OnSelectedItemChanged runs, _triggerTabChange is false, so an index set from
            // there selects nothing. An index past the last header is stored but selects nothing
            // here; Draw and OnManualTabsCollectionChanged apply it once enough headers exist.
            if (control._triggerTabChange && index >= 0 && index < control._tabStrip.Children.Count)
            {
                // Every header carries its item or TabItem as BindingContext, so the header at the
                // index gives the item to select.
                var item = control._tabStrip.Children[index].BindingContext;
                control.SelectedItem = item;
            }
        }

        /// <summary>
        /// Proactes a change on the selected item property
        /// </summary>
        /// <param name="bindable">Current object from which we are reacting to this event</param>
        /// <param name="oldValue">Old value of the property</param>
        /// <param name="newValue">New value of the property</param>
        private static void OnSelectedItemChanged(BindableObject bindable, object oldValue, object newValue)
        {
            var control = (TabControl)bindable;

            var selectedItem = control.SelectedItem;

            // When the selection is unchanged, this returns before any view or index work.
            if (Equals(selectedItem, oldValue))
            {
                return;
            }

            // Immediate to not catch with selectedindexcompoentns
            control._triggerTabChange = false;

            // SelectedItem must be a key in _views, that is, an ItemsSource item or a TabItem
            // drawn by this control. Any other value makes this lookup throw.
            var newView = control._views[selectedItem];

            // This compares with ==, which for object is reference equality, so the header must
            // carry the very same instance as its BindingContext. First throws if no header
            // matches.
            var tabView = control._tabStrip.Children.First(x => x.BindingContext == selectedItem);

            // Setting SelectedIndex here re-enters OnSelectedIndexChanged. Because
            // _triggerTabChange is false at this point, that handler does not set SelectedItem
            // again, so the two properties do not keep updating each other.
            control.SelectedIndex = control._tabStrip.Children.IndexOf(tabView);

            // On the first selection the previous value is null, and after a redraw it may no
            // longer have a view; in both cases there is no view to hide.
            var oldView = oldValue != null && control._views.ContainsKey(oldValue) ? control._views[oldValue] : null;

            var animate = control.AnimateTransition;
            if (animate)
            {
                if (oldView != null)
                {
                    FadeBehavior oldViewFadeBehavior = (FadeBehavior)oldView.Behaviors.FirstOrDefault(b => b is FadeBehavior);

                    if (oldViewFadeBehavior != null)
                    {
                        oldViewFadeBehavior.IsSelected = false;
                    }
                }

                var newViewFadeeBehavior = (FadeBehavior)newView.Behaviors.FirstOrDefault(b => b is FadeBehavior);

                if (newViewFadeeBehavior != null)
                {
                    newViewFadeeBehavior.IsSelected = true;
                }
                else
                {
                    // If the new view has no FadeBehavior, the instant switch below is used
                    // instead, and it also hides the old view directly.
                    animate = false;
                }
            }

            // Without animation, both IsVisible and Opacity are set, so the switch does not depend
            // on FadeBehavior.
            if (!animate)
            {
                if (oldView != null)
                {
                    oldView.IsVisible = false;
                    oldView.Opacity = 0;
                }

                newView.IsVisible = true;
                newView.Opacity = 1;
            }

            // Items that implement ISelectable have their IsSelected flag kept in step with the
            // selection; other items are left untouched.
            var newItemIsSelectable = selectedItem as ISelectable;

            if (newItemIsSelectable != null)
            {
                newItemIsSelectable.IsSelected = true;
            }

            var oldItemIsSelectable = oldValue as ISelectable;
            if (oldItemIsSelectable != null)
            {
                oldItemIsSelectable.IsSelected = false;
            }

            // Code can continue drawing index events now
            control._triggerTabChange = true;

            // This is raised last, after the index, the views and the flags have been updated, so
            // handlers see a consistent state.
            control.TabSelected?.Invoke(control, control.SelectedItem);
        }

        /// <summary>
        /// Proactes a change on the tabstrip placement
        /// </summary>
        /// <param name="bindable">Current object from which we are reacting to this event</param>
        /// <param name="oldValue">Old value of the property</param>
        /// <param name="newValue">New value of the property</param>
        private static void OnTabStripPlacementChanged(BindableObject bindable, object oldValue, object newValue)
        {
            if (Equals(newValue, oldValue))
            {
                return;
            }

            var control = (TabControl)bindable;
            var newPlacement = (TabStripPlacement)newValue;

            control.SetTabStripPlacement(newPlacement);
        }

        /// <summary>
        /// Sets the tap strip placement based on the tabstripplacement enumerator.
        /// </summary>
        /// <param name="newPlacement">The new placement.</param>
        private void SetTabStripPlacement(TabStripPlacement newPlacement)
        {
            if (newPlacement == TabStripPlacement.Top)
            {
                // With the strip on top, row 0 sizes to the strip and the content fills row 1.
                // Bottom placement swaps these.
                _tabsScrollView.SetValue(Grid.RowProperty, 0);
                _mainContainerGrid.RowDefinitions[0].Height = GridLength.Auto;
                _contentGrid.SetValue(Grid.RowProperty, 1);
                _mainContainerGrid.RowDefinitions[1].Height = GridLength.Star;
            }
            else
            {
                _contentGrid.SetValue(Grid.RowProperty, 0);
                _mainContainerGrid.RowDefinitions[0].Height = GridLength.Star;
                _tabsScrollView.SetValue(Grid.RowProperty, 1);
                _mainContainerGrid.RowDefinitions[1].Height = GridLength.Auto;
            }
        }

        /// <summary>
        /// Proactes a change on the bindable property ItemsSource
        /// </summary>
        /// <param name="bindable">Current object from which we are reacting to this event</param>
        /// <param name="oldValue">Old value of the property</param>
        /// <param name="newValue">New value of the property</param>
        private static void OnItemsSourceChanged(BindableObject bindable, object oldValue, object newValue)
        {
            if (newValue == null)
            {
                return;
            }

            // A new collection holding the same items in the same order does not redraw. A null
            // ItemsSource returns early and leaves the drawn tabs in place.
            if (oldValue != null && ((IEnumerable<object>)oldValue).SequenceEqual((IEnumerable<object>)newValue))
            {
                return;
            }

            var control = (TabControl)bindable;
            control.DrawIfReady();
        }

        /// <summary>
        /// Reacts to a change on the bindable property TabTemplate
        /// </summary>
        /// <param name="bindable">Current object from which we are reacting to this event</param>
        /// <param name="oldValue">Old value of the property</param>
        /// <param name="newValue">New value of the property</param>
        private static void OnTabTemplateChanged(BindableObject bindable, object oldValue, object newValue)
        {
            if (Equals(newValue, oldValue))
            {
                return;
            }

            var control = (TabControl)bindable;
            control.DrawIfReady();
        }

        /// <summary>
        /// Determines if the control has enough information to automatically continue drawing
        /// </summary>
        private void DrawIfReady()
        {
            // Template mode needs ItemsSource, TabTemplate and either ContentTemplate or
            // ContentTemplateSelector. This runs only on ItemsSource and TabTemplate changes, so
            // changing only a content template does not redraw.
            var templateTabs = ItemsSource != null
                && TabTemplate != null
                && (ContentTemplate != null || ContentTemplateSelector != null);

            // Manual mode is possible when every declared tab brings its own Header, or when
            // TabTemplate can build the headers that are missing.
            var manualTabs = Tabs != null && Tabs.Any() && Tabs.All(x => x.Header != null);
            
            var tabsAvailableInTabStation = Tabs != null && Tabs.Any() && TabTemplate != null;

            if ((templateTabs || manualTabs || tabsAvailableInTabStation) == true)
            {
                // Template mode takes precedence whenever it is complete; otherwise the declared
                // Tabs are drawn.
                bool isManual = !templateTabs;
                Draw(isManual);
            }
        }

        /// <summary>
        /// Draws the Tab Control with the specified source.<para/>
        /// TabTemplateProperty <para/>
        /// ContentTemplateProperty <para/>
        /// ItemsSourceProperty <para/>
        /// SelectedItemProperty
        /// </summary>
        private void Draw(bool manualTabs)
        {
            // Everything is rebuilt from scratch. Header columns, content views and the
            // item-to-view map have to stay in step, because selection looks items up in all
            // three.
            _tabStrip.Children.Clear();
            _tabStrip.ColumnDefinitions.Clear();
            _contentGrid.Children.Clear();
            _views.Clear();

            if (!manualTabs)
            {
                // Indexed access is needed for SelectedIndex below. An IList is used as it is, and
                // any other sequence is copied once.
                var list = ItemsSource as IList ?? ItemsSource.ToList();

                foreach (var item in list)
                {
                    AddTabViewFromTemplate(item);
                    // A duplicate item gets a second header but reuses the first content view,
                    // because AddTabContentFromTemplate checks _views first.
                    AddTabContentFromTemplate(item);
                }

                // SelectedIndex may have been set before any items existed. It is applied here
                // once the list is long enough.
                if (SelectedIndex >= 0 && SelectedIndex < list.Count)
                {
                    var selectedItem = list[SelectedIndex];
                    SelectedItem = selectedItem;
                }
            }
            else
            {
                // From here on, OnManualTabsCollectionChanged draws each added tab immediately.
                _manualTabDrawingEnabled = true;

                foreach (var tab in Tabs)
                {
                    DrawManualTab(tab);
                }

                if (SelectedIndex >= 0 && SelectedIndex < _tabStrip.Children.Count())
                {
                    SelectDefaultManualTab();
                }
            }
        }

        /// <summary>
        /// Initializes this instance.
        /// </summary>
        private void Initialize()
        {
            // There are two rows, one for the content and one for the strip. SetTabStripPlacement
            // sets their heights and decides which child sits in which row, and it relies on both
            // rows existing.
            _mainContainerGrid
                .RowDefinitions
                .Add(new RowDefinition
                {
                    Height = GridLength.Star
                });

            _mainContainerGrid
               .RowDefinitions
               .Add(new RowDefinition
               {
                   Height = GridLength.Auto
               });

            _mainContainerGrid.RowSpacing = 0;

            _tabStrip.VerticalOptions = new LayoutOptions(LayoutAlignment.Center, false);
            _tabStrip.ColumnSpacing = 0;

            // Headers scroll sideways when their columns together are wider than the control.
            _tabsScrollView.Orientation = ScrollOrientation.Horizontal;
            _tabsScrollView.Content = _tabStrip;
            _tabsScrollView.VerticalOptions = new LayoutOptions(LayoutAlignment.Center, false);

            _mainContainerGrid.Children.Add(_contentGrid);
            _mainContainerGrid.Children.Add(_tabsScrollView);

            // Placement is applied here once, because the property-changed handler runs only when
            // the value changes away from its default.
            SetTabStripPlacement(TabStripPlacement);

            // These bindings are TwoWay, so a Style or BackgroundColor set on the strip flows back
            // into TabStripStyle and TabStripBackgroundColor.
            _tabStrip.SetBinding(VisualElement.StyleProperty, new Binding(nameof(TabStripStyle), mode: BindingMode.TwoWay, source: this));
            _tabStrip.SetBinding(VisualElement.BackgroundColorProperty, new Binding(nameof(TabStripBackgroundColor), mode: BindingMode.TwoWay, source: this));
            _tabStrip.SetBinding(VisualElement.HeightRequestProperty, new Binding(nameof(TabStripHeightRequest), mode: BindingMode.OneWay, source: this));

            _contentGrid.SetBinding(VisualElement.BackgroundColorProperty, new Binding(nameof(TabContentBackgroundColor), mode: BindingMode.OneWay, source: this));
            _contentGrid.SetBinding(VisualElement.HeightRequestProperty, new Binding(nameof(TabContentHeightRequest), mode: BindingMode.OneWay, source: this));

            Content = _mainContainerGrid;
        }

        /// <summary>
        /// Draws the tab template inside the control.
        /// </summary>
        /// <param name="tabView">The tab view.</param>
        private void AddTabViewToTabStrip(View tabView)
        {
            // Every header gets a column of the current TabsWidth. A later change to TabsWidth
            // does not resize existing columns.
            var colDef = new ColumnDefinition
            {
                Width = TabsWidth
            };

            _tabStrip.ColumnDefinitions.Add(colDef);

            // Left-to-right layout appends at the next column, so the third header goes to column
            // 2.
            if (_layoutDirection == LayoutDirection.Ltr)
            {
                _tabStrip.Children.Add(tabView);
                var colPos = _tabStrip.Children.Count - 1;
                tabView.SetValue(Grid.ColumnProperty, colPos);
            }
            else
            {
                // In this mode, we have to reposition all controls already available in tabstrip 
                for (int i = 0; i < _tabStrip.Children.Count; i++)
                {
                    var view = _tabStrip.Children[i];
                    Grid.SetColumn(view, Grid.GetColumn(view) + 1);
                }

                // The new header keeps the default column 0 and is added after the shift, so the
                // newest tab sits leftmost. After three headers, the first one is in column 2.
                _tabStrip.Children.Add(tabView);
            }
        }

        /// <summary>
        /// Adds the tab view foreach item of the control.
        /// </summary>
        /// <param name="item">The item.</param>
        private void AddTabViewFromTemplate(object item)
        {
            View tabView = (View)TabTemplate.CreateContent();
            SetTapRecognizer(tabView, item);

            tabView.BindingContext = item;

            AddTabViewToTabStrip(tabView);
        }

        /// <summary>
        /// Adds the tab content foreach item of the control.
        /// </summary>
        /// <param name="item">The item.</param>
        /// <exception cref="System.InvalidOperationException">Failed to create template for item</exception>
        private void AddTabContentFromTemplate(object item)
        {
            View content;

            // An item that already has content keeps its existing view.
            if (!_views.TryGetValue(item, out content))
            {
                // ContentTemplate wins over ContentTemplateSelector when both are set.
                content = ContentTemplate != null
                    ? (View)ContentTemplate.CreateContent()
                    : ContentTemplateSelector != null
                        ? (View)ContentTemplateSelector.SelectTemplate(item, this).CreateContent()
                        : null;

                if (content == null)
                {
                    throw new InvalidOperationException("Failed to create template for item");
                }

                content.BindingContext = item;

                AddTransitionBehavior(content);

                _contentGrid.Children.Add(content);

                _views.Add(item, content);
            }
        }

        /// <summary>
        /// Add a transition behavior to the view.
        /// </summary>
        /// <param name="view">The view</param>
        private void AddTransitionBehavior(View view)
        {
            // Each content view gets its own FadeBehavior, which OnSelectedItemChanged looks up to
            // fade between tabs.
            FadeBehavior fade = new FadeBehavior();

            view.Behaviors.Add(fade);
        }

        #endregion

        /// <summary>
        /// Event that notifies when a tab is selected
        /// </summary>
        public event EventHandler<object> TabSelected;
    }
}
