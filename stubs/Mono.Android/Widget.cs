// Stand-in for Mono.Android's Android.Widget and Android.Webkit: text views, edit texts, buttons,
// lists, video and web views that keep the state set on them (a web view loads the app's packaged
// assets and keeps the JavaScript interfaces added to it), a cookie manager that keeps no cookie,
// and toasts written to the console.
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Reflection;
using System.Threading.Tasks;
using Android.Content;
using Android.Graphics;
using Android.Runtime;
using Android.Text;
using Android.Util;
using Android.Views;

namespace Android.Widget
{
    public class TextView : View
    {
        public enum BufferType
        {
            Normal = 0,
            Spannable = 1
        }

        public TextView(Context context) : base(context) { }

        public string Text { get; set; } = string.Empty;
        public Java.Lang.ICharSequence TextFormatted { get; private set; }
        public string Hint { get; set; }
        public InputTypes InputType { get; set; } = InputTypes.ClassText;
        public GravityFlags Gravity { get; set; } = GravityFlags.Top | GravityFlags.Start;
        public Color CurrentTextColor { get; private set; } = Color.Black;
        public Color CurrentHintTextColor { get; private set; } = Color.Gray;
        public bool SingleLine { get; private set; }
        public int MaxLines { get; private set; } = int.MaxValue;
        public int Lines { get; private set; } = -1;
        public bool AllCaps { get; private set; }
        public TextPaint Paint { get; } = new TextPaint();

        public float TextSize
        {
            get => Paint.TextSize;
            set => Paint.TextSize = value;
        }

        public void SetText(Java.Lang.ICharSequence text, BufferType type)
        {
            TextFormatted = text;
            Text = text?.ToString() ?? string.Empty;
        }

        public void SetTextColor(Color color) { CurrentTextColor = color; }

        public void SetHintTextColor(Color color) { CurrentHintTextColor = color; }

        public void SetSingleLine(bool singleLine)
        {
            SingleLine = singleLine;
            MaxLines = singleLine ? 1 : int.MaxValue;
        }

        public void SetMaxLines(int maxLines) { MaxLines = maxLines; }

        public void SetLines(int lines)
        {
            Lines = lines;
            MaxLines = lines;
        }

        public void SetAllCaps(bool allCaps) { AllCaps = allCaps; }

        public void SetTextSize(ComplexUnitType unit, float size)
        {
            var density = Context?.Resources?.DisplayMetrics?.ScaledDensity ?? 1f;
            TextSize = unit == ComplexUnitType.Px ? size : size * density;
        }
    }

    public class TextPaint : Android.Graphics.Paint
    {
    }

    public class EditText : TextView
    {
        public EditText(Context context) : base(context) { }
    }

    public class Button : TextView
    {
        public Button(Context context) : base(context) { }
    }

    public interface IAdapter
    {
        int Count { get; }
    }

    public interface IListAdapter : IAdapter
    {
    }

    public interface IWrapperListAdapter : IListAdapter
    {
        IListAdapter WrappedAdapter { get; }
    }

    public abstract class BaseAdapter : Java.Lang.Object, IListAdapter
    {
        public abstract int Count { get; }

        /// <summary>
        /// Nothing is drawn, so there are no rows to redraw.
        /// </summary>
        public virtual void NotifyDataSetChanged() { }
    }

    public class AdapterView : ViewGroup
    {
        public interface IOnItemLongClickListener
        {
            bool OnItemLongClick(AdapterView parent, View view, int position, long id);
        }

        public AdapterView(Context context) : base(context) { }

        public IListAdapter Adapter { get; set; }

        public IOnItemLongClickListener OnItemLongClickListener { get; set; }

        /// <summary>
        /// The position of the row that holds the view, or -1.
        /// </summary>
        public int GetPositionForView(View view)
        {
            for (var v = view; v != null; v = v.Parent as View)
            {
                if (v.Parent == this)
                {
                    for (var i = 0; i < ChildCount; i++)
                        if (GetChildAt(i) == v)
                            return i;
                }
            }
            return -1;
        }
    }

    public class ListView : AdapterView
    {
        public ListView(Context context) : base(context) { }
    }

    public class VideoView : View
    {
        public VideoView(Context context) : base(context) { }

        public VideoView(IntPtr javaReference, JniHandleOwnership transfer) : base(javaReference, transfer) { }

        public VideoView(Context context, IAttributeSet attrs) : base(context, attrs) { }

        public bool IsPlaying { get; private set; }

        public int CurrentPosition { get; private set; }

        public virtual void Start() { IsPlaying = true; }

        public virtual void Pause() { IsPlaying = false; }

        public virtual void SeekTo(int msec) { CurrentPosition = msec; }
    }

    public enum ToastLength
    {
        Short = 0,
        Long = 1
    }

    public class Toast : Java.Lang.Object
    {
        Toast(string text, ToastLength duration) { Text = text; Duration = duration; }

        public string Text { get; }

        public ToastLength Duration { get; }

