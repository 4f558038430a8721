/*
 * Builds and maintains one fighter's combat stats and timed effects in the battle simulation.
 * InitStaticData must run first: it loads character, weapon, equipment, upgrade and accessory
 * data, adds the camp's battlefield bonuses, creates HP and shield, and computes every derived
 * stat. After that, effects enter through ApplyEffect and leave through the Clear methods or
 * UpdateEffectDurations. Each of these changes AffectingEffectList and then recomputes only the
 * stat the effect touches, because each Calculate method rebuilds its stat from the static data
 * plus every Buff in that list. Damage flows through WasHit: shield first, then HP, then the
 * attacker's vampiric heal. HP reaching zero raises OnDeadCallback.
 */
using System;
using System.Collections.Generic;
using UnityEngine;
using TrueSync;
using EvtaRio.Library;
using Gunplay.Data;

namespace Gunplay.Game
{
    /// <summary>
    /// Every Calculate method reads CharData, WeaponData, EquipData and the accumulated upgrade
    /// data, so calling one before InitStaticData fails on null data.
    /// </summary>
    public class CharacterUnit
    {
        /// <summary>
        /// Run-speed multiplier used while SetStakingState(true) is in force.
        /// </summary>
        const float SLOW_DOWN = 0.5f;

        // 事件部分
        public System.Action<int, FP> OnAttributeChange;
        public System.Action<DynamicEffectData> OnEffectBuffActivate;   // 加成效果生效時呼叫
        public System.Action<DynamicEffectData> OnEffectBuffExpire;   // 加成效果失效時呼叫
        public System.Action<DynamicEffectData> OnEffectStatusActivate; // 狀態效果生效時呼叫
        public System.Action<DynamicEffectData> OnEffectStatusExpire;   // 狀態效果失效時呼叫
        public System.Action OnDeadCallback;

        //陣地球效果
        public CampTotalBattlefieldEffectData _CampTotalBattlefieldEffectData;

        /// <summary>
        /// The simulator's ClassOwner is cast to CharacterInputController in InitStaticData, WasHit
        /// and ApplyEffect, so the owner must be one.
        /// </summary>
        public CharacterUnit(PhysicalSimulator pSimulator)
        {
            // Created here rather than in InitStaticData, so HasEffectStatus and the Clear methods
            // work on an empty list before the stats are loaded.
            AffectingEffectList = new List<DynamicEffectData>();

            Simulator = pSimulator;
        }

        public BaseMinMaxValue HPData { get; private set; }
        public FlexibleMinMaxValue ShieldData { get; private set; }
        public FP RunSpd { get; private set; }
        public FP DmgReduce { get; private set; }
        public int Atk { get; private set; }
        public FP AtkRange { get; private set; }
        public int RateOfFire { get; private set; }
        public FP Hit { get; private set; }
        public FP Dodge { get; private set; }

        public PhysicalSimulator Simulator { get; private set; }
        public WeaponPhysicalSimulator WeaponSimulator { get; private set; }

        public CharData CharData { get; private set; }
        public WeaponData WeaponData { get; private set; }
        public EquipData EquipData { get; private set; }
        public SkillData ActiveSkill1 { get; private set; }
        public SkillData ActiveSkill2 { get; private set; }
        public SkillData ActiveSkill3 { get; private set; }

        /// <summary>
        /// Flat bonuses from weapon and equipment accessories, keyed by the CharAttribute integer
        /// value and filled once in InitStaticData.
        /// </summary>
        private Dictionary<int, float> accessoryAttributeChangeDict;

        /// <summary>
        /// Holds both Buff and Status effects. Only Buff entries change stats, through
        /// CalculateEffectBuffValue. Status entries are only read by HasEffectStatus and
        /// CheckAndApplyVampiricHeal.
        /// </summary>
        public List<DynamicEffectData> AffectingEffectList { get; private set; }
        /// <summary>
        /// Either 1.0 or SLOW_DOWN, and applied last in CalculateRunSpd.
        /// </summary>
        private float stakingSpeedMutiplier = 1.0f;

        public WeaponUpgradeData AccumulatedWeaponUpgradeData { get; private set; }
        public EquipUpgradeData AccumulatedEquipUpgradeData { get; private set; }

