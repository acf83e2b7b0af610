// Stand-in for Mono.Android's Android.Views: views and view groups that keep the state set on
// them (padding, colours, layout, listeners); there is no screen, so nothing is drawn.
using System;
using System.Collections.Generic;
using Android.Content;
using Android.Content.Res;
using Android.Graphics;
using Android.Graphics.Drawables;
using Android.Runtime;
using Android.Util;

namespace Android.Views
{
    [Flags]
    public enum GravityFlags
    {
        NoGravity = 0,
        CenterHorizontal = 1,
        Left = 3,
        Right = 5,
        CenterVertical = 16,
        Center = 17,
        Top = 48,
        Bottom = 80,
        Start = 8388611,
        End = 8388613
    }

    public enum TextAlignment
    {
        Inherit = 0,
        Gravity = 1,
        TextStart = 2,
        TextEnd = 3,
        Center = 4,
        ViewStart = 5,
        ViewEnd = 6
    }

    public enum DragAction
    {
        Started = 1,
        Location = 2,
        Drop = 3,
        Ended = 4,
        Entered = 5,
        Exited = 6
    }

    [Flags]
    public enum MotionEventActions
    {
        Down = 0,
        Up = 1,
        Mask = 255
    }

    public class MotionEvent : Java.Lang.Object
    {
        public MotionEvent(MotionEventActions action) { Action = action; }

        public MotionEventActions Action { get; }

        public MotionEventActions ActionMasked => Action & MotionEventActions.Mask;
    }

    public class DragEvent : Java.Lang.Object
    {
        public DragEvent(DragAction action, Java.Lang.Object localState, ClipData clipData)
        {
            Action = action;
            LocalState = localState;
            ClipData = clipData;
        }

        public DragAction Action { get; }
        public Java.Lang.Object LocalState { get; }
        public ClipData ClipData { get; }
    }

    public interface IViewParent
    {
        IViewParent Parent { get; }
        void RequestDisallowInterceptTouchEvent(bool disallowIntercept);
    }

    public class View : Java.Lang.Object
    {
        public interface IOnLayoutChangeListener
        {
            void OnLayoutChange(View v, int left, int top, int right, int bottom, int oldLeft, int oldTop, int oldRight, int oldBottom);
        }

        public interface IOnDragListener
        {
            bool OnDrag(View v, DragEvent e);
        }

        public interface IOnTouchListener
        {
            bool OnTouch(View v, MotionEvent e);
        }

        public class DragShadowBuilder : Java.Lang.Object
        {
            public DragShadowBuilder(View view) { View = view; }

            public View View { get; }
        }

        readonly List<IOnLayoutChangeListener> _layoutListeners = new List<IOnLayoutChangeListener>();

        public View(Context context) { Context = context; }

        /// <summary>
        /// The attribute set is ignored, so nothing from layout XML is applied, unlike Android.
        /// </summary>
        public View(Context context, IAttributeSet attrs) : this(context) { }

        /// <summary>
        /// Context stays null on a view made this way, whereas the binding on a device reads it
        /// from the Java object.
        /// </summary>
        public View(IntPtr javaReference, JniHandleOwnership transfer) : base(javaReference, transfer) { }

        public Context Context { get; }
        public virtual int Id { get; set; } = -1;
        public IViewParent Parent { get; internal set; }
        public bool IsAttachedToWindow { get; private set; }

        public int PaddingLeft { get; private set; }
        public int PaddingTop { get; private set; }
        public int PaddingRight { get; private set; }
        public int PaddingBottom { get; private set; }

        public virtual void SetPadding(int left, int top, int right, int bottom)
        {
            PaddingLeft = left; PaddingTop = top; PaddingRight = right; PaddingBottom = bottom;
        }

        public Drawable Background { get; set; }
        public ColorStateList BackgroundTintList { get; set; }
        public TextAlignment TextAlignment { get; set; } = TextAlignment.Gravity;
        public ViewGroup.LayoutParams LayoutParameters { get; set; }
        public bool VerticalScrollBarEnabled { get; set; } = true;

