/*
 * Relays two calls to the assigned CtSc_3 scene: start part two, or end the cutscene.
 */
using UnityEngine;

public class AnimListC3 : MonoBehaviour
{
	public CtSc_3 scene;

	public AnimListC3()
	{
	}

	public void StartPart2()
	{
		this.scene.StartPt2();
	}

	public void EndCutscene()
	{
		this.scene.EndCutscene();
	}
}
