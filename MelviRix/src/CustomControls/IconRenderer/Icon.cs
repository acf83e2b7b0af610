/*
 * Label whose constructor chooses the icon font by platform: a .ttf file name on Android and a
 * family name on iOS.
 */
using Xamarin.Forms;

namespace MelviRix.CustomControls.IconRenderer
{
    public class Icon : Label
    {
        public Icon()
        {
            // Any other platform matches no case, so FontFamily keeps the Label default.
            switch (Device.RuntimePlatform)
            {
                case Device.Android:
                    FontFamily = "line-awesome.ttf";
                    break;
                case Device.iOS:
                    FontFamily = "lineawesome";
                    break;
                
            }
        }
    }
}