        public virtual void SetBackgroundColor(Color color) { Background = new ColorDrawable(color); }

        public void SetBackgroundDrawable(Drawable d) { Background = d; }

        public int Left { get; private set; }
        public int Top { get; private set; }
        public int Right { get; private set; }
        public int Bottom { get; private set; }
        public int Width => Right - Left;
        public int Height => Bottom - Top;

        /// <summary>
        /// Places the view; listeners hear of a change of bounds.
        /// </summary>
        public void Layout(int l, int t, int r, int b)
        {
            int oldL = Left, oldT = Top, oldR = Right, oldB = Bottom;
            Left = l; Top = t; Right = r; Bottom = b;
            var changed = l != oldL || t != oldT || r != oldR || b != oldB;
            OnLayout(changed, l, t, r, b);
            if (changed)
            {
                foreach (var listener in _layoutListeners.ToArray())
                    listener.OnLayoutChange(this, l, t, r, b, oldL, oldT, oldR, oldB);
            }
        }

        protected virtual void OnLayout(bool changed, int left, int top, int right, int bottom) { }

        public void AddOnLayoutChangeListener(IOnLayoutChangeListener listener) => _layoutListeners.Add(listener);

        public void RemoveOnLayoutChangeListener(IOnLayoutChangeListener listener) => _layoutListeners.Remove(listener);

        public IOnDragListener DragListener { get; private set; }

        public void SetOnDragListener(IOnDragListener l) { DragListener = l; }

        /// <summary>
        /// A drag needs a touch screen; the headless device starts none.
        /// </summary>
        public bool StartDrag(ClipData data, DragShadowBuilder shadowBuilder, Java.Lang.Object myLocalState, int flags) => false;

        /// <summary>
        /// Only OnDraw and DispatchDraw run here, so no background, scroll bars or foreground are
        /// drawn as Android's View.draw draws them.
        /// </summary>
        public virtual void Draw(Canvas canvas)
        {
            OnDraw(canvas);
            DispatchDraw(canvas);
        }

        protected virtual void OnDraw(Canvas canvas) { }

        /// <summary>
        /// ViewGroup does not override this, so children are never drawn, unlike Android, where a
        /// ViewGroup draws each child here.
        /// </summary>
        protected virtual void DispatchDraw(Canvas canvas) { }

        protected virtual void OnAttachedToWindow() { }

        protected virtual void OnDetachedFromWindow() { }

        internal void DispatchAttachedToWindow()
        {
            if (IsAttachedToWindow)
                return;
            IsAttachedToWindow = true;
            OnAttachedToWindow();
        }

        internal void DispatchDetachedFromWindow()
        {
            if (!IsAttachedToWindow)
                return;
            IsAttachedToWindow = false;
            OnDetachedFromWindow();
        }
    }

    /// <summary>
    /// Android's ViewGroup is abstract and must place its children in onLayout; this one can be
    /// created, and its OnLayout leaves children unplaced, so each keeps zero bounds until it is
    /// laid out itself.
    /// </summary>
    public class ViewGroup : View, IViewParent
    {
        public class LayoutParams : Java.Lang.Object
        {
            public const int MatchParent = -1;
            public const int WrapContent = -2;

            public LayoutParams(int width, int height) { Width = width; Height = height; }

            public LayoutParams(LayoutParams source) : this(source.Width, source.Height) { }

            public int Width { get; set; }
            public int Height { get; set; }
        }

        public class MarginLayoutParams : LayoutParams
        {
            /// <summary>
            /// Margins are not copied even when the source is a MarginLayoutParams, whereas Android
            /// has a constructor taking one that copies them.
            /// </summary>
            public MarginLayoutParams(LayoutParams source) : base(source) { }

