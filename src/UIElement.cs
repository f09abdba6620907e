/*
 * Base UI panel whose virtual Show and Hide toggle the GameObject's active state.
 */
using UnityEngine;

public class UIElement : MonoBehaviour
{
    public virtual void Show()
    {
        gameObject.SetActive(true);
    }

    public virtual void Hide()
    {
        gameObject.SetActive(false);
    }
}
