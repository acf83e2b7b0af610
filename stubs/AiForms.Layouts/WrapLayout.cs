// Stand-in for AiForms.Layouts.WrapLayout: lays its children out left to right, wrapping onto a new row when the width is used up.
namespace AiForms.Layouts
{
    using System;
    using System.Collections.Generic;
    using Xamarin.Forms;

    public class WrapLayout : Layout<View>
    {
        public static readonly BindableProperty SpacingProperty = BindableProperty.Create(
            nameof(Spacing), typeof(double), typeof(WrapLayout), 0d,
            propertyChanged: (b, o, n) => ((WrapLayout)b).InvalidateLayout());

        public static readonly BindableProperty IsSquareProperty = BindableProperty.Create(
            nameof(IsSquare), typeof(bool), typeof(WrapLayout), false,
            propertyChanged: (b, o, n) => ((WrapLayout)b).InvalidateLayout());

        /// <summary>
        /// The gap between two children, across and down.
        /// </summary>
        public double Spacing
        {
            get { return (double)GetValue(SpacingProperty); }
            set { SetValue(SpacingProperty, value); }
        }

        /// <summary>
        /// When true each child is given a height equal to its width.
        /// </summary>
        public bool IsSquare
        {
            get { return (bool)GetValue(IsSquareProperty); }
            set { SetValue(IsSquareProperty, value); }
        }

        protected override SizeRequest OnMeasure(double widthConstraint, double heightConstraint)
        {
            var rows = Arrange(widthConstraint, heightConstraint);
            double width = 0;
            double height = 0;
            foreach (var row in rows)
            {
                width = Math.Max(width, row.Width);
                height += row.Height;
            }

            if (rows.Count > 1)
            {
                height += Spacing * (rows.Count - 1);
            }

            var size = new Size(width, height);
            return new SizeRequest(size, size);
        }

        protected override void LayoutChildren(double x, double y, double width, double height)
        {
            double top = y;
            foreach (var row in Arrange(width, height))
            {
                double left = x;
                foreach (var cell in row.Cells)
                {
                    LayoutChildIntoBoundingRegion(cell.Key, new Rectangle(left, top, cell.Value.Width, row.Height));
                    left += cell.Value.Width + Spacing;
                }

                top += row.Height + Spacing;
            }
        }

        /// <summary>
        /// Splits the visible children into rows that fit within the given width.
        /// </summary>
        private List<Row> Arrange(double widthConstraint, double heightConstraint)
        {
            var rows = new List<Row>();
            Row current = null;
            foreach (var child in Children)
            {
                if (!child.IsVisible)
                {
                    continue;
                }

                var size = child.Measure(widthConstraint, heightConstraint, MeasureFlags.IncludeMargins).Request;
                if (IsSquare)
                {
                    size = new Size(size.Width, size.Width);
                }

                if (current == null || (current.Cells.Count > 0 && current.Width + Spacing + size.Width > widthConstraint))
                {
                    current = new Row();
                    rows.Add(current);
                }

                current.Width += (current.Cells.Count > 0 ? Spacing : 0) + size.Width;
                current.Height = Math.Max(current.Height, size.Height);
                current.Cells.Add(new KeyValuePair<View, Size>(child, size));
            }

            return rows;
        }

        private class Row
        {
            public readonly List<KeyValuePair<View, Size>> Cells = new List<KeyValuePair<View, Size>>();

            public double Width;

            public double Height;
        }
    }
}