        public void InitStaticData(Feature.PlayerStaticDataInfo pPlayerStaticDataInfo)
        {
            int charID = pPlayerStaticDataInfo.charID;
            int rankHpUp = pPlayerStaticDataInfo.rankHpUp;
            var weaponData = pPlayerStaticDataInfo.weaponData;
            var equipData = pPlayerStaticDataInfo.equipData;

            // int.Parse throws FormatException if the id string is not a plain integer.
            int weaponID = int.Parse(weaponData.Id);
            int weaponLevel = weaponData.Level;

            int equipID = int.Parse(equipData.Id);
            int equipLevel = equipData.Level;

            #region 取得全場地球數值加成

            var _BattlefieldEffectList = Feature.MatchData.Instance.GetBattlefieldEffectDataListForGameplay(Feature.BattleData.Instance.CurBattlefieldID);
            _CampTotalBattlefieldEffectData = new CampTotalBattlefieldEffectData();
            _CampTotalBattlefieldEffectData.Camp = (Simulator.ClassOwner as CharacterInputController).Camp;


            // Only effects whose AffectCampType matches this unit's camp count. Their Multiple
            // values add up per property, and property types not listed in the switch are ignored.
            // For example, two ATK effects of 0.1 and 0.05 give TotalATK 0.15.
            foreach (var e in _BattlefieldEffectList)
                if (_CampTotalBattlefieldEffectData.Camp == e.AffectCampType)
                    switch ((BattlefieldEffectData.PropertyType)e.AffectPropertyType)
                    {
                        case BattlefieldEffectData.PropertyType.Score: _CampTotalBattlefieldEffectData.TotalScore += e.Multiple; break;
                        case BattlefieldEffectData.PropertyType.Coin: _CampTotalBattlefieldEffectData.TotalCoin += e.Multiple; break;
                        case BattlefieldEffectData.PropertyType.Exp: _CampTotalBattlefieldEffectData.TotalExp += e.Multiple; break;
                        case BattlefieldEffectData.PropertyType.ATK: _CampTotalBattlefieldEffectData.TotalATK += e.Multiple; break;
                        case BattlefieldEffectData.PropertyType.MaxHP: _CampTotalBattlefieldEffectData.TotalMaxHP += e.Multiple; break;
                    }

            #endregion

            CharData = CharDataManager.Instance.Find(charID);
            WeaponData = WeaponDataManager.Instance.Find(weaponID);
            EquipData = EquipDataManager.Instance.Find(equipID);

            // A skill id of -1 means the slot is empty, so the slot stays null. GetSkillIndex
            // relies on this null check.
            ActiveSkill1 = CharData.ActiveSkill1 != -1 ? SkillDataManager.Instance.Find(CharData.ActiveSkill1) : null;
            ActiveSkill2 = CharData.ActiveSkill2 != -1 ? SkillDataManager.Instance.Find(CharData.ActiveSkill2) : null;
            ActiveSkill3 = CharData.ActiveSkill3 != -1 ? SkillDataManager.Instance.Find(CharData.ActiveSkill3) : null;

            AccumulatedWeaponUpgradeData = WeaponUpgradeDataManager.Instance.GetAccumulatedUpgradeData(weaponID, weaponLevel);
            AccumulatedEquipUpgradeData = EquipUpgradeDataManager.Instance.GetAccumulatedUpgradeData(equipID, equipLevel);

            accessoryAttributeChangeDict = new Dictionary<int, float>();
            // Both calls write into the same dictionary passed by ref, so weapon and equipment
            // accessory bonuses end up in one table.
            Feature.MainData.Instance.CalculateAccessoryAttributeChangeDict(weaponData, ref accessoryAttributeChangeDict);
            Feature.MainData.Instance.CalculateAccessoryAttributeChangeDict(equipData, ref accessoryAttributeChangeDict);

            // The battlefield MaxHP bonus scales only the character's base HP. The other sources
            // are added flat afterwards. Example: base 1000 with TotalMaxHP 0.2 gives 1200, then
            // rankHpUp 50 and weapon 100 give 1350 before equipment, upgrades and accessories.
            float lMaxHP = CharData.MaxHP * (1 + _CampTotalBattlefieldEffectData.TotalMaxHP);
            lMaxHP = lMaxHP + rankHpUp + WeaponData.MaxHP
                + AccumulatedWeaponUpgradeData.MaxHP + EquipData.MaxHP + AccumulatedEquipUpgradeData.MaxHP
                + GetAccessoryChageAttribute(CharAttribute.MaxHP).AsFloat();
            HPData = new BaseMinMaxValue(lMaxHP.ToInt());
            // Subscribing here makes every later HP change, from damage, healing or Revive, pass
            // through HpValueChange.
            HPData.ValueChangedCallback += HpValueChange;

            ShieldData = new FlexibleMinMaxValue(0);

            // Must run before SetSpeed below, because RunSpd has no value until CalculateRunSpd
            // runs.
            CalculateCurAttributes();

            // note: 這行不要更動位置
            Simulator.SetSpeed(RunSpd);
        }

