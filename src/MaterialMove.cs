/*
 * Scrolls the arrow material's texture upward by one unit per second of physics time and snaps it
 * back to zero once it passes 1. Every renderer that uses this material scrolls together.
 */
using UnityEngine;

// Moving the texture - stupid animation
public class MaterialMove : MonoBehaviour {

	public Material arrow;	

	void Start () {
		
		arrow.mainTextureOffset 		= new Vector2(0,0);
	}
	
	void FixedUpdate () {

        if(arrow.mainTextureOffset.y > 1)
        {
            arrow.mainTextureOffset = new Vector2(0, 0);
        }
        else
        {
            arrow.mainTextureOffset = new Vector2(0, arrow.mainTextureOffset.y + Time.fixedDeltaTime);
        }
	}
}
