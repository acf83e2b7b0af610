// Stand-in for FFImageLoading.Transformations.CircleTransformation: crops the image to a circle (no drawing here).
namespace FFImageLoading.Transformations
{
    using FFImageLoading.Work;

    public class CircleTransformation : ITransformation
    {
        public string Key
        {
            get { return "CircleTransformation"; }
        }
    }
}
