/*
 * Declares the six DropHpType values; none, the first, is zero.
 */
namespace DropHp
{
    public enum DropHpType
    {
        none,
        add,
        drop,
        crit,
        miss,
        dead
    }
}
