/*
 * Records where a skill came from (an enemy, an item or a trap) along with its skill type and the
 * matching master record, and ToDamageCause turns that into a DamageCause. The cause type, the
 * display name and the cause attribute are each worked out by switching on the owner type or the
 * skill id. Only the master that matches the owner type is read for the name, so the others may
 * stay null.
 */
using BrateVo.DotRike;
using System;

namespace InGame
{
    public class SkillOwner
    {
        /// <summary>
        /// The masters default to null; callers pass the one that matches skillOwnerType.
        /// </summary>
        public SkillOwner(SkillOwnerType skillOwnerType, SkillType skillId,
                          EnemyMaster enemyMaster = null,
                          ItemMaster itemMaster = null,
                          TrapMaster trapMaster = null)
        {
            SkillOwnerType = skillOwnerType;
            SkillId = skillId;
            EnemyMaster = enemyMaster;
            ItemMaster = itemMaster;
            TrapMaster = trapMaster;
        }

        public SkillOwnerType SkillOwnerType { get; private set; }
        SkillType SkillId { get; set; }
        EnemyMaster EnemyMaster { get; set; }
        ItemMaster ItemMaster { get; set; }
        TrapMaster TrapMaster { get; set; }

        public CauseType CauseType
        {
            get
            {
                switch (this.SkillOwnerType)
                {
                    case SkillOwnerType.Enemy:
                        return CauseType.Enemy;

                    case SkillOwnerType.Item:
                        // For items the cause depends on the item's category, so ItemMaster has to
                        // be set here; unlike SourceName, this path has no null fallback.
                        switch (ItemMaster.Type)
                        {
                            case ItemCategoryType.Gold:
                                return CauseType.ItemGold;

                            case ItemCategoryType.Magic:
                                return CauseType.ItemMagic;

                            case ItemCategoryType.Potion:
                                return CauseType.ItemPotion;

                            case ItemCategoryType.Wand:
                                return CauseType.ItemWand;

                            case ItemCategoryType.Food:
                                return CauseType.ItemFood;

                            case ItemCategoryType.Weapon:
                                return CauseType.ItemWeapon;

                            case ItemCategoryType.Shield:
                                return CauseType.ItemShield;

                            case ItemCategoryType.Arrow:
                                return CauseType.ItemArrow;

                            case ItemCategoryType.Ring:
                                return CauseType.ItemRing;

                            case ItemCategoryType.Crystal:
                                return CauseType.ItemCrystal;

                            // An unknown category fails the assertion and then falls back to
                            // ItemWeapon, so the getter still returns a value.
                            default:
                                Assert.Fail("undefined type: {0}", ItemMaster.Type);
                                return CauseType.ItemWeapon;
                        }

                    case SkillOwnerType.Trap:
                        return CauseType.Trap;

                    default:
                        // An unknown owner type fails the assertion and falls back to Enemy.
                        Assert.Fail("undefiend skill owner type: {0}", this.SkillOwnerType);
                        return CauseType.Enemy;
                }
            }
        }

        /// <summary>
        /// The name shown for the damage source. A missing master gives "???" instead of failing,
        /// and an unknown owner type fails the assertion and gives an empty string.
        /// </summary>
        string SourceName
        {
            get
            {
                switch (this.SkillOwnerType)
                {
                    case SkillOwnerType.Enemy:
                        return EnemyMaster == null ? "???" : EnemyMaster.Name;

                    case SkillOwnerType.Item:
                        return ItemMaster == null ? "???" : ItemMaster.Name;

                    case SkillOwnerType.Trap:
                        return TrapMaster == null ? "???" : TrapMaster.Name;

                    default:
                        Assert.Fail("undefined skill owner type: {0}", this.SkillOwnerType);
                        return String.Empty;
                }
            }
        }

        /// <summary>
        /// Only Blast maps to DisallowEnemyBlast; every other skill id gives None.
        /// </summary>
        CauseAttribute CauseAttribute
        {
            get
            {
                switch (SkillId)
                {
                    case SkillType.Blast:
                        return CauseAttribute.DisallowEnemyBlast;

                    default:
                        return CauseAttribute.None;
                }
            }
        }

        /// <summary>
        /// Each call rebuilds the cause from the current property values.
        /// </summary>
        public DamageCause ToDamageCause()
        {
            return new DamageCause(CauseType, SourceName, CauseAttribute);
        }
    }
}
