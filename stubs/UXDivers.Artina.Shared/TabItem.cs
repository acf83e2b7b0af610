// Stand-in for UXDivers.Artina.Shared.TabItem: one tab of a TabControl (header text and icon, content view).
namespace UXDivers.Artina.Shared
{
    using Xamarin.Forms;

    public class TabItem : BindableObject, ISelectable
    {
        public static readonly BindableProperty TextProperty = BindableProperty.Create(
            nameof(Text), typeof(string), typeof(TabItem), null);

        public static readonly BindableProperty IconProperty = BindableProperty.Create(
            nameof(Icon), typeof(string), typeof(TabItem), null);

        public static readonly BindableProperty IconSelectedProperty = BindableProperty.Create(
            nameof(IconSelected), typeof(string), typeof(TabItem), null);

        public static readonly BindableProperty ContentProperty = BindableProperty.Create(
            nameof(Content), typeof(View), typeof(TabItem), null);

        public static readonly BindableProperty HeaderProperty = BindableProperty.Create(
            nameof(Header), typeof(View), typeof(TabItem), null);

        public static readonly BindableProperty IsSelectedProperty = BindableProperty.Create(
            nameof(IsSelected), typeof(bool), typeof(TabItem), false);

        public string Text
        {
            get { return (string)GetValue(TextProperty); }
            set { SetValue(TextProperty, value); }
        }

        /// <summary>
        /// The icon of the tab's header (a glyph of the icon font).
        /// </summary>
        public string Icon
        {
            get { return (string)GetValue(IconProperty); }
            set { SetValue(IconProperty, value); }
        }

        public string IconSelected
        {
            get { return (string)GetValue(IconSelectedProperty); }
            set { SetValue(IconSelectedProperty, value); }
        }

        /// <summary>
        /// The view shown while this tab is selected.
        /// </summary>
        public View Content
        {
            get { return (View)GetValue(ContentProperty); }
            set { SetValue(ContentProperty, value); }
        }

        /// <summary>
        /// The tab's own header view; null lets the TabControl build one from its TabTemplate.
        /// </summary>
        public View Header
        {
            get { return (View)GetValue(HeaderProperty); }
            set { SetValue(HeaderProperty, value); }
        }

        public bool IsSelected
        {
            get { return (bool)GetValue(IsSelectedProperty); }
            set { SetValue(IsSelectedProperty, value); }
        }

        /// <summary>
        /// The TabControl that shows this tab.
        /// </summary>
        public View Owner { get; set; }
    }
}
