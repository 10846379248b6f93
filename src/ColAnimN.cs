/*
 * Blinks the Image on this object between its starting color and color, swapping once every timer
 * seconds while enabled, with the first swap coming after one full wait.
 */
using UnityEngine;
using UnityEngine.UI;
using System.Collections;


public class ColAnimN : MonoBehaviour
{
	Image crntImg;

	public Color color;
	Color clrStart;
	public float timer = 1f;
	YieldInstruction yi;

	private void Awake()
	{
		crntImg = GetComponent<Image>();
		if (crntImg)
		{
			clrStart = crntImg.color;
		}
	}


	private void OnEnable()
	{
		if (crntImg)
			StartCoroutine(ChangeColor(timer));
	}


	private void OnDisable()
	{
		StopAnimation();
	}

	public void StopAnimation()
	{
		StopAllCoroutines();
	}

	IEnumerator ChangeColor(float time)
	{
		bool isStartColor = true;
		// Built once each time the coroutine starts, so a new timer value only takes effect on the
		// next enable.
		yi = new WaitForSeconds(time);
		while (true)
		{
			yield return yi;
			crntImg.color = isStartColor?color:clrStart;
			isStartColor = !isStartColor;
		}
	}
}