        private void CalculateCurAttributes()
        {
            CalculateRunSpd();
            CalculateAtk();
            CalculateHit();
            CalculateDodge();
            CalculateDmgReduce();
            CalculateRateOfFire();
            CalculateAtkRange();
        }

        /// <summary>
        /// Attributes not listed here, such as MaxHP or MaxShield, trigger no recalculation, so
        /// their buffs leave the stored properties unchanged.
        /// </summary>
        private void CalculateCurAttribute(int pAttribute)
        {
            switch ((CharAttribute)pAttribute)
            {
                case CharAttribute.RunSpd:
                    CalculateRunSpd();
                    break;
                case CharAttribute.Atk:
                    CalculateAtk();
                    break;
                case CharAttribute.Hit:
                    CalculateHit();
                    break;
                case CharAttribute.Dodge:
                    CalculateDodge();
                    break;
                case CharAttribute.DmgReduce:
                    CalculateDmgReduce();
                    break;
                case CharAttribute.RateOfFire:
                    CalculateRateOfFire();
                    break;
                case CharAttribute.AtkRange:
                    CalculateAtkRange();
                    break;
            }
        }

        public void SetWeaponSimulator(WeaponPhysicalSimulator pSimulator)
        {
            WeaponSimulator = pSimulator;
        }

        /// <summary>
        /// Damage path. Invincibility, from the Invincible status or the owner's end-of-game flag,
        /// cancels the hit entirely, so no damage is taken and the attacker gets no vampiric heal.
        /// </summary>
        public void WasHit(int pOriginalDamage, CharacterUnit pAttackerUnit)
        {
            // checkpoint: 個人機制（無敵）
            if (HasEffectStatus(EffectStatus.Invincible) || (Simulator.ClassOwner as CharacterInputController).GameEndInvincible)
            {
                return;
            }

            // DmgReduce works as a fraction. Example: 100 damage with DmgReduce 0.2 rounds to 80.
            int lHitValue = Mathf.RoundToInt(pOriginalDamage * (1 - DmgReduce.AsFloat()));

            // The shield absorbs what it can, and HP takes the rest. With 80 damage and a shield
            // of 30, HP takes 50 and the shield is changed by the full -80.
            if (ShieldData.Value > 0)
            {
                int lTmpDmg = lHitValue;
                lHitValue -= ShieldData.Value;

                if (lHitValue < 0)
                {
                    lHitValue = 0;
                }

                ShieldData.ChangeValue(-lTmpDmg);

                // An emptied shield also removes the MaxShield buffs that granted it.
                if (ShieldData.Value == 0)
                {
                    ClearEffectBuff(CharAttribute.MaxShield);
                }
            }

            HPData.ChangeValue(-lHitValue);

            // The heal is based on the damage that reached HP after the shield, not the raw
            // damage.
            if (pAttackerUnit != null)
            {
                pAttackerUnit.CheckAndApplyVampiricHeal(lHitValue);
            }
        }

