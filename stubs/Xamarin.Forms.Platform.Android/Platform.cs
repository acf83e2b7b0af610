// Stand-in for Xamarin.Forms.Platform.Android's Platform: when a page is shown (main page, push,
// modal, popup) each element of it gets the renderer that [assembly: ExportRenderer] names (else a
// plain one) and the renderer is handed the element; the shown pages are recorded for the host.
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.ComponentModel;
using System.Linq;
using System.Reflection;
using Android.Content;
using Android.Views;
using Xamarin.Forms.Internals;

namespace Xamarin.Forms.Platform.Android
{
    public static class Platform
    {
        static readonly object Gate = new object();
        static readonly Dictionary<Type, Type> Handlers = new Dictionary<Type, Type>();
        static readonly Dictionary<Cell, CellRenderer> CellRenderers = new Dictionary<Cell, CellRenderer>();
        static readonly HashSet<VisualElement> Rendered = new HashSet<VisualElement>();
        static readonly HashSet<Page> Watched = new HashSet<Page>();
        static readonly List<Page> Popups = new List<Page>();
        static readonly List<Page> Shown = new List<Page>();
        static readonly List<Page> VisibleChain = new List<Page>();
        static Application _application;
        static Context _context;
        static ViewGroup _window;
        static bool _syncing;
        static bool _dirty;

        static readonly BindableProperty RendererProperty = BindableProperty.CreateAttached("Renderer", typeof(IVisualElementRenderer), typeof(Platform), null);

        /// <summary>
        /// Raised each time the page on top changes, with the new page (the innermost page of a
        /// navigation, tabbed or flyout page).
        /// </summary>
        public static event EventHandler<Page> PageShown;

        /// <summary>
        /// The page on top: the last popup, else the last modal page, else the main page, each
        /// taken down to its innermost page.
        /// </summary>
        public static Page CurrentPage { get; private set; }

        /// <summary>
        /// Every page that has been on top, in order.
        /// </summary>
        public static IReadOnlyList<Page> ShownPages
        {
            get { lock (Gate) return Shown.ToList(); }
        }

        internal static void RegisterRenderers()
        {
            lock (Gate)
            {
                foreach (var assembly in Device.GetAssemblies())
                {
                    IEnumerable<HandlerAttribute> attributes;
                    try
                    {
                        attributes = assembly.GetCustomAttributes<HandlerAttribute>().ToList();
                    }
                    catch (Exception)
                    {
                        continue;
                    }
                    foreach (var attribute in attributes.OfType<ExportRendererAttribute>())
                    {
                        // Xamarin.Forms keeps the element type as the attribute's HandlerType and
                        // the renderer as its TargetType (ExportRenderer(typeof(View), typeof(Renderer))).
                        var elementType = (Type)typeof(HandlerAttribute).GetProperty("HandlerType", BindingFlags.Instance | BindingFlags.NonPublic | BindingFlags.Public).GetValue(attribute);
                        var rendererType = (Type)typeof(HandlerAttribute).GetProperty("TargetType", BindingFlags.Instance | BindingFlags.NonPublic | BindingFlags.Public).GetValue(attribute);
                        // A later registration for the same type replaces an earlier one.
                        Handlers[elementType] = rendererType;
                    }
                }
            }
        }

        static Type HandlerFor(Type type)
        {
            for (var t = type; t != null; t = t.BaseType)
            {
                if (Handlers.TryGetValue(t, out var handler))
                    return handler;
            }
            return null;
        }

        static object Create(Type handler, Context context)
        {
            var withContext = handler.GetConstructor(new[] { typeof(Context) });
            return withContext != null ? withContext.Invoke(new object[] { context }) : Activator.CreateInstance(handler);
        }

        public static IVisualElementRenderer GetRenderer(VisualElement bindable) => (IVisualElementRenderer)bindable.GetValue(RendererProperty);

        public static void SetRenderer(VisualElement bindable, IVisualElementRenderer value) => bindable.SetValue(RendererProperty, value);

        /// <summary>
        /// The renderer the element's type is exported with, or a plain one, handed the element.
        /// </summary>
        public static IVisualElementRenderer CreateRendererWithContext(VisualElement element, Context context)
        {
            var handler = HandlerFor(element.GetType());
            IVisualElementRenderer renderer = null;
            if (handler != null && typeof(IVisualElementRenderer).IsAssignableFrom(handler))
                renderer = (IVisualElementRenderer)Create(handler, context);
            if (renderer == null)
                renderer = new DefaultRenderer(context);
            renderer.SetElement(element);
            return renderer;
        }

        /// <summary>
        /// The user's answer to the next alert or action sheet a page shows: a button's text, or
        /// null for its cancel button. The host or a test sets it; unset, each dialog is cancelled.
        /// </summary>
        public static Func<string> DialogAnswer { get; set; }

