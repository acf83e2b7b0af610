// Stand-in for Xamarin.Forms.Platform.Android's renderers: the base classes that hand an element
// to a native view (OnElementChanged, OnElementPropertyChanged, Control, SetNativeControl) and
// ExportRendererAttribute; the native views keep what is set on them.
using System;
using System.ComponentModel;
using System.Threading.Tasks;
using Android.Content;
using Android.Views;
using Xamarin.Forms.Internals;
using AView = Android.Views.View;

namespace Xamarin.Forms
{
    [AttributeUsage(AttributeTargets.Assembly, AllowMultiple = true)]
    public sealed class ExportRendererAttribute : HandlerAttribute
    {
        public ExportRendererAttribute(Type handler, Type target) : base(handler, target) { }
    }
}

namespace Xamarin.Forms.Platform.Android
{
    public class ElementChangedEventArgs<TElement> : EventArgs where TElement : Element
    {
        public ElementChangedEventArgs(TElement oldElement, TElement newElement)
        {
            OldElement = oldElement;
            NewElement = newElement;
        }

        public TElement OldElement { get; }

        public TElement NewElement { get; }
    }

    public interface IVisualElementRenderer : IRegisterable, IDisposable
    {
        VisualElement Element { get; }

        AView View { get; }

        SizeRequest GetDesiredSize(int widthConstraint, int heightConstraint);

        void SetElement(VisualElement element);
    }

    static class RendererExtensions
    {
        public static SizeRequest GetDesiredSize(this IVisualElementRenderer renderer, double widthConstraint, double heightConstraint)
            => renderer.GetDesiredSize(ToPixels(widthConstraint), ToPixels(heightConstraint));

        static int ToPixels(double dp) => double.IsInfinity(dp) || dp > int.MaxValue / 4 ? int.MaxValue / 4 : (int)(dp * Density);

        public static float Density => (global::Android.App.Application.Context.Resources.DisplayMetrics.Density);
    }

    public abstract class VisualElementRenderer<TElement> : ViewGroup, IVisualElementRenderer where TElement : VisualElement
    {
        [Obsolete("This constructor is obsolete as of version 2.5. Please use VisualElementRenderer(Context) instead.")]
        protected VisualElementRenderer() : this(Forms.Context) { }

        protected VisualElementRenderer(Context context) : base(context) { }

        public TElement Element { get; private set; }

        VisualElement IVisualElementRenderer.Element => Element;

        AView IVisualElementRenderer.View => this;

        public void SetElement(TElement element)
        {
            var oldElement = Element;
            if (oldElement != null)
            {
                oldElement.PropertyChanged -= OnElementPropertyChanged;
                oldElement.SizeChanged -= OnElementSizeChanged;
            }
            Element = element;
            if (element != null)
            {
                element.PropertyChanged += OnElementPropertyChanged;
                element.SizeChanged += OnElementSizeChanged;
                // An element with a renderer takes part in layout.
                element.IsPlatformEnabled = true;
            }
            OnElementChanged(new ElementChangedEventArgs<TElement>(oldElement, element));
            if (element != null && element.Width > 0)
                UpdateLayout();
        }

        void IVisualElementRenderer.SetElement(VisualElement element)
        {
            if (element != null && !(element is TElement))
                throw new ArgumentException("Element is not of type " + typeof(TElement));
            SetElement((TElement)element);
        }

        protected virtual void OnElementChanged(ElementChangedEventArgs<TElement> e) { }

        protected virtual void OnElementPropertyChanged(object sender, PropertyChangedEventArgs e) { }

        void OnElementSizeChanged(object sender, EventArgs e) => UpdateLayout();

        /// <summary>
        /// The native view takes the element's bounds, in pixels.
        /// </summary>
        public void UpdateLayout()
        {
            if (Element == null)
                return;
            var d = RendererExtensions.Density;
            var b = Element.Bounds;
            Layout((int)(b.X * d), (int)(b.Y * d), (int)((b.X + b.Width) * d), (int)((b.Y + b.Height) * d));
        }

        protected override void OnLayout(bool changed, int l, int t, int r, int b)
        {
            for (var i = 0; i < ChildCount; i++)
            {
                var child = GetChildAt(i);
                if (!(child is IVisualElementRenderer))
                    child.Layout(0, 0, r - l, b - t);
            }
        }

        public virtual SizeRequest GetDesiredSize(int widthConstraint, int heightConstraint)
        {
            var d = RendererExtensions.Density;
            return Measure.Estimate(Element, widthConstraint / d, heightConstraint / d);
        }

        protected override void Dispose(bool disposing)
        {
            if (disposing && Element != null)
            {
                Element.PropertyChanged -= OnElementPropertyChanged;
                Element.SizeChanged -= OnElementSizeChanged;
                Element.IsPlatformEnabled = false;
            }
            base.Dispose(disposing);
        }
    }