        /// <summary>
        /// Each Vampire status effect adds dealt damage times its BaseValue to the heal. Example:
        /// 50 damage with effects of 0.1 and 0.2 heals 15. The HasEffectStatus check at the top
        /// skips the loop when there is no such effect.
        /// </summary>
        public void CheckAndApplyVampiricHeal(int pDealtDamage)
        {
            if (!HasEffectStatus(EffectStatus.Vampire))
            {
                return;
            }

            DynamicEffectData lDynamicEffectData;
            EffectData lEffectData;
            FP lHealValue = 0;

            for (int i = 0; i < AffectingEffectList.Count; i++)
            {
                lDynamicEffectData = AffectingEffectList[i];
                lEffectData = lDynamicEffectData.EffectData;
                if (lEffectData.Type == (int)EffectType.Status && lEffectData.Status == (int)EffectStatus.Vampire)
                {
                    lHealValue += pDealtDamage * lEffectData.BaseValue;
                }
            }

            int lHealIntValue = Mathf.RoundToInt(float.Parse(lHealValue.ToString()));

            HPData.ChangeValue(lHealIntValue);
        }

        /// <summary>
        /// Raised by HPData on every change. It fires OnDeadCallback whenever HP is at or below
        /// zero, so a hit on a unit already at zero fires it again.
        /// </summary>
        public void HpValueChange(BaseMinMaxValue v)
        {
            if (OnDeadCallback == null)
            {
                return;
            }

            if (v.IsOverThanZero())
            {
                return;
            }

            OnDeadCallback();
        }

        public bool IsDead()
        {
            return !HPData.IsOverThanZero();
        }

        public void Revive()
        {
            HPData.Refill();
        }

        /// <summary>
        /// Instant effects change a value once through CharService and are not stored. Buff and
        /// Status effects are stored and timed. Both paths end with the activate and
        /// attribute-change callbacks, but a rejected duplicate or a blocked debuff returns before
        /// them.
        /// </summary>
        public void ApplyEffect(DynamicEffectData effectData)
        {
            if (effectData.EffectData.Type == (int)EffectType.Instant)
            {
                CharService.ApplyInstantEffect(this, effectData.EffectData.Attribute,
                    effectData.CalculateEffectValue(this));
            }
            else if (effectData.EffectData.Type == (int)EffectType.Buff ||
                     effectData.EffectData.Type == (int)EffectType.Status)
            {
                // The same effect ID from the same owner is never stacked or refreshed: the
                // existing entry keeps its remaining time.
                for (int i = 0; i < AffectingEffectList.Count; i++)
                {
                    if (AffectingEffectList[i].OwnerID == effectData.OwnerID &&
                        AffectingEffectList[i].ID == effectData.ID)
                    {
                        // note: 如果已經有相同效果和來源則不再生效
                        return;
                    }
                }

                // checkpoint: 個人機制（無敵）
                if (HasEffectStatus(EffectStatus.Invincible) || (Simulator.ClassOwner as CharacterInputController).GameEndInvincible)
                {
                    if (effectData.IsDebuff(this) || effectData.IsNegativeStatus())
                    {
                        // note: 無敵藥水期間不吃debuff效果
                        return;
                    }
                }

                // The timer starts from EffectData.Duration and counts down in
                // UpdateEffectDurations.
                effectData.ResetRemainingTime();
                AffectingEffectList.Add(effectData);

                // Recalculation happens after the Add so the new buff is included in
                // CalculateEffectBuffValue.
                CalculateCurAttribute(effectData.EffectData.Attribute);
                if (effectData.EffectData.Type == (int)EffectType.Status)
                {
                    CallEffectStatusActivateCallback(effectData);
                }
            }

            CallEffectBuffActivateCallback(effectData);
            CallAttributeChangeCallback(effectData.EffectData.Attribute, effectData.CalculateEffectValue(this));
        }

