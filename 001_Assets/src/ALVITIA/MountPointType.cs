/*
 * Enumerates named attachment points on a model, numbered 0 to 24 with no gaps. Every member has
 * an explicit number, so reordering the lines does not change any value.
 */
namespace ALVITIA
{
    public enum MountPointType
    {
        Body = 0,
        Head = 1,
        HeadTop = 2,
        LeftShoulder = 3,
        RightShoulder = 4,
        LeftHand = 5,
        RightHand = 6,
        LeftHandWeapon = 7,
        RightHandWeapon = 8,
        Root = 9,
        LeftFoot = 10,
        RightFoot = 11,
        Chest = 12,
        Geom = 13,
        FishingRod = 14,
        ProjectileOrigin = 15,
        WeaponEffect1 = 16,
        WeaponEffect2 = 17,
        Center = 18,
        WingPoint = 19,
        /// <summary>
        /// None sits at 20 in the middle of the list, so it is not an end marker, and the members
        /// after it carry on from 21.
        /// </summary>
        None = 20,
        WeaponDistortion = 21, //weapon distortion point
        LeftAttackPoint = 22,
        RightAttackPoint = 23,
        BeAttackPoint = 24
    }
}
