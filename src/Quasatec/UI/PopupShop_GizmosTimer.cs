/*
 * Keeps the gizmo shop's offered bullet types and the start of the current period in PlayerPrefs
 * as JSON. It runs a countdown coroutine on a host MonoBehaviour that raises OnInfoUpdated with
 * the seconds left once per real-time second. The period lasts refreshTime seconds and its start
 * is a local DateTime string, which timeIsOver compares with DateTime.Now. SaveNewInfo has to be
 * called before Start, because the coroutine parses the saved start time once when it begins.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using ZenroTia;

namespace Quasatec.UI
{
    public class PopupShop_GizmosTimer
    {
        public delegate void UpdateInfoHandler(int seconds);
        public event UpdateInfoHandler OnInfoUpdated;

        private MonoBehaviour mono;
        private Coroutine lifeRoutine;

        /// <summary>
        /// Period length in seconds: 30 × 60 = 1800.
        /// </summary>
        private int refreshTime = 30 * 60;
        private string prefKey = "GIZMOS_TIMER_INFO";

        public bool timeIsOver
        {
            get { return TimerIsOver(); }
        }

        public PopupShop_GizmosTimer(MonoBehaviour _mono)
        {
            this.mono = _mono;
        }


        /// <summary>
        /// Returns true only when the key has never been saved or has been deleted by CleanInfo.
        /// </summary>
        public bool ItIsFirstTime()
        {
            return !PlayerPrefs.HasKey(prefKey);
        }

        /// <summary>
        /// The period counts as over when no start time is saved, or when at least refreshTime
        /// seconds have passed since it.
        /// </summary>
        bool TimerIsOver()
        {
            PopupShopGizmosData info = LoadInfo();

            if (info != null)
            {
                if (string.IsNullOrEmpty(info.lastRefreshTime))
                {
                    return true;
                }
                else
                {
                    DateTime lastRefreshDate = DateTime.Parse(info.lastRefreshTime);
                    var delta = DateTime.Now - lastRefreshDate;
                    return delta.TotalSeconds >= refreshTime;
                }
            }
            return true;
        }

        /// <summary>
        /// The seconds left are computed once and then decremented, not re-read from the clock.
        /// With a start of 10:00 and now 10:12:30, it begins at 1800 − 750 = 1050. The loop never
        /// ends on its own, so values go below zero until the listener calls Stop.
        /// </summary>
        IEnumerator LifeRoutine()
        {
            // WaitForSecondsRealtime ignores Time.timeScale, so the countdown keeps going while
            // the game is paused through the time scale.
            WaitForSecondsRealtime oneSec = new WaitForSecondsRealtime(1);

            DateTime lastRefreshDate = DateTime.Parse(LoadInfo().lastRefreshTime);

            int secondsLeft = refreshTime - (int)(DateTime.Now - lastRefreshDate).TotalSeconds;

            while (true)
            {
                NotifyAboutUpdatedInfo(secondsLeft);
                yield return oneSec;
                secondsLeft--;
            }
        }

        PopupShopGizmosData LoadInfo()
        {
            // GetString returns an empty string for a missing key, and then a fresh object with an
            // empty list and a null time is returned.
            var infoString = PlayerPrefs.GetString(prefKey);
            var info = new PopupShopGizmosData();

            if (!string.IsNullOrEmpty(infoString))
            {
                info = JsonUtility.FromJson<PopupShopGizmosData>(infoString);
            }

            return info;
        }

        void NotifyAboutUpdatedInfo(int seconds)
        {
            if (OnInfoUpdated != null)
            {
                OnInfoUpdated(seconds);
            }
        }

        /// <summary>
        /// Any previous routine is stopped first, so at most one countdown runs on the host.
        /// </summary>
        public void Start()
        {
            Stop();
            lifeRoutine = mono.StartCoroutine(LifeRoutine());
        }
        
        public void Stop()
        {
            if (lifeRoutine != null)
            {
                mono.StopCoroutine(lifeRoutine);
                lifeRoutine = null;
            }
        }

        /// <summary>
        /// Only bullet types are stored; LoadGizmosList maps them back to products.
        /// </summary>
        public void SaveNewInfo(List<ShopProductAmmo> savedAmmoProductList, bool forceRefreshed)
        {
            DateTime cleanedRefreshTime = CalculateLastRefreshedTime(forceRefreshed);

            var info = new PopupShopGizmosData();
            info.lastRefreshTime = cleanedRefreshTime.ToString();

            List<BulletType> types = new List<BulletType>();

            foreach (ShopProductAmmo product in savedAmmoProductList)
            {
                types.Add(product.bulletType);
            }

            info.lastBulletsList = types;

            string infoString = JsonUtility.ToJson(info);
            PlayerPrefs.SetString(prefKey, infoString);
        }

        /// <summary>
        /// A forced refresh starts the period now. Otherwise the seconds into the current period
        /// are subtracted, so the start stays on the grid of the saved start. With a saved start of
        /// 10:00 and now 11:10 (4200 s): 4200 / 1800 × 1800 = 3600, which leaves 600, so the start
        /// becomes 11:00 and the next refresh falls at 11:30.
        /// </summary>
        DateTime CalculateLastRefreshedTime(bool forceRefreshed)
        {
            DateTime refreshTime = DateTime.Now;

            if (!forceRefreshed)
            {
                PopupShopGizmosData currentInfo = LoadInfo();

                if (currentInfo != null)
                {
                    DateTime lastDateFromSave = DateTime.Parse(currentInfo.lastRefreshTime);
                    var delta = DateTime.Now - lastDateFromSave;
                    int elapsedSeconds = (int)delta.TotalSeconds;
                    int secondsIntoPeriod = elapsedSeconds - (elapsedSeconds / this.refreshTime * this.refreshTime);
                    refreshTime = refreshTime.AddSeconds(-secondsIntoPeriod);
                }
            }

            return refreshTime;
        }

        /// <summary>
        /// Keeps the saved order. Every Ammo-category product is cast to ShopProductAmmo, and a
        /// saved type with no matching product makes FindAmmoOfType throw.
        /// </summary>
        public List<ShopProductAmmo> LoadGizmosList()
        {
            var info = LoadInfo();

            ShopProductAmmo[] ammoProductsAll = Array.ConvertAll(ZenroTia.ShopBase.instance.GetProductsOfCategory(ProductCategory.Ammo),
                item => (ShopProductAmmo)item);

            List<BulletType> bulletTypes = info.lastBulletsList;

            List<ShopProductAmmo> resultList = new List<ShopProductAmmo>();
            foreach (BulletType type in bulletTypes)
            {
                ShopProductAmmo productAmmo = FindAmmoOfType(ammoProductsAll, type);
                resultList.Add(productAmmo);
            }

            return resultList;
        }

        ShopProductAmmo FindAmmoOfType(ShopProductAmmo[] products, BulletType type)
        {

            foreach (ShopProductAmmo p in products)
            {
                if (p.bulletType == type)
                {
                    return p;
                }
            }

            throw new System.Exception("Can not find ammo of type: " + type);
        }

        /// <summary>
        /// After this, ItIsFirstTime returns true and timeIsOver is true.
        /// </summary>
        public void CleanInfo()
        {
            PlayerPrefs.DeleteKey(prefKey);
            Debug.Log("Info about gizmos timer cleaned");
        }

    }
}
