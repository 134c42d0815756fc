/*
 * Enumerates five effect kinds, 0 to 4, by who or where they apply.
 */
namespace ALVITIA
{
    public enum EffectType
    {
        OneSelf = 0,
        Orbs = 1,
        TargetPos = 2,
        Target = 3,
        TargetBeattack = 4
    }

}
