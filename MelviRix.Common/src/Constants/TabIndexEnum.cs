/*
 * Names three zero-based tab positions: TabIndex_1 through TabIndex_3 map to 0, 1 and 2.
 */
namespace MelviRix.Common.Constants
{
    public enum TabIndexEnum
    {
        TabIndex_1 = 0,
        TabIndex_2 = 1,
        TabIndex_3 = 2,
    }
}
