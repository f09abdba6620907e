/*
 * Builds fixed-size pools by instantiating poolCount copies of a prefab under parent and
 * deactivating each one, then returning them as an array. One overload takes a GameObject and the
 * other a DamageHit component. A count of zero gives an empty array.
 */
using UnityEngine;

public class Pool : MonoBehaviour {

	public GameObject[] CreatePool(GameObject pref, int poolCount, Transform parent){

        GameObject[] newPool = new GameObject[poolCount];

        for (int i = 0; i < poolCount; i++){
            
			newPool[i] = Instantiate(pref, parent);

            newPool[i].SetActive(false);
		}

        return newPool;
	}

    public DamageHit[] CreatePool(DamageHit pref, int poolCount, Transform parent)
    {

		DamageHit[] newPool = new DamageHit[poolCount];

		for (int i = 0; i < poolCount; i++)
		{
			newPool[i] = Instantiate(pref, parent);

			newPool[i].gameObject.SetActive(false);
		}

		return newPool;
    }
}