        // Android's platform shows the alerts and action sheets pages send; here they go to the
        // console and get DialogAnswer's answer a moment later.
        static void SubscribeDialogs()
        {
            MessagingCenter.Unsubscribe<Page, AlertArguments>(Gate, Page.AlertSignalName);
            MessagingCenter.Unsubscribe<Page, ActionSheetArguments>(Gate, Page.ActionSheetSignalName);
            MessagingCenter.Subscribe<Page, AlertArguments>(Gate, Page.AlertSignalName, (page, args) =>
            {
                var answer = DialogAnswer?.Invoke() ?? args.Cancel;
                Console.WriteLine($"[Alert] {args.Title}: {args.Message} [{args.Accept}] [{args.Cancel}] -> {answer}");
                Answer(() => args.SetResult(args.Accept != null && answer == args.Accept));
            });
            MessagingCenter.Subscribe<Page, ActionSheetArguments>(Gate, Page.ActionSheetSignalName, (page, args) =>
            {
                var answer = DialogAnswer?.Invoke() ?? args.Cancel;
                Console.WriteLine($"[ActionSheet] {args.Title}: {string.Join(" | ", args.Buttons ?? new string[0])} [{args.Destruction}] [{args.Cancel}] -> {answer}");
                Answer(() => args.SetResult(answer));
            });
        }

        // The user answers a dialog after it is shown, never while the page that shows it is
        // still being pushed.
        static void Answer(Action answer) => new global::Android.OS.Handler(global::Android.OS.Looper.MainLooper).PostDelayed(answer, 50);

        internal static void SetApplication(Application application, Context context)
        {
            SubscribeDialogs();
            lock (Gate)
            {
                if (_application != null)
                {
                    _application.PropertyChanged -= OnApplicationPropertyChanged;
                    _application.ModalPushed -= OnModalChanged;
                    _application.ModalPopped -= OnModalChanged;
                    _application.DescendantAdded -= OnDescendantAdded;
                    _application.DescendantRemoved -= OnDescendantRemoved;
                }
                // A new application starts with nothing shown.
                foreach (var element in Rendered.ToList())
                    Unrender(element);
                CellRenderers.Clear();
                Popups.Clear();
                Shown.Clear();
                VisibleChain.Clear();
                CurrentPage = null;
                _application = application;
                _context = context;
                if (_window == null)
                {
                    _window = new WindowView(context);
                    _window.DispatchAttachedToWindow();
                }
                application.PropertyChanged += OnApplicationPropertyChanged;
                application.ModalPushed += OnModalChanged;
                application.ModalPopped += OnModalChanged;
                application.DescendantAdded += OnDescendantAdded;
                application.DescendantRemoved += OnDescendantRemoved;
            }
            Sync();
        }

        /// <summary>
        /// Shows a popup page over the others (the popup library calls this).
        /// </summary>
        public static void AddPopup(Page page)
        {
            lock (Gate)
            {
                if (!Popups.Contains(page))
                    Popups.Add(page);
            }
            Sync();
        }

        public static void RemovePopup(Page page)
        {
            lock (Gate)
                Popups.Remove(page);
            Sync();
        }

        /// <summary>
        /// Back goes to the top page; true when it handled it.
        /// </summary>
        internal static bool SendBackButtonPressed()
        {
            Page top;
            lock (Gate)
                top = Popups.LastOrDefault() ?? _application?.MainPage?.Navigation.ModalStack.LastOrDefault() ?? _application?.MainPage;
            return top != null && top.SendBackButtonPressed();
        }

        static void OnApplicationPropertyChanged(object sender, PropertyChangedEventArgs e)
        {
            if (e.PropertyName == nameof(Application.MainPage))
                Sync();
        }

        static void OnModalChanged(object sender, EventArgs e) => Sync();

        // A subtree is added or removed one element at a time; the first element's sync covers
        // the rest, which then already have (or no longer have) their renderers.
        static void OnDescendantAdded(object sender, ElementEventArgs e)
        {
            if (e.Element is VisualElement visual && GetRenderer(visual) != null)
                return;
            Sync();
        }

        static void OnDescendantRemoved(object sender, ElementEventArgs e)
        {
            if (e.Element is VisualElement visual && GetRenderer(visual) == null)
                return;
            Sync();
        }

        static void OnContainerPropertyChanged(object sender, PropertyChangedEventArgs e)
        {
            if (e.PropertyName == "CurrentPage" || e.PropertyName == "Detail")
                Sync();
        }

        static List<Page> Roots()
        {
            var roots = new List<Page>();
            var main = _application?.MainPage;
            if (main != null)
            {
                roots.Add(main);
                roots.AddRange(main.Navigation.ModalStack);
            }
            roots.AddRange(Popups);
            return roots;
        }

