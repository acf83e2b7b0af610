/*
 * Converts a value to a destination type, with the source type given either as a generic argument
 * or taken as object.
 */
namespace MelviRix.Common.Mapper
{
    public interface IServiceEntityMapper
    {
        TDestination Map<TSource, TDestination>(TSource value);

        TDestination Map<TDestination>(object value);
    }
}
