/*
 * Declares a routing effect bound to the platform effect named by its id.
 */
using Xamarin.Forms;

namespace MelviRix.CustomControls.Effects
{
    public class MaskEntryEffect : RoutingEffect
    {
        /// <summary>
        /// The id passed to the base constructor selects the platform effect.
        /// </summary>
        public MaskEntryEffect() : base("MaskEntry.MaskEntryEffect")
        {
        }
    }
}