        /// <summary>
        /// Removes every Buff on the given attribute, whatever its source. Matches are collected
        /// first, so the list is not changed while it is being scanned. Each stat is recomputed
        /// after removal, so it no longer includes that buff.
        /// </summary>
        public void ClearEffectBuff(CharAttribute pBuffAttribute)
        {
            List<DynamicEffectData> lConstraintList = new List<DynamicEffectData>();

            for (int i = 0; i < AffectingEffectList.Count; i++)
            {
                if (AffectingEffectList[i].EffectData.Type == (int)EffectType.Buff &&
                    AffectingEffectList[i].EffectData.Attribute == (int)pBuffAttribute)
                {
                    lConstraintList.Add(AffectingEffectList[i]);
                }
            }

            for (int i = 0; i < lConstraintList.Count; i++)
            {
                AffectingEffectList.Remove(lConstraintList[i]);
                CalculateCurAttribute(lConstraintList[i].EffectData.Attribute);
                CallEffectBuffExpireCallback(lConstraintList[i]);
                CallAttributeChangeCallback(lConstraintList[i].EffectData.Attribute, -lConstraintList[i].CalculateEffectValue(this));
            }
        }

        /// <summary>
        /// Status effects do not change stats, so only the list entry and the expire callback are
        /// handled here, with no recalculation.
        /// </summary>
        public void ClearEffectStatus(EffectStatus pStatus)
        {
            List<DynamicEffectData> lConstraintList = new List<DynamicEffectData>();

            for (int i = 0; i < AffectingEffectList.Count; i++)
            {
                if (AffectingEffectList[i].EffectData.Type == (int)EffectType.Status
                    && AffectingEffectList[i].EffectData.Status == (int)pStatus)
                {
                    lConstraintList.Add(AffectingEffectList[i]);
                }
            }

            for (int i = 0; i < lConstraintList.Count; i++)
            {
                AffectingEffectList.Remove(lConstraintList[i]);
                CallEffectStatusExpireCallback(lConstraintList[i]);
            }
        }

        /// <summary>
        /// Finds debuffs with IsDebuff, which compares the attribute value before and after
        /// applying the effect. The check runs before anything is removed.
        /// </summary>
        public void ClearAllDebuff()
        {
            List<DynamicEffectData> lConstraintList = new List<DynamicEffectData>();

            for (int i = 0; i < AffectingEffectList.Count; i++)
            {
                if (AffectingEffectList[i].EffectData.Type == (int)EffectType.Buff && AffectingEffectList[i].IsDebuff(this))
                {
                    lConstraintList.Add(AffectingEffectList[i]);
                }
            }

            for (int i = 0; i < lConstraintList.Count; i++)
            {
                AffectingEffectList.Remove(lConstraintList[i]);
                CalculateCurAttribute(lConstraintList[i].EffectData.Attribute);
                CallEffectBuffExpireCallback(lConstraintList[i]);
                CallAttributeChangeCallback(lConstraintList[i].EffectData.Attribute, -lConstraintList[i].CalculateEffectValue(this));
            }
        }

        public void ClearAllNegativeStatus()
        {
            List<DynamicEffectData> lConstraintList = new List<DynamicEffectData>();

            for (int i = 0; i < AffectingEffectList.Count; i++)
            {
                if (AffectingEffectList[i].EffectData.Type == (int)EffectType.Status && AffectingEffectList[i].IsNegativeStatus())
                {
                    lConstraintList.Add(AffectingEffectList[i]);
                }
            }

            for (int i = 0; i < lConstraintList.Count; i++)
            {
                AffectingEffectList.Remove(lConstraintList[i]);
                CallEffectStatusExpireCallback(lConstraintList[i]);
            }
        }

        /// <summary>
        /// The list is emptied before the loop, so every recalculation sees no effects at all and
        /// stats return to their unbuffed values.
        /// </summary>
        public void ClearAllBuffAndStatus()
        {
            List<DynamicEffectData> lConstraintList = new List<DynamicEffectData>(AffectingEffectList);
            AffectingEffectList.Clear();

            for (int i = 0; i < lConstraintList.Count; i++)
            {
                if (lConstraintList[i].EffectData.Type == (int)EffectType.Buff)
                {
                    CalculateCurAttribute(lConstraintList[i].EffectData.Attribute);
                    CallEffectBuffExpireCallback(lConstraintList[i]);
                    CallAttributeChangeCallback(lConstraintList[i].EffectData.Attribute, -lConstraintList[i].CalculateEffectValue(this));
                }
                else if (lConstraintList[i].EffectData.Type == (int)EffectType.Status)
                {
                    CallEffectStatusExpireCallback(lConstraintList[i]);
                }
            }

            lConstraintList.Clear();
        }

