/*
 * Each click advances the bullet type through eight values, wrapping from 7 back to 0, and sends
 * the new type to the bullet manager.
 */
using Quasatec;
using UnityEngine;

public class ChangeBulletTest : MonoBehaviour
{
    private int currBulletType;

    void Start()
    {
        currBulletType = 0;
    }
    public void click()
    {
        currBulletType = (currBulletType + 1) % 8;
        BulletManager.instance.UpdateBulletsToNew((BulletType)currBulletType);
    }
}
