/*
 * Pulls a parent CollectableObject toward the player once the player enters a trigger sphere on
 * this object. Start sets up a kinematic, gravity-free Rigidbody and a trigger SphereCollider of
 * the given radius on this object, moves it to the PlayerRadar layer, and caches the player
 * transform and the parent's Rigidbody. After a Player-tagged collider enters, each FixedUpdate
 * moves the parent's body straight toward the player.
 */
using UnityEngine;

namespace Quasatec {
    public class CollectableObjectMagnet : MonoBehaviour {
        public float radius = 2f;
        public float speed = 1f;
        public bool playWithoutLanding;

        protected Transform playerTransform;
        protected Rigidbody mainRB;

        protected bool isLanded;
        protected bool isTriggered;

        protected virtual void Start () {
            LateInitialize();
        }

        protected virtual void LateInitialize () {
            // Control.instance must already exist when Start runs.
            playerTransform = Control.instance.transform;
            
            InitRigidbody();
            InitCollider();
            InitPhysicLayer();

            if (playWithoutLanding) {
                isLanded = true;
            }
        }

        void InitRigidbody () {
            Rigidbody newRB = GetComponent<Rigidbody>();
            if (newRB == null) {
                newRB = gameObject.AddComponent<Rigidbody>();
            }

            newRB.useGravity = false;
            // Kinematic so this body is never moved by physics; it only carries the trigger
            // collider.
            newRB.isKinematic = true;
            newRB.collisionDetectionMode = CollisionDetectionMode.ContinuousDynamic;


            // The parent CollectableObject must exist and have a Rigidbody; that body, not this
            // one, is the one moved.
            CollectableObject main = GetComponentInParent<CollectableObject>();
            mainRB = main.GetComponent<Rigidbody>();
        }

        void InitCollider () {
            SphereCollider sphere = GetComponent<SphereCollider>();
            if (sphere == null) {
                sphere = gameObject.AddComponent<SphereCollider>();
            }

            sphere.radius = radius;
            sphere.isTrigger = true;
        }

        void InitPhysicLayer () {
            int layer = LayerMask.NameToLayer("PlayerRadar");
            gameObject.layer = layer;
        }

        void OnTriggerEnter(Collider other) {
            if (ItIsPlayer(other)) {
                isTriggered = true;
            }
        }

        bool ItIsPlayer (Collider collider) {
            return collider.CompareTag("Player");
        }

        protected virtual void FixedUpdate() {
            if (isTriggered) {
                Vector3 direction = (playerTransform.position - mainRB.position).normalized;
                // Example: speed 1 with the default 0.02 s fixed step moves 0.02 units per step, 1
                // unit per second; nothing here clears isTriggered, so the pull goes on after the
                // player leaves the sphere.
                mainRB.MovePosition(mainRB.position + direction * speed * Time.fixedDeltaTime);
            }
        }
    }
}
