/*
 * Gathers the inspector-set lights and normal-light points into a TrafficLightInfo during Awake
 * and adds it to a static shared list. Start then binds render data, taken from a RenderOnDistance
 * component when there is one or otherwise built from the object's own Renderer. It also
 * initializes the points with the manager instance, initializes the view, and removes the
 * component.
 */
namespace TrafficLightSpace
{
    using System.Collections.Generic;
    using UnityEngine;
    using OptimizeOnDistance;

    [System.Serializable]
    public sealed class TSTrafficLight : MonoBehaviour
    {
        public TSmngrN manager;
        [SerializeField]  
        public List<TSLight> lights = new List<TSLight>();
        public List<TSPointReference> pointsNormalLight = new List<TSPointReference> ();
        public RenderOnDistance Renderer;
        public TrafficLightInfo info;   
        static bool initList = false;
        

        void Awake()
        {
            info.trafficLightID = gameObject.GetInstanceID();
            info.View = new VisualTrafficLight();
            info.lights = lights.ToArray();
            info.pointsNormalLight = pointsNormalLight.ToArray();
            info.CountLights = info.lights.Length;
            info.CountPointsNormalLight = info.pointsNormalLight.Length;
            info.lightToPlay = 0;
            info.CurLightType = TrafficLightType.NoLights;
            // Only the first Awake after the flag is cleared creates a new list; later ones append
            // to it.
            if (!initList)
            {
                list = new List<TrafficLightInfo>();
                initList = true;
            }
            list.Add (info);                        
        }

        void OnDestroy() {
            // Clearing the flag makes the next Awake replace the static list; this also runs when
            // Start destroys the component.
            initList = false;
        }

        void Start()
        {
            Renderer = GetComponent<RenderOnDistance>();
            if (Renderer != null)
                info.View.Data = Renderer.data;
            else
            {
                info.View.Data = new OptimizeOnDistance.RenderData();
                info.View.Data.Renderer = GetComponent<UnityEngine.Renderer>();
                info.View.Data.isRenderer = 1;
            }
            for (int i = 0; i < info.CountPointsNormalLight; i++)
            {                
                info.pointsNormalLight[i].Init(TSmngrN.Instance);
            }  
            info.View.Init();      
            // Removes only this component, not its GameObject.
            Destroy(this);
        }

        public void AddLight(TrafficLightType type, float time)
        {
            // Arrays have fixed size, so the light is appended by copying through a list and back.
            List<TSLight> l = new List<TSLight>(info.lights);
            TSLight newlight = new TSLight();
            newlight.lightType = type;
            newlight.lightTime = time;
            l.Add(newlight);
            info.lights = l.ToArray();
            info.CountLights = info.lights.Length;
        }
        public static List<TrafficLightInfo> list = null;
    }
}
