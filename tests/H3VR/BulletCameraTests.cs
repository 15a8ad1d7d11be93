/*
 * Tests two bullet-camera searchers: BulletSearcher, which reacts to the plug-in's
 * projectile-fired event, and BuletSearcher, which works from engine frames alone. Shot puts a
 * sphere on the projectile's +Z path. CameraPrefab builds the asset that BulletSearcher spawns,
 * and Searcher wires that prefab and an all-layers mask into a new BulletSearcher. The tests share
 * the static BulletSearcher.SpawnedBulletCamera slot, which the SceneTest constructor empties
 * before each test, and they read the global Time.timeScale and Time.fixedDeltaTime.
 */
using FistVR;
using PrineRen;
using UnityEngine;
using Xunit;

namespace Tests.H3VR
{
    public class BulletCameraTests : SceneTest
    {
        /// <summary>A projectile at the origin flying along +Z toward a sphere named target.</summary>
        static BallisticProjectile Shot(string target)
        {
            // Only the name differs between callers: the tests expect a camera for Geo_Head and
            // none for Geo_Torso.
            var head = Add<SphereCollider>(target);
            head.transform.position = new Vector3(0, 0, 10);
            return Add<BallisticProjectile>("bullet");
        }

        /// <summary>The bullet-camera prefab: CameraAutoOn with its camera child (hidden) and spinner.</summary>
        static GameObject CameraPrefab()
        {
            // The object is flagged as an asset, and the third test finds what a searcher spawns
            // under the name with "(Clone)" appended.
            var prefab = new GameObject("BulletCam") { isAsset = true };
            var cam = new GameObject("Camera");
            cam.transform.parent = prefab.transform;
            // The camera starts inactive, so the first test can see CameraAutoOn switch it on at
            // spawn and off again on contact.
            cam.SetActive(false);
            var auto = prefab.AddComponent<CameraAutoOn>();
            auto.CameraGameObject = cam;
            // 0.1 is the time scale the first test reads straight after the spawn.
            auto.MinimumTimeScale = 0.1f;
            auto.RotateOverTimeComponent = prefab.AddComponent<RotateOverTime>();
            return prefab;
        }

        static BulletSearcher Searcher()
        {
            var searcher = Add<BulletSearcher>();
            searcher.BulletCamPrefab = CameraPrefab();
            // -1 sets every bit, so the raycast considers every layer.
            searcher.RaycastHitMask = -1;
            return searcher;
        }

        [Fact]
        public void HeadShotSpawnsSlowMotionCameraThatRampsBackAndClearsOnContact()
        {
            Searcher();
            var bullet = Shot("Geo_Head");

            // Firing is simulated by raising the event with a null sender, and the spawn is
            // already visible on the next line.
            OpenScripts2.OpenScripts2_BasePlugin.RaiseProjectileFired(null, bullet);
            var spawned = BulletSearcher.SpawnedBulletCamera;
            Assert.Same(bullet.transform, spawned.transform.parent);
            Assert.True(spawned.transform.Find("Camera").gameObject.activeSelf);
            Assert.Equal(0.1f, Time.timeScale, 4);

            // 300 frames are enough for the time scale to ramp from 0.1 back to 1, with the fixed
            // delta time at 0.02.
            Engine.Run(300);
            Assert.Equal(1, Time.timeScale, 4);
            Assert.Equal(0.02f, Time.fixedDeltaTime, 5);

            // Any collider entering the trigger ends the effect: the slot empties, the camera
            // child turns off and CameraAutoOn is removed, but the spawned object stays.
            spawned.SendMessage("OnTriggerEnter", Add<BoxCollider>());
            Assert.Null(BulletSearcher.SpawnedBulletCamera);
            Assert.False(spawned.transform.Find("Camera").gameObject.activeSelf);
            Assert.Null(spawned.GetComponent<CameraAutoOn>());

            // With the slot empty again, the same bullet can spawn a fresh camera.
            OpenScripts2.OpenScripts2_BasePlugin.RaiseProjectileFired(null, bullet);
            Assert.NotNull(BulletSearcher.SpawnedBulletCamera);
        }

        [Fact]
        public void OnlyHeadHitsSpawnAndOnlyOneCameraAtATime()
        {
            Searcher();
            var body = Shot("Geo_Torso");
            OpenScripts2.OpenScripts2_BasePlugin.RaiseProjectileFired(null, body);
            Assert.Null(BulletSearcher.SpawnedBulletCamera);

            // Renaming the collider in place shows that the name, not the object, decides whether
            // a camera spawns.
            GameObject.Find("Geo_Torso").name = "Geo_Head";
            OpenScripts2.OpenScripts2_BasePlugin.RaiseProjectileFired(null, body);
            var first = BulletSearcher.SpawnedBulletCamera;
            // A second shot while a camera is live leaves the slot unchanged and the scene with a
            // single CameraAutoOn.
            OpenScripts2.OpenScripts2_BasePlugin.RaiseProjectileFired(null, Add<BallisticProjectile>());
            Assert.Same(first, BulletSearcher.SpawnedBulletCamera);
            Assert.Single(Object.FindObjectsOfType<CameraAutoOn>());
        }

        [Fact]
        public void OlderSearcherSlowsTimeAndSpawnsOneCameraOnAHeadInFlightPath()
        {
            // BuletSearcher gets no event and its own fields booletcam and mask.
            var searcher = Add<BuletSearcher>();
            searcher.booletcam = new GameObject("Cam") { isAsset = true };
            searcher.mask = -1;
            var bullet = Shot("Geo_Head");

            // After three frames exactly one Cam(Clone) must sit under the bullet, not one per
            // frame.
            Engine.Run(3);
            var cam = GameObject.Find("Cam(Clone)");
            Assert.Same(bullet.transform, cam.transform.parent);
            Assert.Single(bullet.transform.GetComponentsInChildren<Transform>(), t => t.name == "Cam(Clone)");
            Assert.Equal(0.0001f, Time.timeScale);
            // The fixed step is the 0.0001 time scale divided by 90, about 1.11e-6, checked to 8
            // places.
            Assert.Equal(0.0001f / 90, Time.fixedDeltaTime, 8);
        }
    }
}
