/*
 * Cycles traffic-light phases and turns them into lane reservations. At Start, TSTlightCtrl takes
 * every TrafficLightInfo from TSTrafficLight.list. Each frame it counts down each light's timer,
 * and when the timer runs out it applies the next TSLight in that light's sequence. A change of
 * phase writes reservation IDs onto the referenced points, flags their connectors and sets the
 * shader property on the light's material. TSPointReference keeps lane, connector and point
 * indices, and Init must turn them into direct references before Update reads point2 and
 * connector2.
 */
using System;
using System.Linq;
using System.Xml.Serialization;
using UnityEngine;

namespace TrafficLightSpace
{
    [Serializable]
    public class TrafficLightInfo
    {

        
        public TSLight[] lights;
        
        public TSPointReference[] pointsNormalLight;    //косвенные ссылки на поинты со светом
        /// <summary>
        /// These counts serve as loop bounds instead of the array lengths, so neither may exceed
        /// its array's length.
        /// </summary>
        [HideInInspector]  
        public int CountLights,CountPointsNormalLight;  //количество тех самых поинтов выше

        /// <summary>
        /// It starts at 0, so the first Update applies lights[0] at once.
        /// </summary>
        [HideInInspector]  
        public float curTimer;                      //таймер текущего света
        [HideInInspector]  
        public int lightToPlay;                     //номер текущего света

        /// <summary>
        /// Red points, and stopping yellow points, get this value as their reservationID, while
        /// green writes 0.
        /// </summary>
        [HideInInspector]  
        public int trafficLightID;  //для более безопасного резервирования
        /// <summary>
        /// When false, any phase other than green or red leaves the reservations as they were.
        /// </summary>
        public bool yellowLightsStopTraffic=true;
        [HideInInspector]  

        public TrafficLightType CurLightType;

        [HideInInspector]
        public VisualTrafficLight View;
    }
    [Serializable]
    public class TSLight
    {
        public TrafficLightType lightType;
        /// <summary>
        /// Seconds, counted down by TmngrScr.TimeDeltaTime.
        /// </summary>
        public float lightTime=20;
        
    }



    public sealed class TSTlightCtrl: MonoBehaviour
    {
        
        void Start()
        {
            Lights = TSTrafficLight.list.ToArray();
            // The static list is cleared after copying, so later code finds it null.
            TSTrafficLight.list = null;
            countLights = Lights.Length;
        }

        private TrafficLightInfo[] Lights;
        private TrafficLightInfo tli;
        private TSLight currentLight;
        private int countLights;
        private void Update()
        {
            for (int i = 0; i < countLights; i++)
            {
                tli = Lights[i];
                // The timer is checked before it is decremented, so a phase lasts its lightTime
                // plus up to one frame, and any overshoot below zero is dropped.
                if (tli.curTimer <= 0)
                {
                    currentLight = tli.lights[tli.lightToPlay];
                    // Reservations and visuals change only when the new phase's type differs from
                    // CurLightType, but the index and timer advance either way.
                    if (tli.CurLightType != currentLight.lightType)
                    {
                        tli.CurLightType = currentLight.lightType;

                        if (tli.CurLightType == TrafficLightType.Green)
                        {
                            for (int j = 0; j < tli.CountPointsNormalLight; j++)
                            {
                                TSPointReference p = tli.pointsNormalLight[j];
                                // Green releases every point by setting its ID to 0; a connector
                                // point (isConnector not -1) also frees its connector.
                                if (p.isConnector==-1)
                                {
                                    p.point2.reservationID = 0;
                                }
                                else
                                {
                                    p.point2.reservationID = 0;
                                    p.connector2.connectorReservedByTrafficLight = false;
                                }
                                
                            }
                        }
                        else
                        if (tli.CurLightType == TrafficLightType.Red)
                        {
                            for (int j = 0; j < tli.CountPointsNormalLight; j++)
                            {
                                TSPointReference p = tli.pointsNormalLight[j];
                                // Each point is reserved under the light's ID, and on connector
                                // points the car holding the point is cleared.
                                p.point2.reservationID = tli.trafficLightID;
                                if (p.isConnector != -1)
                                {
                                    p.connector2.connectorReservedByTrafficLight = true;
                                    p.point2.carwhoReserved = null;
                                }
                            }
                        }
                        else 
                            if (tli.yellowLightsStopTraffic)
                        {
                            for (int j = 0; j < tli.CountPointsNormalLight; j++)
                            {
                                TSPointReference p = tli.pointsNormalLight[j];
                                p.point2.reservationID = tli.trafficLightID;
                                if (p.isConnector != -1)
                                {
                                    p.connector2.connectorReservedByTrafficLight = true;
                                    p.point2.carwhoReserved = null;
                                }
                            }
                        }

                        // The renderer state is resynced from Data only on a phase change, and the
                        // type's integer value goes to the shader only while the state is 1.
                        if (tli.View.EnabledRenderer != tli.View.Data.isRenderer)
                        {
                            tli.View.EnabledRenderer = tli.View.Data.isRenderer;
                        }
                        if (tli.View.EnabledRenderer == 1)
                        {
                            tli.View.material.SetInt(VisualTrafficLight.idProperty, (int)tli.CurLightType);
                        }
                    }

                    // The index wraps around: with CountLights 3, index 2 goes back to 0.
                    tli.lightToPlay = tli.lightToPlay + 1 == tli.CountLights ? 0 : tli.lightToPlay + 1;
                    tli.curTimer = currentLight.lightTime;
                }
                else
                    tli.curTimer -= TmngrScr.TimeDeltaTime;
            }
        }

        
    }

    [Serializable]
    public class TSPointReference
    {
        public int 
            lane, 
            connector, 
            point  //тут изза того ссылки сериализуемые и друг на друга ссылаться не могут, двоемтся так
            ; 
        public TSLaneInfo lane2;
        public TSLaneConnector connector2;
        /// <summary>
        /// Update branches on this field, not on connector, and Init does not set it.
        /// </summary>
        public int isConnector;
        public TSPoints point2;
        public void Init(TSmngrN m)
        {
            this.lane2 = m.lanes[lane];
            // A connector of -1 takes the point from the lane itself; otherwise the point comes
            // from the indexed connector's points.
            if (connector == -1)
            {
                point2 = lane2.points[point];
            }
            else
            {
                connector2 = lane2.connectors[ connector];
                point2 = connector2.points[point];
            }
        }

    }
}
