/*
 * An empty class with no members. It has no access modifier, so it is internal to this assembly.
 */
namespace MelviRix.Common.Constants
{
    class GeneralConstsEnum
    {
    }
}
