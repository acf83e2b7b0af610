namespace MelviRix.CustomControls.ButtonControl
{
    /// <summary>
    /// The round icon button of the list screens; it takes the same settings as
    /// FloatingActionButton (diameter, icon, colours, command).
    /// </summary>
    public class ArtinaRoundButton : FloatingActionButton
    {
    }
}