            public int LeftMargin { get; set; }
            public int TopMargin { get; set; }
            public int RightMargin { get; set; }
            public int BottomMargin { get; set; }

            public void SetMargins(int left, int top, int right, int bottom)
            {
                LeftMargin = left; TopMargin = top; RightMargin = right; BottomMargin = bottom;
            }
        }

        readonly List<View> _children = new List<View>();

        public ViewGroup(Context context) : base(context) { }

        public int ChildCount => _children.Count;

        public View GetChildAt(int index) => _children[index];

        public virtual void AddView(View child)
        {
            // A child that already has a parent is moved here, while Android throws
            // IllegalStateException until the child is removed from its old parent.
            if (child.Parent is ViewGroup old)
                old.RemoveView(child);
            _children.Add(child);
            child.Parent = this;
            if (IsAttachedToWindow)
                child.DispatchAttachedToWindow();
        }

        public virtual void RemoveView(View child)
        {
            if (_children.Remove(child))
            {
                child.DispatchDetachedFromWindow();
                child.Parent = null;
            }
        }

        public bool DisallowInterceptTouchEvent { get; private set; }

        public virtual void RequestDisallowInterceptTouchEvent(bool disallowIntercept)
        {
            DisallowInterceptTouchEvent = disallowIntercept;
            Parent?.RequestDisallowInterceptTouchEvent(disallowIntercept);
        }

        IViewParent IViewParent.Parent => Parent;

        protected override void OnAttachedToWindow()
        {
            base.OnAttachedToWindow();
            foreach (var child in _children.ToArray())
                child.DispatchAttachedToWindow();
        }

        protected override void OnDetachedFromWindow()
        {
            foreach (var child in _children.ToArray())
                child.DispatchDetachedFromWindow();
            base.OnDetachedFromWindow();
        }
    }

    public class Surface : Java.Lang.Object
    {
        public Surface(SurfaceTexture surfaceTexture) { SurfaceTexture = surfaceTexture; }

        public SurfaceTexture SurfaceTexture { get; }
    }

    /// <summary>
    /// Its surface texture becomes available once it is attached to the window and laid out with a
    /// size, as on a device, and is destroyed on detach.
    /// </summary>
    public class TextureView : View
    {
        public interface ISurfaceTextureListener
        {
            void OnSurfaceTextureAvailable(SurfaceTexture surface, int width, int height);
            bool OnSurfaceTextureDestroyed(SurfaceTexture surface);
            void OnSurfaceTextureSizeChanged(SurfaceTexture surface, int width, int height);
            /// <summary>
            /// This stub never calls this, since it delivers no frames; Android calls it whenever
            /// the texture is updated.
            /// </summary>
            void OnSurfaceTextureUpdated(SurfaceTexture surface);
        }

        SurfaceTexture _surface;

        public TextureView(Context context) : base(context) { }

        public ISurfaceTextureListener SurfaceTextureListener { get; set; }

        public SurfaceTexture SurfaceTexture => _surface;

        void MakeSurface()
        {
            if (_surface != null || !IsAttachedToWindow || Width <= 0 || Height <= 0)
                return;
            _surface = new SurfaceTexture(0);
            SurfaceTextureListener?.OnSurfaceTextureAvailable(_surface, Width, Height);
        }

        protected override void OnAttachedToWindow()
        {
            base.OnAttachedToWindow();
            MakeSurface();
        }

        protected override void OnLayout(bool changed, int left, int top, int right, int bottom)
        {
            base.OnLayout(changed, left, top, right, bottom);
            if (_surface == null)
                MakeSurface();
            else if (changed)
                SurfaceTextureListener?.OnSurfaceTextureSizeChanged(_surface, Width, Height);
        }

        protected override void OnDetachedFromWindow()
        {
            if (_surface != null)
            {
                SurfaceTextureListener?.OnSurfaceTextureDestroyed(_surface);
                _surface = null;
            }
            base.OnDetachedFromWindow();
        }
    }
}
