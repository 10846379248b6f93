using UnityEngine;

public class BulhitN : MonoBehaviour
{
	public BulhitN.Material material;

	public BulhitN()
	{
	}

	/// <summary>
	/// Spawns a pooled impact effect at the hit point, facing along the surface normal.
	/// </summary>
	public void Hit(Vector3 point, Vector3 normal)
	{
		// Each material maps to a pool index: Wood 0, Metal 1, Concrete 2, Dirt 3, Sand 4.
		switch (this.material)
		{
		case BulhitN.Material.Wood:
		{
			GameObject hitObjectFromPool = BullHitCtrlPool.I.GetHitObjectFromPool(0);
			hitObjectFromPool.transform.position = point;
			hitObjectFromPool.transform.rotation = Quaternion.LookRotation(normal);
			hitObjectFromPool.SetActive(true);
			break;
		}
		case BulhitN.Material.Metal:
		{
			GameObject gameObject = BullHitCtrlPool.I.GetHitObjectFromPool(1);
			gameObject.transform.position = point;
			gameObject.transform.rotation = Quaternion.LookRotation(normal);
			gameObject.SetActive(true);
			break;
		}
		case BulhitN.Material.Concrete:
		{
			GameObject hitObjectFromPool2 = BullHitCtrlPool.I.GetHitObjectFromPool(2);
			hitObjectFromPool2.transform.position = point;
			hitObjectFromPool2.transform.rotation = Quaternion.LookRotation(normal);
			hitObjectFromPool2.SetActive(true);
			break;
		}
		case BulhitN.Material.Dirt:
		{
			GameObject hitObjectFromPool3 = BullHitCtrlPool.I.GetHitObjectFromPool(3);
			hitObjectFromPool3.transform.position = point;
			hitObjectFromPool3.transform.rotation = Quaternion.LookRotation(normal);
			hitObjectFromPool3.SetActive(true);
			break;
		}
		case BulhitN.Material.Sand:
		{
			GameObject hitObjectFromPool5 = BullHitCtrlPool.I.GetHitObjectFromPool(4);
			hitObjectFromPool5.transform.position = point;
			hitObjectFromPool5.transform.rotation = Quaternion.LookRotation(normal);
			hitObjectFromPool5.SetActive(true);
			break;
		}
		// Any value outside the enum falls back to the wood effect, pool index 0.
		default:
		{
			GameObject hitObjectFromPool4 = BullHitCtrlPool.I.GetHitObjectFromPool(0);
			hitObjectFromPool4.transform.position = point;
			hitObjectFromPool4.transform.rotation = Quaternion.LookRotation(normal);
			hitObjectFromPool4.SetActive(true);
			break;
		}
		}
	}

	/// <summary>
	/// Order sets the enum values 0 to 4; reordering changes which effect each saved material gets.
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
