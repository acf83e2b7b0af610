/*
 * Adds pinch, pan and double-tap recognizers to a cached image and drives its Scale,
 * AnchorX/AnchorY and TranslationX/TranslationY from them. A pinch sets the zoom anchor when it
 * starts and multiplies the scale while it runs. A pan moves the image only while the scale is
 * above 1, measured from where the image sat when the pan began. Reset is reached by a double tap
 * or by a pinch that ends at 1x.
 */
using System;
using FFImageLoading.Forms;
using Xamarin.Forms;

namespace MelviRix.CustomControls.CustomImage
{
    /// <summary>
    /// A cached image the user can zoom with two fingers (1x to 4x) and move while zoomed; a double
    /// tap returns it to its normal size.
    /// </summary>
    public class ZoomImage : CachedImage
    {
        private const double MinScale = 1;
        private const double MaxScale = 4;

        private double _startX;
        private double _startY;

        public ZoomImage()
        {
            var pinch = new PinchGestureRecognizer();
            pinch.PinchUpdated += OnPinchUpdated;
            GestureRecognizers.Add(pinch);

            var pan = new PanGestureRecognizer();
            pan.PanUpdated += OnPanUpdated;
            GestureRecognizers.Add(pan);

            var doubleTap = new TapGestureRecognizer { NumberOfTapsRequired = 2 };
            doubleTap.Tapped += (sender, e) => Reset();
            GestureRecognizers.Add(doubleTap);
        }

        private void OnPinchUpdated(object sender, PinchGestureUpdatedEventArgs e)
        {
            switch (e.Status)
            {
                case GestureStatus.Started:
                    AnchorX = e.ScaleOrigin.X;
                    AnchorY = e.ScaleOrigin.Y;
                    break;
                case GestureStatus.Running:
                    // e.Scale is the change since the previous update, so it multiplies the
                    // current scale and the result is clamped to 1..4: at 2, a step of 1.5 gives
                    // 3, and a further 1.5 gives 4.5, which is held at 4.
                    Scale = Math.Max(MinScale, Math.Min(MaxScale, Scale * e.Scale));
                    break;
                case GestureStatus.Completed:
                    if (Scale <= MinScale)
                        Reset();
                    break;
            }
        }

        private void OnPanUpdated(object sender, PanUpdatedEventArgs e)
        {
            if (Scale <= MinScale)
                return;

            switch (e.StatusType)
            {
                case GestureStatus.Started:
                    _startX = TranslationX;
                    _startY = TranslationY;
                    break;
                case GestureStatus.Running:
                    // Scaling by s adds Width*(s-1) of overflow, half on each side, so translation
                    // stays within that half: a 300-wide image at 2x may move at most 150 either
                    // way.
                    var limitX = Width * (Scale - 1) / 2;
                    var limitY = Height * (Scale - 1) / 2;
                    TranslationX = Math.Max(-limitX, Math.Min(limitX, _startX + e.TotalX));
                    TranslationY = Math.Max(-limitY, Math.Min(limitY, _startY + e.TotalY));
                    break;
            }
        }

        private void Reset()
        {
            Scale = MinScale;
            TranslationX = 0;
            TranslationY = 0;
        }
    }
}
