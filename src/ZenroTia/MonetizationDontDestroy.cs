/*
 * Keeps the first instance alive across scene loads and destroys any later copy, so the object it
 * sits on exists once for the whole run.
 */
using UnityEngine;

namespace ZenroTia
{
    public class MonetizationDontDestroy : MonoBehaviour
    {
        public static MonetizationDontDestroy instance { get; private set; }


        private void Awake()
        {
            CreateSingleton();
        }

        private void CreateSingleton()
        {
            if (instance == null)
            {
                KeepAsInstance();
            }
            else
            {
                Destroy(gameObject);
            }
        }

        private void KeepAsInstance()
        {
            instance = this;
            DontDestroyOnLoad(gameObject);
        }
    }
}
