/*
 * Shows or hides the marker object, which PopupWin toggles for the room just before a boss.
 */
using UnityEngine;
using Quasatec;

namespace Quasatec.UI
{
    public class PopupWin_BossMarker : AnimObject
    {
        public GameObject marker;

        public void Activate()
        {
            marker.SetActive(true);
        }

        public void Deactivate()
        {
            marker.SetActive(false);
        }
    }
}
