/*
 * While enabled, rewrites a text field five times a second with the static life and armor counts,
 * each padded to two digits. It searches for a Control object on each tick until one is found, and
 * skips the update until then.
 */
using System.Collections;
using UnityEngine;
using UnityEngine.UI;

public class UILifesAndArmorTest : UIElement
{
    public Text valueField;
    private Control control;

    private bool Initialize()
    {
        control = FindObjectOfType<Control>();

        if(control == null)
        {
            return false;
        }

        return true;
    }

    private void OnEnable()
    {
        // Stopping first prevents a second copy from running if the coroutine is already active.
        StopCoroutine("CheckerAsync");
        StartCoroutine("CheckerAsync");
    }

    private void OnDisable()
    {
        StopCoroutine("CheckerAsync");
    }

    private IEnumerator CheckerAsync()
    {
        WaitForSeconds time = new WaitForSeconds(0.2f);

        while(true)
        {
            yield return time;

            if(control == null)
            {
                if(!Initialize())
                {
                    continue;
                }
            }

            string value = "LIFES: " + ConvertToString(Control.lifes) + "     ARMOR: " + ConvertToString(Control.armor); 

            valueField.text = value;
        }        
    }

    private string ConvertToString(int value)
    {
        string result = value.ToString();

        // Example: 7 becomes "07" and 12 stays "12", while -3 becomes "0-3".
        if(value < 10)
        {
            result = "0" + result;
        }

        return result;
    }
}
