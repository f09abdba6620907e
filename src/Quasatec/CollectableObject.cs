/*
 * Pickup that the player collects by touching it: Awake sets up a trigger sphere collider and a
 * rigidbody and parents the object to the active room, Start optionally flings it with a random
 * impulse, and the first trigger contact with a Player-tagged collider plays effect and sound and
 * destroys it. Subclasses extend Initialize, Parented or Collect.
 */
using UnityEngine;
using System;

namespace Quasatec
{
    public class CollectableObject : MonoBehaviour
    {
        public float radius;

        [Space(6)]
        public bool usePhysics;

        public float forcePower = 1;
        [Range(0, 1)]
        public float verticalForce = 0.5f;

        [Space(6)]
        public AudioClip sfxCollect;
        
        public ParticleSystem fxCollectPref;

        protected Rigidbody rb;
        protected bool isCollected = false;

        protected virtual void Awake () {
            Initialize ();
        }

        /// <summary>
        /// Initialize main components, create default.
        /// </summary>
        protected virtual void Initialize() {
            InitCollider ();
            InitRigidbody ();
            Parented ();
        }

        protected void InitCollider() {
            // A sphere on a child is reused and resized; only when none exists is one added to
            // this object.
            SphereCollider collider = GetComponentInChildren<SphereCollider> ();
            if (collider == null) {
                collider = gameObject.AddComponent<SphereCollider> ();
            }
            collider.radius = radius;
            collider.isTrigger = true;
        }

        protected void InitRigidbody() {
            rb = GetComponent<Rigidbody> ();
            if (rb == null) {
                rb = gameObject.AddComponent<Rigidbody> ();
            }

            // Without physics the body is kinematic and gravity-free, so it stays where spawned
            // but can still report trigger contacts.
            rb.isKinematic = !usePhysics;
            rb.useGravity = usePhysics;
            rb.freezeRotation = true;
        }

        /// <summary>
        /// Set parent for this collectable object and save to old scene, if needed.
        /// </summary>
        protected virtual void Parented() {
            if (Room.activeRoom != null) {
                transform.SetParent (Room.activeRoom.transform);
            }
        }

        protected virtual void Start() {
            if (usePhysics) {
                Vector3 ejectDirection = GetRandomDirection ();
                rb.AddForce (ejectDirection * forcePower, ForceMode.Impulse);
            }
        }

        private Vector3 GetRandomDirection() {
            // Horizontal parts are random in -1..1 and the vertical one is fixed, then normalized;
            // e.g. (1, 0.5, 0) becomes about (0.89, 0.45, 0). With verticalForce in 0..1 the push
            // never points down.
            float x = UnityEngine.Random.Range (-1f, 1f), y = verticalForce, z = UnityEngine.Random.Range (-1f, 1f);
            return (new Vector3 (x, y, z)).normalized;
        }

        protected virtual void OnTriggerEnter(Collider other) {
            if (!isCollected && IsItPlayer (other)) {
                Collect ();
            }
        }

        /// <summary>
        /// Base method to collect
        /// </summary>
        protected virtual void Collect() {
            // Set first so further trigger contacts before the destroy takes effect do not collect
            // again.
            isCollected = true;
            MakeFX ();
            if (sfxCollect != null) {
                SFXManager.PlaySFX (sfxCollect);
            }
            Destroy (gameObject);
        }

        private void MakeFX() {
            if (fxCollectPref) {
                ParticleSystem fx = Instantiate (fxCollectPref);
                fx.transform.position = transform.position;
            }
        }

        protected bool IsItPlayer(Collider potentialPlayer) {
            return potentialPlayer.CompareTag ("Player");
        }
    }
}
