/*
 * A collectible bonus that acts when its TriggerZone raises Enter, applying the effect set by its
 * serialized type. Health or armor at or below 50 is refilled to maximum, and a higher value
 * stores a package instead. The police pickup clears wanted stars. After acting, it hands its
 * spawn point back to PickUpSpawnerN by ID, recycles itself and requests an interstitial.
 */
using UnityEngine;

namespace BonusPickup
{
	[RequireComponent (typeof(Collider))]
	public class NewPickedN : MonoBehaviour
	{
		[SerializeField]
		private PickupType type;
		[HideInInspector] public Transform SelfTrans;
		public int ID;
		private TriggerZone trgz;

		private void Awake()
		{
			SelfTrans = transform;
			trgz = GetComponent<TriggerZone>();
			// Awake subscribes to TriggerZone, so a TriggerZone must sit on the same object or
			// this line throws.
			trgz.Enter += OnEnter;
		}

		private void OnEnter()
		{
			switch (type)
			{
				case PickupType.Health:
					DoHealth();
					break;
				case PickupType.Armor:
					DoArmor();
					break;
				case PickupType.Antipolice:
					DoAntipolice();
					break;
			}
		}

		private void Remove()
		{
			// ID is the spawn point index written by PickUpSpawnerN, and returning it here frees
			// that point for later spawns.
			PickUpSpawnerN.I.ClearBonus(ID);
			gameObject.Recycle();
			AdGenerator.I.ShowInterstitial(false);
		}

		private void DoHealth()
		{
			if (PlScrN.Info.LifeControl.HP <= 50)
			{
				PlScrN.Info.LifeControl.SetMaxHP();
			}
			else
			{
				PackagesControl.I.AddPackage(TypePackage.FirstAid, 1);
			}
			Remove();
		}

	    private void DoArmor()
		{
			if (PlScrN.Info.LifeControl.ARMOR <= 50)
			{
				PlScrN.Info.LifeControl.SetMaxARMOR();
			}
			else
			{
				PackagesControl.I.AddPackage(TypePackage.Armor, 1);
			}
			Remove();
		}

		private void DoAntipolice()
		{
			// With no stars the pickup stays in place, and it can be collected later.
			if (CopContrlN.Instance.Stars > 0)
			{
				CopContrlN.Instance.SetStarsToZero();
				Remove();
			}
		}
	}
}
