/*
 * Per-bullet movement logic driven by FixedUpdate, caching the bullet's rigidbody, transform,
 * properties, wall mask and skin rotator at construction. While the bullet is shooting, each
 * physics step moves it forward, stops it once the travelled distance exceeds the maximum, and
 * sphere-casts ahead to bounce off walls; while idle, it only watches for a fall below the floor.
 * Room borders clamp movement once UpdateCurrentRoom has picked up an active room.
 */
using UnityEngine;

namespace Quasatec
{
    public class BulletBehavior
    {
        protected Vector3 topRightBorder, bottomLeftBorder;
        protected Room currentRoom;

        protected float distanceCompleted = 0;
        protected Bullet bullet { get; private set; }
        protected Rigidbody rbBullet { get; private set; }
        protected Transform bulletTransform { get; private set; }
        protected LayerMask wallMask { get; private set; }

        protected BulletSkinRotator bulletSkinRotator { get; private set; }
        protected Bullet.BulletProperties bulletProperties { get; private set; }

        public BulletBehavior(Bullet initializedBullet) {
            bullet = initializedBullet;
            rbBullet = bullet.GetRigidbody ();
            bulletTransform = bullet.transform;
            bulletProperties = bullet.properties;
            wallMask = bullet.GetWallMask ();
            bulletSkinRotator = bullet.GetSkinRotator ();
        }

        public virtual void Reset() {
            distanceCompleted = 0;
        }

        public virtual void FixedUpdate() {
            if (!bullet.isShooting) {
                CheckFloor ();
                return;
            }

            Move ();
            CheckStop ();
            ShotRay ();

            bulletSkinRotator.DoFlyRotationMagic ();
        }

        protected virtual void Move() {
            // One step is speed times fixedDeltaTime; e.g. speed 10 at 0.02 s gives 0.2 units. The
            // distance is counted before clamping, so a step pinned at a border still adds its
            // full length.
            Vector3 dirMove = rbBullet.position + bulletTransform.forward * bulletProperties.speed * Time.fixedDeltaTime;
            distanceCompleted += Vector3.Distance (rbBullet.position, dirMove);

            // Borders are whatever SetBorders last stored; clamping applies only to x and z.
            if (currentRoom != null) {
                dirMove.x = Mathf.Clamp (dirMove.x, bottomLeftBorder.x, topRightBorder.x);
                dirMove.z = Mathf.Clamp (dirMove.z, bottomLeftBorder.z, topRightBorder.z);
            }
            rbBullet.MovePosition (dirMove);
        }

        public void SetBorders(Vector3 _topRightBorder, Vector3 _bottomLeftBorder) {
            topRightBorder = _topRightBorder;
            bottomLeftBorder = _bottomLeftBorder;
        }

        private void CheckStop() {
            if (distanceCompleted > bulletProperties.distanceMax) {
                bullet.Stop ();
            }
        }

        public virtual void Stop() {
            bulletSkinRotator.Stop ();
        }

        private void ShotRay() {
            RaycastHit rayHit;
            // A radius 0.5 sphere looks one step ahead plus 0.1, so a wall is found before the
            // next MovePosition reaches it.
            if (Physics.SphereCast (bulletTransform.position, 0.5f, bulletTransform.forward, out rayHit, Time.fixedDeltaTime * bulletProperties.speed + 0.1f, wallMask.value)) {
                Ricochet (rayHit.point, rayHit.normal);
            }
        }

        private void Ricochet(Vector3 hitPoint, Vector3 hitNormal) {
            bullet.PlayRicochetFX (hitPoint);
            Vector3 bulletReflectedForward = Vector3.Reflect (bulletTransform.forward, hitNormal);
            // Converts the reflected direction into a yaw about Y: (0,0,1) gives 90-90=0 and
            // (1,0,0) gives 90-0=90, matching Unity's forward and right axes.
            float angle = 90 - Mathf.Atan2 (bulletReflectedForward.z, bulletReflectedForward.x) * Mathf.Rad2Deg;
            bulletTransform.eulerAngles = new Vector3 (0, angle, 0);
        }

        private void CheckFloor() {
            const float minY = -1f;
            if (rbBullet.position.y < minY) {
                bullet.Deactivate ();
            }
        }

        public void UpdateCurrentRoom() {
            currentRoom = Room.activeRoom;
        }
    }
}
