/*
 * Supplies show and hide behaviour for a UiScreen; every closing path calls Hide, so a subclass
 * that overrides Hide changes all of them.
 */
using UnityEngine;

namespace Quasatec.UI
{
    public class UIScreenAdapter : UiScreen
    {
        public override void Show()
        {
            ShowDefault();
        }

        protected void ShowDefault()
        {
            RectTransform t = GetComponent<RectTransform>();
            t.localPosition = Vector3.zero;
            // Unity UI draws later siblings on top, so moving to last puts this screen above its
            // siblings.
            t.SetAsLastSibling();
            gameObject.SetActive(true);
        }
        public override void Hide()
        {
            gameObject.SetActive(false);
        }

        public override void doneOut()
        {
            Hide();
        }

        public override void closePopUpBtnClick()
        {
            Hide();
        }

        public override void instantClose()
        {
            Hide();
        }
    }
}
