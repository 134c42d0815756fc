/*
 * Defines the skill effect data kept in a ScriptableObject. SkillEffAsset holds a list of
 * MultiSkillData steps, and each step carries its own list of SkillEffData effect entries plus
 * mount, colour, damage and callback settings. The two attribute classes only store a description
 * string for code that reads field metadata, such as the option lists on RegisterName and
 * EndRegisterName. Steps are fetched by a 1-based number through Data.
 */
using System;
using System.Collections.Generic;
using UnityEngine;

namespace ALVITIA
{
    /// <summary>
    /// Stores one string, exposed read-only through Description; the uses below pass
    /// comma-separated option lists.
    /// </summary>
    public class DescPopupAttribute : System.Attribute
    {
        private string description;
        public DescPopupAttribute(string description) 
        {
            this.description = description; 
        }

        public string Description
        { 
            get { return description; }
        }
    }

    /// <summary>
    /// Same shape as DescPopupAttribute; its one use here passes an empty string.
    /// </summary>
    public class GameObjRefAttribute : System.Attribute
    {
        private string description;
        public GameObjRefAttribute(string description)
        {
            this.description = description;
        }

        public string Description
        {
            get { return description; }
        }
    }
    [Serializable]
    public class SkillEffData
    {
        public EffectType EffectType;
        public float DelayTime =0f;
        [DescPopup("none,effect1,effect2,effect3,effect4,effect5,beattack,OrbsFly,OrbsAttack,OrbsAttackEnd,OrbsBomb")]
        public string RegisterName;
        [DescPopup("none,OrbsAttack,OrbsAttackEnd,OrbsBomb,SkillEnd")]
        public string EndRegisterName;
        public MountPointType[] ColorItem;
        public float LifeTime;
        [GameObjRef("")]
        public string Effects;
        public EffectBoundType EBoundTypes;
        public MountPointType MountTypes;
        public Vector3 EffectOffect = Vector3.zero;

        public Vector3 Euler=Vector3.zero;

        public bool IsFollow;
    }
    /// <summary>
    /// One step of a skill, made of plain serialized settings. eff is created empty, so a newly
    /// built step never has a null effect list.
    /// </summary>
    [Serializable]
    public class MultiSkillData
    {
        public MountPointType MountTypes = MountPointType.Root;
        public Vector3 Offset = Vector3.zero;
        public float DelayTime = 0f;

        public bool bProjectile;
        public bool bFollow;
        public float WeaponDistortionTime = 0;
        public MountPointType WeaponDistortion = MountPointType.None;
        public bool bChangeSelfColor = false;
        public bool bChangeSelfAll = true;
        public bool bChangeEnemyAll = true;
        public bool bChangeEnemyColor = false;
        public MountPointType[] selfColorMountType;
        public MountPointType[] enemyColorMountType;
        public Color selfRimColor;
        public float selfRimPower = 0f;
        public Color enemyRimColor;
        public float enemyRimPower = 0f;
        public float selfColorLifeTime;
        public float enemyColorLifeTime;
        public float selfColorIntervalTime;
        public float selfColorDelayTime = 0f;
        public float enemyColorDelayTime = 0f;
        public float enemyColorIntervalTime;
        public int skillType = 0;
        public int damageType = 0;
        public Vector2 damageAreaArg=Vector2.zero;   
        public string skillCtrl;
        public float MoveSpeed;
        public int beAttackType=0;
        public Vector3 beAttackArgs = Vector3.zero;//type-1:(dir,up,distance) type-2(x,y,z) //res path
        public int beAttackDir = 0;
        public bool beAttackAnim = false;
        public bool bHaveCallBack = false;
        public int callBackType=0;
        public string callBackArg1 = string.Empty;
        public bool bInheritBaseEffect = false;
        public List<SkillEffData> eff = new List<SkillEffData>();
        
        /// <summary>
        /// Unity's serializer does not save Dictionary fields, so this map is not kept with the
        /// asset.
        /// </summary>
        public Dictionary<object, bool> _editorListItemStates = new Dictionary<object, bool>();
    }
}

public class SkillEffAsset : ScriptableObject
{
    public List<ALVITIA.MultiSkillData> MultiSkills = new List<ALVITIA.MultiSkillData>();

    /// <summary>
    /// step is 1-based: Data(1) returns MultiSkills[0]. A step of 0, a negative step or a step
    /// above Count throws ArgumentOutOfRangeException.
    /// </summary>
    public ALVITIA.MultiSkillData Data(int step)
    {
        return MultiSkills[step - 1];
    }

}
