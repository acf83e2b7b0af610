/*
 * Generic finder contract whose GetAll takes a list of reference-type items and returns a list.
 */
using System.Collections.Generic;

namespace MelviRix.Common.CommonServices.Finder
{
    public interface IGenericFinder<T> where T : class
    {
        List<T> GetAll(List<T> TList);
    }
}
