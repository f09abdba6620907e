/*
 * Clears the level scheme layout by destroying every child without an Image component, leaving
 * image children in place.
 */
using UnityEngine;
using UnityEngine.UI;

public class LevelSchemeContainer : MonoBehaviour {

    public void ClearContainer()
    {
        foreach (Transform child in transform)
        {
            if (IsNotImage(child))
            {
                // Destroy takes effect at the end of the frame, so the children still exist during
                // the rest of this frame.
                Destroy(child.gameObject);
            }
        }
    }

    private bool IsNotImage(Transform checkedTransform)
    {
        return checkedTransform.GetComponent<Image>() == null;
    }
}