        /// <summary>
        /// Called once per frame, subtracting Unity's Time.deltaTime. It walks backwards so
        /// RemoveAt does not shift unvisited entries. An expiring Status effect raises both the
        /// status-expire and the buff-expire callbacks.
        /// </summary>
        public void UpdateEffectDurations()
        {
            for (int i = AffectingEffectList.Count - 1; i > -1; i--)
            {
                DynamicEffectData data = AffectingEffectList[i];

                data.RemainingTime -= Time.deltaTime;

                if (data.RemainingTime <= 0)
                {
                    AffectingEffectList.RemoveAt(i);
                    CalculateCurAttribute(data.EffectData.Attribute);

                    if (data.EffectData.Type == (int)EffectType.Status)
                    {
                        CallEffectStatusExpireCallback(data);
                    }

                    CallEffectBuffExpireCallback(data);
                    CallAttributeChangeCallback(data.EffectData.Attribute, -data.CalculateEffectValue(this));
                }
            }
        }

        private void CallAttributeChangeCallback(int pAttribute, FP pChangeValue)
        {
            if (OnAttributeChange != null)
            {
                OnAttributeChange(pAttribute, pChangeValue);
            }
        }

        private void CallEffectBuffActivateCallback(DynamicEffectData pEffectData)
        {
            if (OnEffectBuffActivate != null)
            {
                OnEffectBuffActivate(pEffectData);
            }
        }

        private void CallEffectBuffExpireCallback(DynamicEffectData pEffectData)
        {
            if (OnEffectBuffExpire != null)
            {
                OnEffectBuffExpire(pEffectData);
            }
        }

        private void CallEffectStatusActivateCallback(DynamicEffectData pEffectData)
        {
            if (OnEffectStatusActivate != null)
            {
                OnEffectStatusActivate(pEffectData);
            }
        }

        private void CallEffectStatusExpireCallback(DynamicEffectData pEffectData)
        {
            if (OnEffectStatusExpire != null)
            {
                OnEffectStatusExpire(pEffectData);
            }
        }

        /// <summary>
        /// Only run speed is recomputed, and the simulator's speed is not updated here.
        /// </summary>
        public void SetStakingState(bool pIsStaking)
        {
            if (pIsStaking)
            {
                stakingSpeedMutiplier = SLOW_DOWN;
            }
            else
            {
                stakingSpeedMutiplier = 1.0f;
            }

            CalculateRunSpd();
        }

        /// <summary>
        /// Flat sources are summed first, then buffs are applied, then the staking multiplier.
        /// Example: total 6 with no buffs while staking gives 3.
        /// </summary>
        private void CalculateRunSpd()
        {
            FP lRunSpd = CharData.RunSpd;
            lRunSpd += WeaponData.RunSpd;
            lRunSpd += AccumulatedWeaponUpgradeData.RunSpd;
            lRunSpd += EquipData.RunSpd;
            lRunSpd += AccumulatedEquipUpgradeData.RunSpd;
            lRunSpd += GetAccessoryChageAttribute(CharAttribute.RunSpd);

            lRunSpd = CalculateEffectBuffValue(CharAttribute.RunSpd, lRunSpd);

            lRunSpd *= stakingSpeedMutiplier;

            RunSpd = lRunSpd;
        }

        private void CalculateAtk()
        {
            // The battlefield ATK bonus scales only the weapon's base attack. Example: weapon 100
            // with TotalATK 0.1 gives 110 before upgrades, accessories and buffs.
            FP atk = WeaponData.Atk * (1 + _CampTotalBattlefieldEffectData.TotalATK);
            atk += AccumulatedWeaponUpgradeData.Atk;
            atk += GetAccessoryChageAttribute(CharAttribute.Atk);
            atk = CalculateEffectBuffValue(CharAttribute.Atk, atk);

            Atk = atk.AsInt();
        }

        private void CalculateHit()
        {
            FP hit = WeaponData.Hit;
            hit += AccumulatedWeaponUpgradeData.Hit;
            hit += GetAccessoryChageAttribute(CharAttribute.Hit);
            hit = CalculateEffectBuffValue(CharAttribute.Hit, hit);

            Hit = hit;
        }

