/*
 * Grows the editor's requested height with its number of non-empty text lines whenever the text
 * changes, using the public lineHeight field as the height of one line. The handler is subscribed
 * in the constructor and removed in the finalizer, and it does nothing while lineHeight is zero.
 */
using System;
using Xamarin.Forms;

namespace MelviRix.CustomControls.EditorControl
{
    public class CustomEditor : Editor
    {
        public static readonly BindableProperty IsScrollableProperty = BindableProperty.Create("IsScrollableProperty", typeof(bool), typeof(CustomEditor), false, BindingMode.OneWay);

        bool sized;
        /// <summary>
        /// Default value of Lines when nothing is bound.
        /// </summary>
        static int _defaultLineSetting = -1;
        /// <summary>
        /// Height of one text line; while it stays 0 the text-change handler leaves the height
        /// alone.
        /// </summary>
        public double lineHeight;

        public static readonly BindableProperty LinesProperty = BindableProperty.Create("Lines", typeof(int), typeof(CustomEditor), _defaultLineSetting, BindingMode.OneWay);

        public bool IsScrollable
        {
            get { return (bool)GetValue(IsScrollableProperty); }
            set { SetValue(IsScrollableProperty, value); }
        }

        public int Lines
        {
            get { return (int)GetValue(LinesProperty); }
            set { SetValue(LinesProperty, value); }
        }

        public CustomEditor()
        {
            TextChanged += CustomEditor_TextChanged;
        }

        ~CustomEditor()
        {
            TextChanged -= CustomEditor_TextChanged;
        }

        protected override void OnSizeAllocated(double width, double height)
        {
            base.OnSizeAllocated(width, height);
        }

        void CustomEditor_TextChanged(object sender, TextChangedEventArgs e)
        {
            if (lineHeight != 0)
            {
                double newHeight;
                // Empty pieces are dropped, so "a\nb\nc" gives 3 pieces and 2 here, "a\n\nb" gives
                // 1, and "a\n" or empty text give 0 or -1.
                var numberOfLines = (Text ?? string.Empty).Split(new string[] { "\n" }, StringSplitOptions.RemoveEmptyEntries).Length - 1;

                // Zero or negative counts mean one visible line. With lineHeight 20, "a\nb\nc"
                // gives 2 here and a height of 60.
                if (numberOfLines <= 0)
                    newHeight = lineHeight;
                else
                    newHeight = lineHeight * (numberOfLines + 1);

                // HeightRequest is only set when the computed height differs from the current
                // Height.
                if (Height != newHeight)
                    HeightRequest = newHeight;
            }
        }
    }
}