    public abstract class ViewRenderer<TView, TNativeView> : VisualElementRenderer<TView> where TView : View where TNativeView : AView
    {
        [Obsolete("This constructor is obsolete as of version 2.5. Please use ViewRenderer(Context) instead.")]
        protected ViewRenderer() : this(Forms.Context) { }

        protected ViewRenderer(Context context) : base(context) { }

        public TNativeView Control { get; private set; }

        protected void SetNativeControl(TNativeView control)
        {
            if (Control != null)
                RemoveView(Control);
            Control = control;
            if (control.LayoutParameters == null)
                control.LayoutParameters = new LayoutParams(LayoutParams.MatchParent, LayoutParams.MatchParent);
            AddView(control);
            control.Layout(0, 0, Width, Height);
        }

        /// <summary>
        /// The native control a renderer of this kind makes when the element is first set; null
        /// where the subclass makes its own.
        /// </summary>
        protected virtual TNativeView CreateNativeControl() => null;

        protected override void OnElementChanged(ElementChangedEventArgs<TView> e)
        {
            if (e.NewElement != null && Control == null)
            {
                var control = CreateNativeControl();
                if (control != null)
                    SetNativeControl(control);
            }
            base.OnElementChanged(e);
        }
    }

    public class LabelRenderer : ViewRenderer<Label, global::Android.Widget.TextView>
    {
        [Obsolete("This constructor is obsolete as of version 2.5. Please use LabelRenderer(Context) instead.")]
        public LabelRenderer() : this(Forms.Context) { }

        public LabelRenderer(Context context) : base(context) { }

        protected override global::Android.Widget.TextView CreateNativeControl() => new global::Android.Widget.TextView(Context);

        protected override void OnElementChanged(ElementChangedEventArgs<Label> e)
        {
            base.OnElementChanged(e);
            if (e.NewElement != null)
                UpdateText();
        }

        protected override void OnElementPropertyChanged(object sender, PropertyChangedEventArgs e)
        {
            base.OnElementPropertyChanged(sender, e);
            if (e.PropertyName == Label.TextProperty.PropertyName || e.PropertyName == Label.FormattedTextProperty.PropertyName
                || e.PropertyName == Label.TextColorProperty.PropertyName || e.PropertyName == Label.FontSizeProperty.PropertyName)
                UpdateText();
        }

        void UpdateText()
        {
            Control.Text = Element.Text ?? Element.FormattedText?.ToString() ?? string.Empty;
            Control.TextSize = (float)Element.FontSize;
            if (Element.TextColor != Color.Default)
                Control.SetTextColor(Element.TextColor.ToAndroid());
        }
    }

    public class EntryRenderer : ViewRenderer<Entry, global::Android.Widget.EditText>
    {
        public EntryRenderer(Context context) : base(context) { }

        protected override global::Android.Widget.EditText CreateNativeControl() => new global::Android.Widget.EditText(Context);

        protected override void OnElementChanged(ElementChangedEventArgs<Entry> e)
        {
            base.OnElementChanged(e);
            if (e.NewElement != null)
                UpdateText();
        }

        protected override void OnElementPropertyChanged(object sender, PropertyChangedEventArgs e)
        {
            base.OnElementPropertyChanged(sender, e);
            if (e.PropertyName == Entry.TextProperty.PropertyName || e.PropertyName == Entry.PlaceholderProperty.PropertyName)
                UpdateText();
        }

        void UpdateText()
        {
            Control.Text = Element.Text ?? string.Empty;
            Control.Hint = Element.Placeholder;
        }
    }

    public class EditorRenderer : ViewRenderer<Editor, global::Android.Widget.EditText>
    {
        public EditorRenderer(Context context) : base(context) { }

        protected override global::Android.Widget.EditText CreateNativeControl() => new global::Android.Widget.EditText(Context);

        protected override void OnElementChanged(ElementChangedEventArgs<Editor> e)
        {
            base.OnElementChanged(e);
            if (e.NewElement != null)
                Control.Text = e.NewElement.Text ?? string.Empty;
        }

        protected override void OnElementPropertyChanged(object sender, PropertyChangedEventArgs e)
        {
            base.OnElementPropertyChanged(sender, e);
            if (e.PropertyName == Editor.TextProperty.PropertyName)
                Control.Text = Element.Text ?? string.Empty;
        }
    }

    public class PickerRenderer : ViewRenderer<Picker, global::Android.Widget.EditText>
    {
        public PickerRenderer(Context context) : base(context) { }

        protected override global::Android.Widget.EditText CreateNativeControl() => new global::Android.Widget.EditText(Context);

