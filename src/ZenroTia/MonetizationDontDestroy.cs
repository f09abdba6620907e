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
                DestroyOnce();
            }
            else
            {
                Destroy(gameObject);
            }
        }

        private void DestroyOnce()
        {
            instance = this;
            DontDestroyOnLoad(gameObject);
        }
    }
}
