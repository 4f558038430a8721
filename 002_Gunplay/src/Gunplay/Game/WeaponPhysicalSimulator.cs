/*
 * Simulates one gun per tick. A held fire input spends one round per shot, spaced by a cooldown
 * derived from the owner's rate of fire. An empty magazine starts a reload that refills it when
 * the timer runs out. InitWeapon must run first: it derives max ammo and reload time from the
 * owner's weapon, upgrades and accessories, and its timer resets fill the magazine. Several
 * callbacks fire from the timer property setters, so every assignment to AtkCDTimer or ReloadTimer
 * can trigger them.
 */
namespace Gunplay.Game
{
    using System;
    using TrueSync;
    using EvtaRio.Library;

    public class WeaponPhysicalSimulator : PhysicalSimulator
    {
        public Action<FP> ReloadPercentageUpdatedCallback;

        public Action AtkCDFinishedCallback;

        public Action ReloadFinishedCallback;

        public Action FireSuccessCallback;

        public Action<int> UpdateAmmoCallback;

        public Action<int> UpdateMaxAmmoCallback;

        public Action ReloadCallback;

        private CharacterUnit OwnerUnit;

        /// <summary>
        /// Last fire input from SyncInput; it stays set across ticks until the next SyncInput, so a
        /// true value keeps shooting.
        /// </summary>
        private bool IsFired;

        /// <summary>
        /// Total reload duration in the same time unit as pDeltaTime, and the divisor of the reload
        /// percentage.
        /// </summary>
        private FP ReloadTime;

        [AddTracking] private FP _atkCDTimer;

        [AddTracking] private FP _reloadTimer;

        private FP AutoReloadTimer;

        public WeaponPhysicalSimulator(string pName) : base(pName)
        {
        }

        // 子彈數據
        public BaseMinMaxValue AmmoData { get; private set; }

        // 射擊CD計時器
        public FP AtkCDTimer
        {
            get { return _atkCDTimer; }
            private set
            {
                _atkCDTimer = value;
                // Clamps and announces completion on every assignment of 0 or less, including the
                // reset in InitWeapon, not only when a countdown ends.
                if (_atkCDTimer <= 0)
                {
                    _atkCDTimer = 0;
                    if (this.AtkCDFinishedCallback != null)
                    {
                        this.AtkCDFinishedCallback();
                    }
                }
            }
        }

        // 換彈CD計時器
        public FP ReloadTimer
        {
            get { return _reloadTimer; }
            set
            {
                _reloadTimer = value;
                // Any non-positive assignment refills the magazine, so InitWeapon's reset also
                // fills ammo; AmmoData must exist before this setter runs.
                if (_reloadTimer <= 0)
                {
                    _reloadTimer = 0;
                    this.AmmoData.Refill();
                    if (this.ReloadFinishedCallback != null)
                    {
                        this.ReloadFinishedCallback();
                    }
                }

                // Reported on every assignment, whether or not the reload finished.
                if (this.ReloadPercentageUpdatedCallback != null)
                {
                    this.ReloadPercentageUpdatedCallback(this.GetReloadPercentage());
                }
            }
        }

        /// <summary>
        /// 初始化武器設定
        /// </summary>
        /// <param name="pUnit"></param>
        public void InitWeapon(CharacterUnit pUnit)
        {
            this.OwnerUnit = pUnit;
            
            // Max ammo sums weapon base, accumulated upgrades and the accessory modifier converted
            // by AsInt, for example 30 + 5 + 2 = 37.
            this.AmmoData = new BaseMinMaxValue(OwnerUnit.WeaponData.MaxAmmo + OwnerUnit.AccumulatedWeaponUpgradeData.MaxAmmo + OwnerUnit.GetAccessoryChageAttribute(Data.CharAttribute.MaxAmmo).AsInt());
            
            this.ReloadTime = OwnerUnit.WeaponData.ReloadTime + OwnerUnit.AccumulatedWeaponUpgradeData.ReloadTime+ OwnerUnit.GetAccessoryChageAttribute(Data.CharAttribute.ReloadTime);

            // Order matters: AmmoData is created above because the ReloadTimer reset refills it,
            // and the ammo listener is attached afterwards, so that refill does not reach
            // OnAmmoValueChange.
            this.AtkCDTimer = 0;
            this.ReloadTimer = 0;

            // 這裡調用更新
            if (UpdateMaxAmmoCallback != null)
            {
                UpdateMaxAmmoCallback(AmmoData.MaxValue);
            }

            // 監聽子彈數據的變化事件
            this.AmmoData.ValueChangedCallback += this.OnAmmoValueChange;
        }

        private void OnAmmoValueChange(BaseMinMaxValue pAmmoData)
        {
            if (UpdateAmmoCallback != null)
            {
                UpdateAmmoCallback(pAmmoData.Value);
            }
        }

        public override void SyncInput(object pInputParameter)
        {
            this.IsFired = (bool) pInputParameter;
        }

        public override void Update(FP pDeltaTime, TSVector pCurrentPosition)
        {
            // A shot needs the fire input plus both timers at 0; with an empty magazine, the
            // trigger pull starts a reload instead of a shot.
            if (this.IsFired && this.ReloadTimer <= 0 && this.AtkCDTimer <= 0)
            {
                if (this.AmmoData.Value > 0)
                {
                    if (this.FireSuccessCallback != null)
                    {
                        this.FireSuccessCallback();
                    }
                    this.AmmoData.ChangeValue(-1);
                    this.CDBetweenShots();
                }
                else
                {
                    this.Reload();
                }
            }

            if (this.AtkCDTimer > 0)
            {
                this.AtkCDTimer -= pDeltaTime;
            }

            //換子彈中
            if (this.ReloadTimer > 0)
            {
                // ReloadCallback fires on every reloading tick, including the one where the timer
                // reaches 0 and the magazine is refilled.
                this.ReloadTimer -= pDeltaTime;

                if (this.ReloadCallback != null)
                {
                    this.ReloadCallback();
                }
            }
        }

        /// <summary>
        /// 取得換子彈進度
        /// </summary>
        /// <returns></returns>
        private FP GetReloadPercentage()
        {
            // Remaining fraction: 1 when a reload starts, 0 when idle or done.
            return this.ReloadTimer / this.ReloadTime;
        }

        private void CDBetweenShots()
        {
            // Shot spacing is 60 divided by rounds per minute, so 600 gives 0.1 s; Update then
            // reduces this timer by the same tick's delta.
            FP roundTime = 60 / (FP) OwnerUnit.RateOfFire;
            this.AtkCDTimer = roundTime;
        }

        private void Reload()
        {
            this.ReloadTimer = this.ReloadTime;
        }
        /// <summary>
        /// 換彈读条显示插件
        /// </summary>
        /// <returns></returns>
        public bool GetReloadPercentageType()
        {
            // True while a reload is in progress, given a positive ReloadTime.
            return GetReloadPercentage() > 0 ? true : false;
        }

        public FP GetReloadTime()
        {
            return ReloadTime;
        }
    }
}
