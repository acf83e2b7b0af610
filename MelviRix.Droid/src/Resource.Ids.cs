namespace MelviRix.Droid
{
    /// <summary>
    /// Ids of the layout and raw resources MainActivity and the splash video name.
    /// </summary>
    public partial class Resource
    {
        public partial class Layout
        {
            public const int Tabbar = 2130903041;
            public const int Toolbar = 2130903042;
        }

        public partial class Raw
        {
            public const int intro_video = 2131099648;
            public const int intro_video_ipad = 2131099649;
        }
    }
}