        /// <summary>
        /// Brings the renderers in line with the pages shown, then records the page on top.
        /// </summary>
        public static void Sync()
        {
            var notifications = new List<Action>();
            lock (Gate)
            {
                if (_application == null)
                    return;
                if (_syncing)
                {
                    _dirty = true;
                    return;
                }
                _syncing = true;
                try
                {
                    do
                    {
                        _dirty = false;
                        var seen = new HashSet<VisualElement>();
                        foreach (var root in Roots())
                            Render(root, _window, seen);
                        foreach (var gone in Rendered.Where(r => !seen.Contains(r)).ToList())
                            Unrender(gone);
                        foreach (var root in Roots())
                            LayoutPage(root);
                        UpdateCurrentPage(notifications);
                    }
                    while (_dirty);
                }
                finally
                {
                    _syncing = false;
                }
            }
            // Pages hear that they appear, and the host that a page is shown, outside the lock, so
            // a handler that navigates starts a sync of its own.
            foreach (var notify in notifications)
                notify();
        }

        static void Render(Element element, ViewGroup parentView, HashSet<VisualElement> seen)
        {
            if (element is VisualElement visual)
            {
                if (!seen.Add(visual))
                    return;
                var renderer = GetRenderer(visual);
                if (renderer == null)
                {
                    renderer = CreateRendererWithContext(visual, _context);
                    SetRenderer(visual, renderer);
                    Rendered.Add(visual);
                }
                if (renderer.View.Parent != parentView)
                    parentView.AddView(renderer.View);
                if (renderer.View is ViewGroup group)
                    parentView = group;
                if (visual is Page page && (page is IPageContainer<Page> || page is FlyoutPage) && Watched.Add(page))
                    page.PropertyChanged += OnContainerPropertyChanged;
            }
            foreach (var child in ((IElementController)element).LogicalChildren.ToList())
                Render(child, parentView, seen);
            if (element is ITemplatedItemsView<Cell> itemsView)
            {
                foreach (var cell in itemsView.TemplatedItems.ToList())
                {
                    if (!CellRenderers.ContainsKey(cell))
                    {
                        var handler = HandlerFor(cell.GetType());
                        if (handler != null && typeof(CellRenderer).IsAssignableFrom(handler))
                        {
                            var cellRenderer = (CellRenderer)Create(handler, _context);
                            cellRenderer.GetCell(cell, null, parentView, _context);
                            CellRenderers[cell] = cellRenderer;
                        }
                    }
                    if (cell is ViewCell viewCell && viewCell.View != null)
                        Render(viewCell.View, parentView, seen);
                }
            }
        }

        static void Unrender(VisualElement element)
        {
            var renderer = GetRenderer(element);
            Rendered.Remove(element);
            if (element is Page page && Watched.Remove(page))
                page.PropertyChanged -= OnContainerPropertyChanged;
            if (renderer == null)
                return;
            (renderer.View.Parent as ViewGroup)?.RemoveView(renderer.View);
            SetRenderer(element, null);
            renderer.Dispose();
        }

        /// <summary>
        /// Each page on the way down to the innermost one takes the whole screen, as the renderers
        /// of navigation, tabbed and flyout pages lay out the page they show.
        /// </summary>
        static void LayoutPage(Page root)
        {
            var size = Device.Info.ScaledScreenSize;
            foreach (var page in Chain(root))
            {
                try
                {
                    page.Layout(new Rectangle(0, 0, size.Width, size.Height));
                }
                catch (Exception e)
                {
                    Console.WriteLine("Layout of " + page.GetType().Name + " failed: " + e.Message);
                }
            }
        }

        static IEnumerable<Page> Chain(Page page)
        {
            while (page != null)
            {
                yield return page;
                var next = page is FlyoutPage flyout ? flyout.Detail : (page as IPageContainer<Page>)?.CurrentPage;
                if (next == page)
                    yield break;
                page = next;
            }
        }

        static void UpdateCurrentPage(List<Action> notifications)
        {
            var main = _application.MainPage;
            var below = main?.Navigation.ModalStack.LastOrDefault() ?? main;
            // A popup leaves the pages below it shown; the popup library tells the popup itself
            // that it appears.
            var chain = Chain(below).ToList();
            var popup = Popups.LastOrDefault();
            var top = (popup != null ? Chain(popup) : chain).LastOrDefault();

            var leaving = VisibleChain.Where(p => !chain.Contains(p)).Reverse().ToList();
            var coming = chain.Where(p => !VisibleChain.Contains(p)).ToList();
            VisibleChain.Clear();
            VisibleChain.AddRange(chain);
            foreach (var page in leaving)
                notifications.Add(() => ((IPageController)page).SendDisappearing());

            if (top != null && top != CurrentPage)
            {
                CurrentPage = top;
                Shown.Add(top);
                notifications.Add(() => PageShown?.Invoke(null, top));
            }
            else if (top == null)
            {
                CurrentPage = null;
            }
            // The page is shown before it hears that it appears, so a page it opens on appearing
            // is reported after it.
            foreach (var page in coming)
                notifications.Add(() => ((IPageController)page).SendAppearing());
        }

        class WindowView : ViewGroup
        {
            public WindowView(Context context) : base(context) { }
        }

        class DefaultRenderer : VisualElementRenderer<VisualElement>
        {
            public DefaultRenderer(Context context) : base(context) { }
        }
    }
}
