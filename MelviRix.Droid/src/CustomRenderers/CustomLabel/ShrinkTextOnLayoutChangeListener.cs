/*
 * Attached to a TextView as a layout listener, this measures the text as one line with the view's
 * own paint after every layout. It lowers the size one pixel at a time until the text fits between
 * the paddings or reaches the floor.
 */
using Android.Util;
using Android.Views;
using Android.Widget;

namespace MelviRix.Droid.CustomRenderers.CustomLabel
{
    /// <summary>
    /// After each layout, makes the text smaller until one line of it fits the view's width, but
    /// not below 8 scaled pixels.
    /// </summary>
    public class ShrinkTextOnLayoutChangeListener : Java.Lang.Object, View.IOnLayoutChangeListener
    {
        const float MinimumTextSizeSp = 8;
        readonly TextView _textView;

        public ShrinkTextOnLayoutChangeListener(TextView textView)
        {
            _textView = textView;
        }

        public void OnLayoutChange(View v, int left, int top, int right, int bottom, int oldLeft, int oldTop, int oldRight, int oldBottom)
        {
            // The width left for text: bounds from 0 to 300 with 16 px padding on each side give
            // 268. A width of zero or less, as before the first measure, or an empty text stops
            // here.
            var available = right - left - _textView.PaddingLeft - _textView.PaddingRight;
            if (available <= 0 || string.IsNullOrEmpty(_textView.Text))
                return;
            // The floor in pixels is 8 sp times ScaledDensity, for example 16 px at a scaled
            // density of 2.
            var minimum = MinimumTextSizeSp * _textView.Context.Resources.DisplayMetrics.ScaledDensity;
            var size = _textView.TextSize;
            while (size > minimum && _textView.Paint.MeasureText(_textView.Text) > available)
            {
                size -= 1;
                // Setting the size updates the paint, so the next MeasureText sees the smaller
                // size. The size is never raised again, even if the text later gets shorter.
                _textView.SetTextSize(ComplexUnitType.Px, size);
            }
        }
    }
}
