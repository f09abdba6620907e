/*
 * Visibility toggles the panel's own GameObject, while subclasses rebuild itemsContainer using
 * Clean and CreateEmptyPlain.
 */
using UnityEngine;

namespace Quasatec.UI
{
    public abstract class PopupShop_CategoryPanel : MonoBehaviour
    {
        public PopupShopCategory category;
        [Header("Слот под пустые заглушки")]
        public RectTransform emptyPlainPref;
        [Header("Контейнер под префабы - объекты магазина")]
        public Transform itemsContainer;

        virtual public void Show() => gameObject.SetActive(true);
        virtual public void Hide() => gameObject.SetActive(false);

        virtual protected void Clean()
        {
            // Unity's Destroy is deferred to the end of the frame, so old items still count as
            // children until then.
            foreach (Transform elem in itemsContainer)
                Destroy(elem.gameObject);
        }

        virtual protected void CreateEmptyPlain()
        {
            // With no prefab assigned, no placeholder is created.
            if (emptyPlainPref)
            {
                var instance = Instantiate(emptyPlainPref, itemsContainer);
                // The size comes from the container's grandparent rather than the container
                // itself.
                var containerRectTr = itemsContainer.parent.parent.GetComponent<RectTransform>();
                instance.sizeDelta = containerRectTr.rect.size;
            }
        }
    }
}
