// Stand-in for the UXDivers.Artina.Shared types TabControl builds on: ISelectable, ILayoutDirectionAware, LayoutDirection, Rtl, MirrorBehavior, TabStripPlacement, FadeBehavior.
namespace UXDivers.Artina.Shared
{
    using Xamarin.Forms;

    public interface ISelectable
    {
        bool IsSelected { get; set; }
    }

    public enum LayoutDirection
    {
        Ltr,
        Rtl
    }

    /// <summary>
    /// A view that lays itself out anew for a reading direction.
    /// </summary>
    public interface ILayoutDirectionAware
    {
        void SetLayoutDirection(LayoutDirection layoutDirection);
    }

    public enum MirrorBehavior
    {
        Default,
        RTLOnly
    }

    /// <summary>
    /// Right-to-left settings attached to views.
    /// </summary>
    public static class Rtl
    {
        public static readonly BindableProperty MirrorBehaviorProperty = BindableProperty.CreateAttached(
            "MirrorBehavior", typeof(MirrorBehavior), typeof(Rtl), MirrorBehavior.Default);

        public static MirrorBehavior GetMirrorBehavior(BindableObject view) => (MirrorBehavior)view.GetValue(MirrorBehaviorProperty);

        public static void SetMirrorBehavior(BindableObject view, MirrorBehavior value) => view.SetValue(MirrorBehaviorProperty, value);
    }

    public enum TabStripPlacement
    {
        Top,
        Bottom
    }

    /// <summary>
    /// Shows its view when selected and hides it otherwise.
    /// </summary>
    public class FadeBehavior : Behavior<View>
    {
        private View _view;
        private bool _isSelected;

        public bool IsSelected
        {
            get { return _isSelected; }
            set
            {
                _isSelected = value;
                Apply();
            }
        }

        protected override void OnAttachedTo(View bindable)
        {
            base.OnAttachedTo(bindable);
            _view = bindable;
        }

        protected override void OnDetachingFrom(View bindable)
        {
            _view = null;
            base.OnDetachingFrom(bindable);
        }

        private void Apply()
        {
            if (_view != null)
            {
                _view.IsVisible = _isSelected;
                _view.Opacity = _isSelected ? 1 : 0;
            }
        }
    }
}
