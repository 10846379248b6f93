/*
 * Spawns a pooled impact effect at a hit point, picking the effect by the surface material set on
 * this component. Hit takes the effect whose pool index matches the material from the shared
 * BullHitCtrlPool instance, moves it to the point, turns it to face along the surface normal and
 * activates it.
 */
using UnityEngine;

public class BulhitN : MonoBehaviour
{
	public BulhitN.Material material;

	public BulhitN()
	{
	}

	public void Hit(Vector3 point, Vector3 normal)
	{
		switch (this.material)
		{
		case BulhitN.Material.Wood:
		{
			// The enum value cast to int is the pool index, so Wood through Sand map to indices 0
			// through 4.
			GameObject effect = BullHitCtrlPool.I.GetHitObjectFromPool((int)BulhitN.Material.Wood);
			effect.transform.position = point;
			// LookRotation points the effect's forward axis along the normal, facing out of the
			// surface.
			effect.transform.rotation = Quaternion.LookRotation(normal);
			effect.SetActive(true);
			break;
		}
		case BulhitN.Material.Metal:
		{
			GameObject effect = BullHitCtrlPool.I.GetHitObjectFromPool((int)BulhitN.Material.Metal);
			effect.transform.position = point;
			effect.transform.rotation = Quaternion.LookRotation(normal);
			effect.SetActive(true);
			break;
		}
		case BulhitN.Material.Concrete:
		{
			GameObject effect = BullHitCtrlPool.I.GetHitObjectFromPool((int)BulhitN.Material.Concrete);
			effect.transform.position = point;
			effect.transform.rotation = Quaternion.LookRotation(normal);
			effect.SetActive(true);
			break;
		}
		case BulhitN.Material.Dirt:
		{
			GameObject effect = BullHitCtrlPool.I.GetHitObjectFromPool((int)BulhitN.Material.Dirt);
			effect.transform.position = point;
			effect.transform.rotation = Quaternion.LookRotation(normal);
			effect.SetActive(true);
			break;
		}
		case BulhitN.Material.Sand:
		{
			GameObject effect = BullHitCtrlPool.I.GetHitObjectFromPool((int)BulhitN.Material.Sand);
			effect.transform.position = point;
			effect.transform.rotation = Quaternion.LookRotation(normal);
			effect.SetActive(true);
			break;
		}
		default:
		{
			// Any value outside the five named members, such as (Material)7, falls back to the
			// Wood effect at index 0.
			GameObject effect = BullHitCtrlPool.I.GetHitObjectFromPool((int)BulhitN.Material.Wood);
			effect.transform.position = point;
			effect.transform.rotation = Quaternion.LookRotation(normal);
			effect.SetActive(true);
			break;
		}
		}
	}

	/// <summary>
	/// Declaration order sets the ints 0 to 4 used as pool indices, so reordering members changes
	/// which effect each surface gets.
	/// </summary>
	public enum Material
	{
		Wood,
		Metal,
		Concrete,
		Dirt,
		Sand
	}
}
