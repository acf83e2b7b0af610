/*
 * GetAll returns the very list it was given, the same instance unchanged, so null in gives null
 * out.
 */
using System.Collections.Generic;

namespace MelviRix.Common.CommonServices.Finder
{
    public class GenericFinder<T> : IGenericFinder<T> where T : class
    {
        public GenericFinder()
        {
        }

        public List<T> GetAll(List<T> TList)
        {
            return TList;
        }
    }
}
