/*
 * Sets spot angle and range on every child light. Each frame it spins the first two lights about
 * world Y and lights each one only while its local yaw is at most LimitAngleY.
 */
using UnityEngine;

public class Signaling : MonoBehaviour {

	public float Speed = 200f;
	public float AngleX = 25f;
	public float AngleSpotLight = 60f;
	public float LimitAngleY = 150f;
	public float Range = 10f;

	Light[] lights;
	int countLights;

	Vector3 temp;

	void Awake (){
		lights = GetComponentsInChildren<Light>();
		if (lights == null || lights.Length < 1){
			// Destroy is deferred, so countLights becomes zero and Update exits early meanwhile.
			Destroy(gameObject);
		}
		countLights = lights.Length;
		for (int i = 0; i < countLights; i++){
			lights[i].spotAngle = AngleSpotLight;
			lights[i].range = Range;		
		}
	}

	/// <summary>
	/// Only the first two lights are rotated; with one light only it turns.
	/// </summary>
	void Update (){
		if (countLights == 0) return;
		lights[0].transform.Rotate(0, Speed * Time.deltaTime, 0, Space.World);
		temp = lights[0].transform.localRotation.eulerAngles;
		// At the defaults a light is lit for 150 of 360 degrees, about 0.75 s of each 1.8 s turn.
		if (temp.y > LimitAngleY){
			lights[0].enabled = false;
		}else if (temp.y <= LimitAngleY){
			lights[0].enabled = true;			
		}
		if (countLights < 2) return;
		lights[1].transform.Rotate(0, Speed * Time.deltaTime, 0, Space.World);
		temp = lights[1].transform.localRotation.eulerAngles;
		if (temp.y > LimitAngleY){
			lights[1].enabled = false;
		}else if (temp.y <= LimitAngleY){
			lights[1].enabled = true;			
		}
	}

}
