/*
 * Data saved as JSON by PopupShop_GizmosTimer: the start of the current offer period, kept as a
 * date string, and the bullet types offered in that period.
 */
using System.Collections.Generic;
using UnityEngine;
using ZenroTia;
using System;

namespace Quasatec.UI
{
    public class PopupShopGizmosData
    {
        public string lastRefreshTime;
        public List<BulletType> lastBulletsList;

        public PopupShopGizmosData()
        {
            lastBulletsList = new List<BulletType>();
        }

        /// <summary>
        /// An empty or null string gives default(DateTime), midnight of 1 January year 1. A stored
        /// string is read back with DateTime.Parse in the current culture.
        /// </summary>
        public DateTime GetLastRefreshTime()
        {
            if (!string.IsNullOrEmpty(lastRefreshTime))
            {
                return DateTime.Parse(lastRefreshTime);
            }
            else
            {
                return new DateTime();
            }
        }
    }
}
