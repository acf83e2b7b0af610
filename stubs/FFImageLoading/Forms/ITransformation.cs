// Stand-in for FFImageLoading.Work.ITransformation: a transformation a CachedImage applies to its image.
namespace FFImageLoading.Work
{
    public interface ITransformation
    {
        string Key { get; }
    }
}
