/*
 * Enumerates six values, 0 to 5, naming where an effect is bound.
 */
namespace ALVITIA
{
    public enum EffectBoundType
    {
        RootObj = 0,
        WroldPos = 1,
        MountPoint = 2,
        Ground = 3,
        OnlyMountPointPos = 4,
        TargetPos = 5
    }

}
