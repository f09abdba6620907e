/*
 * Gives a pickup a booster type from the BoosterManager singleton and shows the matching sprite
 * from the inspector table. When an object tagged Player enters its trigger, the pickup applies
 * that type through BoosterManager and destroys its parent. Start picks the type and icon once.
 * Setup repeats the same two steps, so calling it rolls the type and icon again.
 */
using UnityEngine;

namespace TalteLix
{
    public class Booster : MonoBehaviour
    {
        [System.Serializable]
        public class BoosterBase
        {
            public BoosterType busterType;
            public Sprite busterIcon;
        }

        /// <summary>
        /// Lookup table from booster type to icon. The first entry whose type matches wins, so any
        /// later duplicate of that type is ignored.
        /// </summary>
        public BoosterBase[] busterBase;
        [Space(6)]
        public SpriteRenderer sRenderer;
        private BoosterType type;

        private void Start()
        {
            DefineBusterType();
            DefineBusterIcon();
        }

        private void OnTriggerEnter(Collider other)
        {
            if (!other.CompareTag("Player")) return;
            PickedUp();
        }

        public void Setup()
        {
            DefineBusterType();
            DefineBusterIcon();
        }

        private void PickedUp()
        {
            Collect();
            // Destroying the parent also removes this component, so the pickup must sit under a
            // parent object. Collect runs first, so the effect is applied before the object goes
            // away.
            Destroy(transform.parent.gameObject);
        }

        private void DefineBusterType()
        {
            type = BoosterManager.instance.GetRandomType(BoosterType.None);
        }

        private void DefineBusterIcon()
        {
            Sprite _icon = GetBusterIcon(type);
            // When no table entry matches, GetBusterIcon has already logged an error, and the
            // renderer keeps whatever sprite it had before.
            if(_icon == null) return;
            sRenderer.sprite = _icon;
        }

        private Sprite GetBusterIcon(BoosterType _type)
        {
            for (int i = 0; i < busterBase.Length; i++)
            {
                if (busterBase[i].busterType == _type)
                {
                    return busterBase[i].busterIcon;
                }
            }
            Debug.LogError("Can not find buster of type: " + _type);
            return null;
        }

        private void Collect()
        {
            // A type with no case here, such as None, applies nothing, yet PickedUp still destroys
            // the pickup.
            switch (type)
            {
                case BoosterType.Health:
                    CollectHealth();
                    break;
                case BoosterType.MagnetRange:
                    CollectMagnetRange();
                    break;
                case BoosterType.Speed:
                    CollectSpeed();
                    break;
                case BoosterType.Armor:
                    CollectArmor();
                    break;
            }
        }

        private void CollectHealth()
        {
            BoosterManager.instance.ApplyBooster(BoosterType.Health);
			Debug.Log("Collect health buster");
        }

        private void CollectMagnetRange()
        {
            BoosterManager.instance.ApplyBooster(BoosterType.MagnetRange);
			Debug.Log("Collect magnet range buster");
        }

        private void CollectSpeed()
        {
            BoosterManager.instance.ApplyBooster(BoosterType.Speed);
			Debug.Log("Collect speed buster");
        }

        private void CollectArmor()
        {
            BoosterManager.instance.ApplyBooster(BoosterType.Armor);
			Debug.Log("Collect armor buster");
        }

    }
}
