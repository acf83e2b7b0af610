using Xamarin.Forms;

namespace MelviRix.CustomControls.FrameCustom
{
    /// <summary>
    /// A frame that DroidFrameCustomRenderer outlines in its OutlineColor, with its CornerRadius.
    /// </summary>
    public class DoodleHeadFrame : Frame
    {
    }
}
