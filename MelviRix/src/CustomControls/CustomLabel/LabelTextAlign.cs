using Xamarin.Forms;

namespace MelviRix.CustomControls.CustomLabel
{
    /// <summary>
    /// Adds no members to Label. Any different behaviour must come from code keyed on this type.
    /// </summary>
    public class LabelTextAlign : Label
    {
        public LabelTextAlign()
        {
        }
    }
}
