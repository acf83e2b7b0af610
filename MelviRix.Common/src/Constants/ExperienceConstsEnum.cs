/*
 * Lists experience brackets; numbering starts at 1, so None is 1 and Seven_Above is 5, and a
 * default value of 0 matches no member.
 */
namespace MelviRix.Common.Constants
{
    public enum ExperienceConstsEnum
    {
        None = 1,
        One_Two,
        Two_Five,
        Five_Seven,
        Seven_Above
    }
}
