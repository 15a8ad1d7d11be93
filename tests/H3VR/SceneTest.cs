// Shared set-up for the VR plug-in tests: an empty scene on the engine stand-in and cleared records.
using FistVR;
using PrineRen;
using UnityEngine;

namespace Tests.H3VR
{
    public abstract class SceneTest
    {
        protected SceneTest()
        {
            Engine.Reset();
            SM.Played.Clear();
            OtherLoader.OtherLoader.DirectLoads.Clear();
            BulletSearcher.SpawnedBulletCamera = null;
        }

        protected static T Add<T>(string name = null) where T : Component =>
            new GameObject(name ?? typeof(T).Name).AddComponent<T>();

        protected static GameObject Turned(float x, float y = 0, float z = 0)
        {
            var go = new GameObject("turned");
            go.transform.localEulerAngles = new Vector3(x, y, z);
            return go;
        }

        protected static void Turn(GameObject go, float x, float y = 0, float z = 0) =>
            go.transform.localEulerAngles = new Vector3(x, y, z);

        /// <summary>The player's rig (its Awake adds the two hands) and its right and left hands.</summary>
        protected static (FVRViveHand right, FVRViveHand left) Player()
        {
            var body = Add<FVRPlayerBody>("player");
            return (body.transform.Find("Controller (right)").GetComponent<FVRViveHand>(),
                body.transform.Find("Controller (left)").GetComponent<FVRViveHand>());
        }
    }
}
