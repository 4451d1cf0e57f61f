/*
 * AdReporter is a lazily created singleton on its own persistent GameObject that calls
 * Toolkit.Report whenever the application loses focus. A FenteRa component becomes loaded once
 * Load is called, for example by Honeycomb's SendMessage with a banner URL. Only then does it pass
 * its visible and hidden events to Toolkit.
 */
using System.Collections.Generic;
using UnityEngine;
using VRAd;

namespace FenteRa
{
    public class AdReporter : MonoBehaviour
    {
        private static AdReporter instance;

        public static AdReporter Instance
        {
            get
            {
                if (instance == null)
                {
                    var go = new GameObject("AdReporter");
                    // DontDestroyOnLoad keeps the reporter, and so the focus-loss reports, alive
                    // across scene loads.
                    DontDestroyOnLoad(go);
                    instance = go.AddComponent<AdReporter>();
                }

                return instance;
            }
        }

        // Unity manual: OnApplicationFocus(true) does not get called when there is no lockscreen
        void OnApplicationFocus(bool focus)
        {
            if (!focus)
            {
                Toolkit.Report();
            }
        }
    }

    public class FenteRa : MonoBehaviour
    {
        public static HashSet<FenteRa> Ads = new HashSet<FenteRa>();

        public Transform ViewerTransform;
        StationaryTransformWrapper objectTransform;
        GameObject cachedGameObject;

        int id;
        bool loaded;

        public bool Loaded
        {
            get
            {
                return loaded;
            }
        }

        void Start()
        {
            // This throws when no camera is tagged MainCamera, since Camera.main is then null.
            if (ViewerTransform == null)
                ViewerTransform = Camera.main.transform;

            cachedGameObject = gameObject;
            objectTransform = new StationaryTransformWrapper(transform);
        }

        public virtual void Load(string url)
        {
            Debug.Log("Load(" + url + ")", gameObject);
            loaded = true;
        }

        void OnVisible()
        {
            // The routine is tied to this component, so destroying or deactivating its GameObject
            // stops it.
            if (loaded)
                StartCoroutine(Toolkit.VisibleRoutine(cachedGameObject));
        }

        void OnHidden()
        {
            if (loaded)
                Toolkit.OnHidden(cachedGameObject);
        }

        struct StationaryTransformWrapper
        {
            public Transform trans;
            public StationaryTransformWrapper(Transform trans)
            {
                this.trans = trans;
            }

            /// <summary>
            /// Runs before the first wrapper is constructed, so any FenteRa that reaches Start
            /// guarantees the AdReporter exists.
            /// </summary>
            static StationaryTransformWrapper()
            {
                // make sure instance is created
                AdReporter ar = AdReporter.Instance;
            }

            public Vector3 position
            {
                get
                {
                    return trans.position;
                }
            }

            public Vector3 forward
            {
                get
                {
                    return trans.forward;
                }
            }
        }
    }
}
