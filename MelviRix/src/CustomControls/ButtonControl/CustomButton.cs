/*
 * A Button subclass that exposes press, release and move as events. Each public virtual On method
 * raises its matching event with empty args and does nothing when no handler is attached. The
 * class itself never calls these methods.
 */
using System;

using Xamarin.Forms;

namespace MelviRix.CustomControls.ButtonControl
{
    public class CustomButton : Button
    {
        public event EventHandler Pressed;

        public event EventHandler Released;

        public event EventHandler Move;

        public virtual void OnPressed()
        {
            Pressed?.Invoke(this, EventArgs.Empty);
        }

        public virtual void OnReleased()
        {
            Released?.Invoke(this, EventArgs.Empty);
        }
        public virtual void OnMove()
        {
            Move?.Invoke(this, EventArgs.Empty);
        }
    }
}
