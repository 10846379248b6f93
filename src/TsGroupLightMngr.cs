/*
 * Builds fixed light schedules for a group of three or four child traffic lights. Each child gets
 * a repeating list of timed Green, Yellow and Red phases so that the greens take turns. Within a
 * group every list adds up to the same period, so the turns stay aligned from cycle to cycle if
 * the lists start together. Other child counts are left untouched.
 */
using System.Collections.Generic;
using UnityEngine;
using TrafficLightSpace;

public class TsGroupLightMngr : MonoBehaviour
{
    /// <summary>
    /// The component removes itself as soon as it wakes; the schedules it writes live on the child
    /// TSTrafficLight components.
    /// </summary>
    void Awake()
    {
        Destroy(this);
    }

    /// <summary>
    /// Phase lengths shared by every light in the group; red lengths are derived from these two
    /// values.
    /// </summary>
    public float greenLightTime = 25, yellowLightTime = 3;

    /// <summary>
    /// Children are taken in transform order, and each child must carry a TSTrafficLight component.
    /// </summary>
    public void CreateLogicLights()
    {
        int countLights = transform.childCount;
        if (countLights == 3) ThreeLightState();
        else if (countLights == 4) QuadroLightState();
    }

    /// <summary>
    /// Each list totals 4*green + 5*yellow, which is 115 with the defaults. Greens then run at
    /// 0-25, 31-56, 59-84 and 87-112, so two yellows separate each handover.
    /// </summary>
    void QuadroLightState()
    {
        TSTrafficLight light1 = transform.GetChild(0).GetComponent<TSTrafficLight>();
        TSTrafficLight light2 = transform.GetChild(1).GetComponent<TSTrafficLight>();
        TSTrafficLight light3 = transform.GetChild(2).GetComponent<TSTrafficLight>();
        TSTrafficLight light4 = transform.GetChild(3).GetComponent<TSTrafficLight>();

        TSLight[] sw = new TSLight[] { new TSLight(), new TSLight(), new TSLight(), new TSLight() };

        sw[0].lightType = TrafficLightType.Green;
        sw[0].lightTime = greenLightTime;

        sw[1].lightType = TrafficLightType.Yellow;
        sw[1].lightTime = yellowLightTime;

        sw[2].lightType = TrafficLightType.Red;
        // Red covers the other three lights' turns: 3 * (25 + 3) = 84 with the defaults.
        sw[2].lightTime = (greenLightTime + yellowLightTime) * 3;

        sw[3].lightType = TrafficLightType.Yellow;
        sw[3].lightTime = yellowLightTime;

        light1.lights = new List<TSLight>(sw);

        sw = new TSLight[] { new TSLight(), new TSLight(), new TSLight(), new TSLight(), new TSLight() };

        sw[0].lightType = TrafficLightType.Red;
        // A leading red delays this light's green by one turn plus a yellow. The trailing red at
        // index 4 completes the shared period.
        sw[0].lightTime = greenLightTime + yellowLightTime;

        sw[1].lightType = TrafficLightType.Yellow;
        sw[1].lightTime = yellowLightTime;

        sw[2].lightType = TrafficLightType.Green;
        sw[2].lightTime = greenLightTime;

        sw[3].lightType = TrafficLightType.Yellow;
        sw[3].lightTime = yellowLightTime;

        sw[4].lightType = TrafficLightType.Red;
        sw[4].lightTime = (greenLightTime + yellowLightTime) * 2;

        light2.lights = new List<TSLight>(sw);

        sw = new TSLight[] { new TSLight(), new TSLight(), new TSLight(), new TSLight(), new TSLight() };

        sw[0].lightType = TrafficLightType.Red;
        sw[0].lightTime = (greenLightTime + yellowLightTime) * 2;

        sw[1].lightType = TrafficLightType.Yellow;
        sw[1].lightTime = yellowLightTime;

        sw[2].lightType = TrafficLightType.Green;
        sw[2].lightTime = greenLightTime;

        sw[3].lightType = TrafficLightType.Yellow;
        sw[3].lightTime = yellowLightTime;

        sw[4].lightType = TrafficLightType.Red;
        sw[4].lightTime = greenLightTime + yellowLightTime;

        light3.lights = new List<TSLight>(sw);

        // The last light waits three turns in red, then has a yellow before its green and a yellow
        // after it.
        sw = new TSLight[] { new TSLight(), new TSLight(), new TSLight(), new TSLight() };

        sw[0].lightType = TrafficLightType.Red;
        sw[0].lightTime = (greenLightTime + yellowLightTime) * 3;

        sw[1].lightType = TrafficLightType.Yellow;
        sw[1].lightTime = yellowLightTime;

        sw[2].lightType = TrafficLightType.Green;
        sw[2].lightTime = greenLightTime;

        sw[3].lightType = TrafficLightType.Yellow;
        sw[3].lightTime = yellowLightTime;

        light4.lights = new List<TSLight>(sw);
    }

    /// <summary>
    /// Each list totals 3*green + 4*yellow, which is 87 with the defaults. Greens run at 0-25,
    /// 31-56 and 59-84.
    /// </summary>
    void ThreeLightState()
    {
        TSTrafficLight light1 = transform.GetChild(0).GetComponent<TSTrafficLight>();
        TSTrafficLight light2 = transform.GetChild(1).GetComponent<TSTrafficLight>();
        TSTrafficLight light3 = transform.GetChild(2).GetComponent<TSTrafficLight>();

        TSLight[] sw = new TSLight[] { new TSLight(), new TSLight(), new TSLight(), new TSLight() };

        sw[0].lightType = TrafficLightType.Green;
        sw[0].lightTime = greenLightTime;

        sw[1].lightType = TrafficLightType.Yellow;
        sw[1].lightTime = yellowLightTime;

        sw[2].lightType = TrafficLightType.Red;
        // Red spans the two other turns: 2*25 + 2*3 = 56 with the defaults.
        sw[2].lightTime = (greenLightTime * 2) + (yellowLightTime * 2);

        sw[3].lightType = TrafficLightType.Yellow;
        sw[3].lightTime = yellowLightTime;

        light1.lights = new List<TSLight>(sw);

        sw = new TSLight[] { new TSLight(), new TSLight(), new TSLight(), new TSLight(), new TSLight() };

        sw[0].lightType = TrafficLightType.Red;
        sw[0].lightTime = greenLightTime + yellowLightTime;

        sw[1].lightType = TrafficLightType.Yellow;
        sw[1].lightTime = yellowLightTime;

        sw[2].lightType = TrafficLightType.Green;
        sw[2].lightTime = greenLightTime;

        sw[3].lightType = TrafficLightType.Yellow;
        sw[3].lightTime = yellowLightTime;

        sw[4].lightType = TrafficLightType.Red;
        sw[4].lightTime = greenLightTime + yellowLightTime;

        light2.lights = new List<TSLight>(sw);

        sw = new TSLight[] { new TSLight(), new TSLight(), new TSLight(), new TSLight() };

        sw[0].lightType = TrafficLightType.Red;
        sw[0].lightTime = (greenLightTime * 2) + (yellowLightTime * 2);

        sw[1].lightType = TrafficLightType.Yellow;
        sw[1].lightTime = yellowLightTime;

        sw[2].lightType = TrafficLightType.Green;
        sw[2].lightTime = greenLightTime;

        sw[3].lightType = TrafficLightType.Yellow;
        sw[3].lightTime = yellowLightTime;

        light3.lights = new List<TSLight>(sw);
    }
}