        private void CalculateDodge()
        {
            FP dodge = EquipData.Dodge;
            dodge += AccumulatedEquipUpgradeData.Dodge;
            dodge += GetAccessoryChageAttribute(CharAttribute.Dodge);
            dodge = CalculateEffectBuffValue(CharAttribute.Dodge, dodge);

            Dodge = dodge;
        }

        /// <summary>
        /// Starts at zero because only accessories and buffs provide damage reduction. WasHit uses
        /// the result as a fraction.
        /// </summary>
        private void CalculateDmgReduce()
        {
            FP dmgReduce = 0;
            dmgReduce += GetAccessoryChageAttribute(CharAttribute.DmgReduce);
            dmgReduce = CalculateEffectBuffValue(CharAttribute.DmgReduce, dmgReduce);

            DmgReduce = dmgReduce;
        }

        private void CalculateRateOfFire()
        {
            FP rateOfFire = WeaponData.RateOfFire;
            rateOfFire += AccumulatedWeaponUpgradeData.RateOfFire;
            rateOfFire += GetAccessoryChageAttribute(CharAttribute.RateOfFire);
            rateOfFire = CalculateEffectBuffValue(CharAttribute.RateOfFire, rateOfFire);

            RateOfFire = rateOfFire.AsInt();
        }

        private void CalculateAtkRange()
        {
            FP atkRange = WeaponData.AtkRange;
            atkRange += AccumulatedWeaponUpgradeData.AtkRange;
            atkRange += GetAccessoryChageAttribute(CharAttribute.AtkRange);
            atkRange = CalculateEffectBuffValue(CharAttribute.AtkRange, atkRange);

            AtkRange = atkRange;
        }

        /// <summary>
        /// Applies each Buff for the attribute in list order, feeding each result into the next.
        /// With mixed operators, a different order can give a different result.
        /// </summary>
        private FP CalculateEffectBuffValue(CharAttribute attribute, FP initValue)
        {
            FP value = initValue;
            DynamicEffectData lDynamicEffectData;
            EffectData lEffectData;

            for (int i = 0; i < AffectingEffectList.Count; i++)
            {
                lDynamicEffectData = AffectingEffectList[i];
                lEffectData = lDynamicEffectData.EffectData;

                if (lEffectData.Attribute == (int)attribute
                    && lEffectData.Type == (int)EffectType.Buff)
                {
                    FP effectValue = lDynamicEffectData.CalculateEffectValue(this);
                    value = CharService.CalculateWithOperator(value, lEffectData.Operator, effectValue);
                }
            }

            return value;
        }

        public bool HasEffectStatus(EffectStatus status)
        {
            DynamicEffectData lDynamicEffectData;
            EffectData lEffectData;

            for (int i = 0; i < AffectingEffectList.Count; i++)
            {
                lDynamicEffectData = AffectingEffectList[i];
                lEffectData = lDynamicEffectData.EffectData;

                if (lEffectData.Type == (int)EffectType.Status
                    && lEffectData.Status == (int)status)
                {
                    return true;
                }
            }

            return false;
        }

        /// <summary>
        /// TryGetValue leaves the value at 0 when the attribute has no accessory entry, so missing
        /// keys add nothing.
        /// </summary>
        public FP GetAccessoryChageAttribute(CharAttribute pCharAttribute)
        {
            float lChangeValue = 0;
            accessoryAttributeChangeDict.TryGetValue((int)pCharAttribute, out lChangeValue);
            return lChangeValue;
        }

        /// <summary>
        /// Returns the slot (0, 1 or 2) holding the skill, or -1 if no filled slot has that ID.
        /// </summary>
        public int GetSkillIndex(int skillID)
        {
            if (ActiveSkill1 != null && ActiveSkill1.ID == skillID)
            {
                return 0;
            }
            else if (ActiveSkill2 != null && ActiveSkill2.ID == skillID)
            {
                return 1;
            }
            else if (ActiveSkill3 != null && ActiveSkill3.ID == skillID)
            {
                return 2;
            }

            return -1;
        }
    }
}