        protected override void OnElementChanged(ElementChangedEventArgs<Picker> e)
        {
            base.OnElementChanged(e);
            if (e.NewElement != null)
                UpdatePicker();
        }

        protected override void OnElementPropertyChanged(object sender, PropertyChangedEventArgs e)
        {
            base.OnElementPropertyChanged(sender, e);
            if (e.PropertyName == Picker.SelectedIndexProperty.PropertyName || e.PropertyName == Picker.TitleProperty.PropertyName)
                UpdatePicker();
        }

        void UpdatePicker()
        {
            Control.Hint = Element.Title;
            var index = Element.SelectedIndex;
            Control.Text = index >= 0 && index < Element.Items.Count ? Element.Items[index] : string.Empty;
        }
    }

    public class ButtonRenderer : ViewRenderer<Button, global::Android.Widget.Button>
    {
        public ButtonRenderer(Context context) : base(context) { }

        protected override global::Android.Widget.Button CreateNativeControl() => new global::Android.Widget.Button(Context);

        protected override void OnElementChanged(ElementChangedEventArgs<Button> e)
        {
            base.OnElementChanged(e);
            if (e.NewElement != null)
                Control.Text = e.NewElement.Text ?? string.Empty;
        }

        protected override void OnElementPropertyChanged(object sender, PropertyChangedEventArgs e)
        {
            base.OnElementPropertyChanged(sender, e);
            if (e.PropertyName == Button.TextProperty.PropertyName)
                Control.Text = Element.Text ?? string.Empty;
        }
    }

    /// <summary>
    /// Loads the element's source into the native web view, whose client (GetWebViewClient) tells
    /// the element what the web view reports.
    /// </summary>
    public class WebViewRenderer : ViewRenderer<WebView, global::Android.Webkit.WebView>
    {
        public WebViewRenderer(Context context) : base(context) { }

        protected override global::Android.Webkit.WebView CreateNativeControl()
        {
            var webView = new global::Android.Webkit.WebView(Context);
            webView.SetWebViewClient(GetWebViewClient());
            return webView;
        }

        protected virtual global::Android.Webkit.WebViewClient GetWebViewClient() => new FormsWebViewClient(this);

        protected override void OnElementChanged(ElementChangedEventArgs<WebView> e)
        {
            base.OnElementChanged(e);
            if (e.OldElement != null)
                ((IWebViewController)e.OldElement).ReloadRequested -= OnReloadRequested;
            if (e.NewElement != null)
            {
                ((IWebViewController)e.NewElement).ReloadRequested += OnReloadRequested;
                Load();
            }
        }

        void OnReloadRequested(object sender, EventArgs e) => Control?.Reload();

        protected override void OnElementPropertyChanged(object sender, PropertyChangedEventArgs e)
        {
            base.OnElementPropertyChanged(sender, e);
            if (e.PropertyName == WebView.SourceProperty.PropertyName)
                Load();
        }

        void Load()
        {
            switch (Element.Source)
            {
                case UrlWebViewSource url when !string.IsNullOrEmpty(url.Url):
                    Control.LoadUrl(url.Url);
                    break;
                case HtmlWebViewSource html:
                    Control.LoadDataWithBaseURL(html.BaseUrl, html.Html, "text/html", "UTF-8", null);
                    break;
            }
        }
    }

    /// <summary>
    /// Tells the element that the web view navigates when a page starts and that it navigated when
    /// the page has finished: Failure after an error, Cancel when Navigating was cancelled.
    /// </summary>
    public class FormsWebViewClient : global::Android.Webkit.WebViewClient
    {
        readonly WebViewRenderer _renderer;
        WebNavigationResult _result;

        public FormsWebViewClient(WebViewRenderer renderer) { _renderer = renderer; }

        public override void OnPageStarted(global::Android.Webkit.WebView view, string url, global::Android.Graphics.Bitmap favicon)
        {
            var navigating = new WebNavigatingEventArgs(WebNavigationEvent.NewPage, _renderer.Element.Source, url);
            ((IWebViewController)_renderer.Element).SendNavigating(navigating);
            // Navigating is only reported here, and a cancelled page still loads; Xamarin.Forms
            // itself stops the web view's loading when Navigating is cancelled.
            _result = navigating.Cancel ? WebNavigationResult.Cancel : WebNavigationResult.Success;
        }

        public override void OnReceivedError(global::Android.Webkit.WebView view, global::Android.Webkit.ClientError errorCode, string description, string failingUrl)
        {
            _result = WebNavigationResult.Failure;
        }

        public override void OnPageFinished(global::Android.Webkit.WebView view, string url)
        {
            ((IWebViewController)_renderer.Element).SendNavigated(new WebNavigatedEventArgs(WebNavigationEvent.NewPage, _renderer.Element.Source, url, _result));
        }
    }