        public static Toast MakeText(Context context, string text, ToastLength duration) => new Toast(text, duration);

        /// <summary>
        /// The toast goes to the console.
        /// </summary>
        public void Show() => Console.WriteLine("Toast (" + Duration + "): " + Text);
    }
}

namespace Android.Webkit
{
    public class WebSettings : Java.Lang.Object
    {
        public bool AllowUniversalAccessFromFileURLs { get; set; }
        public bool AllowFileAccessFromFileURLs { get; set; }
        public bool JavaScriptEnabled { get; set; }
        public bool BuiltInZoomControls { get; set; }
        public bool DisplayZoomControls { get; set; } = true;
        public bool AppCacheEnabled { get; private set; }

        public void SetAppCacheEnabled(bool flag) { AppCacheEnabled = flag; }
    }

    public enum ClientError
    {
        FileNotFound = -14
    }

    /// <summary>
    /// Marks a method of an interface added with AddJavascriptInterface that the page's script
    /// may call; the others are out of its reach.
    /// </summary>
    [AttributeUsage(AttributeTargets.Method)]
    public sealed class JavascriptInterfaceAttribute : Attribute { }

    public interface IValueCallback
    {
    }

    /// <summary>
    /// Hears what the web view does with a page: started, an error, finished (also after an
    /// error).
    /// </summary>
    public class WebViewClient : Java.Lang.Object
    {
        public virtual void OnPageStarted(WebView view, string url, Bitmap favicon) { }

        public virtual void OnReceivedError(WebView view, ClientError errorCode, string description, string failingUrl) { }

        public virtual void OnPageFinished(WebView view, string url) { }
    }

    /// <summary>
    /// Loads nothing over the network: it keeps the address it was asked for and how often it
    /// reloaded. A file:///android_asset/ address is read from the app's packaged assets.
    /// </summary>
    public class WebView : ViewGroup
    {
        const string AssetAddress = "file:///android_asset/";

        WebViewClient _client = new WebViewClient();
        readonly Dictionary<string, Java.Lang.Object> _javascriptInterfaces = new Dictionary<string, Java.Lang.Object>();

        public WebView(Context context) : base(context) { }

        public WebSettings Settings { get; } = new WebSettings();

        public string Url { get; private set; }

        public int ReloadCount { get; private set; }

        /// <summary>
        /// The page shown: the HTML handed over or read from the assets.
        /// </summary>
        public string Data { get; private set; }

        public void SetWebViewClient(WebViewClient client) { _client = client; }

        /// <summary>
        /// A missing asset gives Android's file-not-found error, and no page.
        /// </summary>
        public virtual void LoadUrl(string url)
        {
            Url = url;
            Data = null;
            _client.OnPageStarted(this, url, null);
            if (url.StartsWith(AssetAddress))
            {
                try
                {
                    using (var reader = new StreamReader(Context.Assets.Open(url.Substring(AssetAddress.Length))))
                        Data = reader.ReadToEnd();
                }
                catch (IOException)
                {
                    _client.OnReceivedError(this, ClientError.FileNotFound, "net::ERR_FILE_NOT_FOUND", url);
                }
            }
            _client.OnPageFinished(this, url);
        }

        public void LoadDataWithBaseURL(string baseUrl, string data, string mimeType, string encoding, string historyUrl)
        {
            Url = baseUrl;
            Data = data;
            _client.OnPageStarted(this, baseUrl, null);
            _client.OnPageFinished(this, baseUrl);
        }

        /// <summary>
        /// A headless device has no JavaScript engine: the script is not run.
        /// </summary>
        public void EvaluateJavascript(string script, IValueCallback resultCallback) { }

        public void Reload() { ReloadCount++; }

        public void AddJavascriptInterface(Java.Lang.Object obj, string name) { _javascriptInterfaces[name] = obj; }

        /// <summary>
        /// What the page's script does with name.method(args): calls the method exported as that
        /// method and marked [JavascriptInterface] of the interface added as name, on a thread of
        /// its own, as Android's bridge does; it needs JavaScript on.
        /// </summary>
        public object CallJavascriptInterface(string name, string method, params object[] args)
        {
            if (!Settings.JavaScriptEnabled)
                throw new InvalidOperationException("JavaScript is off: the page's script does not run.");
            var target = _javascriptInterfaces[name];
            var member = target.GetType().GetMethods().Single(m => m.IsDefined(typeof(JavascriptInterfaceAttribute))
                && m.GetCustomAttribute<Java.Interop.ExportAttribute>()?.Name == method);
            return Task.Run(() => member.Invoke(target, args)).GetAwaiter().GetResult();
        }
    }

    public class CookieManager : Java.Lang.Object
    {
        public static CookieManager Instance { get; } = new CookieManager();

        /// <summary>
        /// Nothing on the headless device reads a cookie, so none is kept.
        /// </summary>
        public void SetAcceptCookie(bool accept) { }

        public void RemoveAllCookie() { }

        public void SetCookie(string url, string value) { }
    }
}
