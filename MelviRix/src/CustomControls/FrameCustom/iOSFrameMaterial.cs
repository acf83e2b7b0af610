/*
 * Declares a distinct Frame type that keeps all base Frame behavior unchanged.
 */
using Xamarin.Forms;

namespace MelviRix.CustomControls.FrameCustom
{
    public class iOSFrameMaterial : Frame
    {
        public iOSFrameMaterial()
        {
        }
    }
}