    public class FrameRenderer : VisualElementRenderer<Frame>
    {
        public FrameRenderer(Context context) : base(context) { }
    }

    public class ListViewRenderer : ViewRenderer<ListView, global::Android.Widget.ListView>
    {
        public ListViewRenderer(Context context) : base(context) { }

        protected override global::Android.Widget.ListView CreateNativeControl() => new global::Android.Widget.ListView(Context);

        protected override void OnElementChanged(ElementChangedEventArgs<ListView> e)
        {
            base.OnElementChanged(e);
            if (e.NewElement != null)
                Control.Adapter = new ListViewAdapter(e.NewElement);
        }

        /// <summary>
        /// One row per templated item of the list.
        /// </summary>
        class ListViewAdapter : global::Android.Widget.BaseAdapter
        {
            readonly ListView _list;

            public ListViewAdapter(ListView list) { _list = list; }

            public override int Count => ((ITemplatedItemsView<Cell>)_list).TemplatedItems.Count;
        }
    }

    /// <summary>
    /// Renders cells; the platform hands each cell of a list to the renderer its type names.
    /// </summary>
    public class CellRenderer : IRegisterable
    {
        public AView GetCell(Cell item, AView convertView, ViewGroup parent, Context context)
        {
            Cell = item;
            return GetCellCore(item, convertView, parent, context);
        }

        protected Cell Cell { get; private set; }

        protected virtual AView GetCellCore(Cell item, AView convertView, ViewGroup parent, Context context)
        {
            return new CellView(context);
        }

        class CellView : ViewGroup
        {
            public CellView(Context context) : base(context) { }
        }
    }

    public class ViewCellRenderer : CellRenderer
    {
    }

    public static class ColorExtensions
    {
        public static global::Android.Graphics.Color ToAndroid(this Color self)
        {
            if (self == Color.Default)
                return global::Android.Graphics.Color.Black;
            return new global::Android.Graphics.Color((int)(self.R * 255), (int)(self.G * 255), (int)(self.B * 255), (int)(self.A * 255));
        }
    }
}

namespace Xamarin.Forms.Platform.Android.AppCompat
{
    /// <summary>
    /// Hears the navigation page's push and pop requests and answers them with OnPushAsync and
    /// OnPopViewAsync; the platform shows the page that ends on top.
    /// </summary>
    public class NavigationPageRenderer : VisualElementRenderer<NavigationPage>
    {
        public NavigationPageRenderer(Context context) : base(context) { }

        protected override void OnElementChanged(ElementChangedEventArgs<NavigationPage> e)
        {
            base.OnElementChanged(e);
            if (e.OldElement is INavigationPageController old)
            {
                old.PushRequested -= OnPushRequested;
                old.PopRequested -= OnPopRequested;
                old.PopToRootRequested -= OnPopToRootRequested;
            }
            if (e.NewElement is INavigationPageController controller)
            {
                controller.PushRequested += OnPushRequested;
                controller.PopRequested += OnPopRequested;
                controller.PopToRootRequested += OnPopToRootRequested;
            }
        }

        void OnPushRequested(object sender, NavigationRequestedEventArgs e) => e.Task = OnPushAsync(e.Page, e.Animated);

        void OnPopRequested(object sender, NavigationRequestedEventArgs e) => e.Task = OnPopViewAsync(e.Page, e.Animated);

        void OnPopToRootRequested(object sender, NavigationRequestedEventArgs e) => e.Task = OnPopToRootAsync(e.Page, e.Animated);

        protected virtual Task<bool> OnPushAsync(Page view, bool animated)
        {
            // The transaction is built but never committed, and the task is true at once with no
            // page shown; Xamarin.Forms itself switches the shown fragment to the pushed page
            // before the task completes.
            SetupPageTransition(new global::Android.Support.V4.App.FragmentTransaction(), true);
            return Task.FromResult(true);
        }

        protected virtual Task<bool> OnPopViewAsync(Page page, bool animated)
        {
            SetupPageTransition(new global::Android.Support.V4.App.FragmentTransaction(), false);
            return Task.FromResult(true);
        }

        /// <summary>
        /// Completes true at once without removing any page, unlike Xamarin.Forms, which switches
        /// back to the root page's fragment.
        /// </summary>
        protected virtual Task<bool> OnPopToRootAsync(Page page, bool animated) => Task.FromResult(true);

        protected virtual void SetupPageTransition(global::Android.Support.V4.App.FragmentTransaction transaction, bool isPush) { }

        protected override void Dispose(bool disposing)
        {
            if (disposing && Element is INavigationPageController controller)
            {
                controller.PushRequested -= OnPushRequested;
                controller.PopRequested -= OnPopRequested;
                controller.PopToRootRequested -= OnPopToRootRequested;
            }
            base.Dispose(disposing);
        }
    }
}
