/*
 * Animates a UI Image while it is enabled: a coroutine tilts it about Z by 2.5 degrees per step,
 * reversing at the bounds, and moves to the next sprite in AnimationSprites every 0.2 seconds.
 * Enabling restores the rotation captured in Awake and restarts the coroutine, and disabling stops
 * it.
 */
using System.Collections;
using UnityEngine;
using UnityEngine.UI;

public class ImageRotator : MonoBehaviour
{
    private Image image;
    public Sprite[] AnimationSprites;
    
    private Quaternion startRotation;
	
	private float dx; // амплитуда, которую вращается объект

    private RectTransform imageRect;

    private YieldInstruction yi;
    
	private float minDx = 130f;
	private float maxDx = 160f;
	
	private void Awake() {
	    image = GetComponent<Image>();
        imageRect = image.rectTransform;
		startRotation = imageRect.localRotation;
	}

    private void OnEnable()
    {
		imageRect.localRotation = startRotation;
		StartCoroutine("Animate");
    }

    private void OnDisable()
    {
        StopCoroutine("Animate");
    }

    private IEnumerator Animate() {

        dx = imageRect.rotation.eulerAngles.z;
		float speed = 2.5f;
		
		// The wait is fixed at the frame time current when the coroutine starts.
		yi = new WaitForSeconds(Time.deltaTime);

        float timer = 0f;
	    int counter = 0;
        
		while (true) {
			yield return yi;

		    imageRect.Rotate(0f, 0f, speed);
		    dx += speed;
						
			// dx tracks the angle, for example from 158 a step gives 160.5 > 160, so speed becomes
			// -2.5.
			if (dx > maxDx || dx < minDx) {
				speed = -speed;
			}
		    timer += Time.deltaTime;
		    if (timer >= 0.2f)
		    {
		        counter++;
		        // Needs at least one sprite; counter starts at 0 and is advanced before use, so
		        // the first change shows index 1.
		        if (counter >= AnimationSprites.Length)
		        {
		            counter = 0;
		        }
		        image.sprite = AnimationSprites[counter];
		        timer = 0f;
		    }
        }
    }
}
