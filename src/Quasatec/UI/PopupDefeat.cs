/*
 * Shows the defeat popup with the same layout as the win popup it derives from, then halves the
 * player's session rewards. About a second after Show, the money counter and each gizmo's ammo
 * counter animate down to half their value, each rounded with Mathf.RoundToInt. Going home hides
 * the popup, commits the halved session currency and ammo, and then leaves. Hide stops the halving
 * routine by its string name, which only works because the routine was started with the same
 * string.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;
using ZenroTia;

namespace Quasatec.UI
{
    public class PopupDefeat : PopupWin
    {
        [Space(6)]
        public PopupDefeat_DecreaseValueRoutine moneyRoutine;

        public override void Show()
        {
            ShowDefault();
            InitFloorNumber();
            InitMoney();
            InitGizmos();
            StartDecreasingBenefits();
        }

        void StartDecreasingBenefits()
        {
            StartCoroutine("DecreasingBenefitsRoutine");
        }

        /// <summary>
        /// Money starts its one-second animation after a one-second wait; each gizmo counter starts
        /// 0.3 s after the previous one, so the animations overlap. Halving uses Mathf.RoundToInt,
        /// which rounds .5 to the even integer: 7 coins become RoundToInt(3.5) = 4, while 5 become
        /// RoundToInt(2.5) = 2.
        /// </summary>
        IEnumerator DecreasingBenefitsRoutine()
        {
            yield return new WaitForSeconds(1f);

            PopupDefeat_DecreaseValueRoutine[] bulletsCounters = gizmoContainer.GetComponentsInChildren<PopupDefeat_DecreaseValueRoutine>();

            float animDuration = 1f;
            float animDelay = 0.3f;

            int last_money = Bank.mainCurrencySession;
            int new_money = Mathf.RoundToInt(last_money / 2f);

            moneyRoutine.PlayDecreaseAnimation(last_money, new_money, animDuration);

            foreach (PopupDefeat_DecreaseValueRoutine decreasingValue in bulletsCounters)
            {
                yield return new WaitForSeconds(animDelay);

                // Every counter found under gizmoContainer needs a PopupWin_ItemGizmo on the same
                // object to tell which bullet type it shows.
                var popupWin_ItemGizmo = decreasingValue.GetComponent<PopupWin_ItemGizmo>();
                BulletType type = popupWin_ItemGizmo.currentBulletType;

                int last_count = BulletManager.instance.GetAmmoSessionCount(type);
                int new_count = Mathf.RoundToInt(last_count / 2f);

                decreasingValue.PlayDecreaseAnimation(last_count, new_count, animDuration);
            }
        }

        public override void Hide()
        {
            // Only this routine is stopped; counter animations already started on the child
            // components keep running on their own objects.
            StopCoroutine("DecreasingBenefitsRoutine");
            base.Hide();
        }

        public override void OnGoHomeBtnClick()
        {
            // Hide runs first, then the halved benefits are saved, and GoHome comes last.
            Hide();
            SaveHalfBenefits();
            GoHome();
        }

        void SaveHalfBenefits()
        {
            Bank.instance.ConfertSesstionCurrencyToPermanentHalf();
            BulletManager.instance.SaveSessionHalf();
        }


    }
}
