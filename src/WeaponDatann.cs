/*
 * WeaponData turns a weapon's numbers into stat values between its own figures and the maxima in
 * MaxStats. ViewStats divides body damage, range and magazine size by those maxima, and gives 0
 * when a maximum is not positive. WeaponInfo holds each weapon's numbers, and StatsName must have
 * at least three entries before ViewStats is called.
 */
using UnityEngine;
using System;

public class WeaponData : TemplateData<WeaponInfo> {
	
	public static string[] StatsName;

	public WeaponData(int ID, WeaponInfo maxStats, WeaponInfo[] items) {
		this.Init(ID, maxStats, items);
	}

	/// <summary>
	/// Example: DamageInBody 30 with a maximum of 120 gives 0.25; the int fields are cast to float
	/// so the division doesn't truncate to 0.
	/// </summary>
	public override Stats[] ViewStats(WeaponInfo info) {
		return new Stats[3] {
			     new Stats { Name = StatsName[0], Value = this.MaxStats.DamageInBody>0 ? ((float)info.DamageInBody / this.MaxStats.DamageInBody) : 0},
			     new Stats { Name = StatsName[1], Value = this.MaxStats.MaxDistance>0 ? (info.MaxDistance/this.MaxStats.MaxDistance) :0  },
			     new Stats { Name = StatsName[2], Value = this.MaxStats.MaxCountAmmoInCage>0 ? ((float)info.MaxCountAmmoInCage / this.MaxStats.MaxCountAmmoInCage) : 0},
			};
	}
	
}

[Serializable]
public class WeaponInfo : IdentifierClass {

	public int MaxCountAmmoInCage;//How long
	public int MaxCountAmmo;//total patroons
	public float ReloadTime;
	public float BetweenShots;
	public int DamageInOther;
	public int DamageInBody;
	public float MaxDistance;

	/// <summary>
	/// Parameter order differs from field order: the two damage values come before reload and time,
	/// which fill ReloadTime and BetweenShots.
	/// </summary>
	public WeaponInfo(int cage, int ammo, int dmgO, int dmgB, float reload, float time, float dist) {
		ID = int.MinValue;
		Type = int.MinValue;
		Name = String.Empty;
		MaxCountAmmoInCage=cage;
		MaxCountAmmo=ammo;
		MaxDistance=dist;
		DamageInOther=dmgO;
		DamageInBody=dmgB;
		ReloadTime=reload;
		BetweenShots=time;
	}
}
