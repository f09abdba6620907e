/*
 * On Start, replaces a reward cell with another prefab when the subclass's condition holds. It
 * destroys the old object, instantiates the replacement under the container and writes textValue
 * into its first Text. The base condition is always false, so only subclasses trigger the swap.
 */
using UnityEngine;
using UnityEngine.UI;

public class DayRewardItemSwitcher : MonoBehaviour 
{
    public GameObject switchToPref;
    public GameObject destroyObject;

    [Space(6f)]
    public Transform container;
    public string textValue;

    protected void Start()
    {
        if (CheckCondition())
        {
            Switch();
        }
    }

    public virtual bool CheckCondition()
    {
        return false;
    }

    public void Switch()
    {
        DestroyOld();
        CreateNew();
    }

    private void DestroyOld()
    {
        Destroy(destroyObject);
    }

    private void CreateNew()
    {
        GameObject obj = Instantiate(switchToPref, container);
        // Relies on the new prefab having a Text on itself or a child.
        obj.GetComponentInChildren<Text>().text = textValue;
    }
}
