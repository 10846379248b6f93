/*
 * Keeps the weapons the holder owns (CurrentWeapons) and the subset made usable
 * (AvailableWeapons), and finds entries by subtype or kind with backward linear scans. Awake
 * initializes each owned weapon. Start makes sure there is an AudioSource and registers it with
 * AudioController, keeping the returned id. SetAvailableWeapon can only add a subtype that is
 * already owned, so AddWeapon has to run first for a new weapon.
 */
using UnityEngine;
using System;
using System.Collections.Generic;


public class WeapDatN : MonoBehaviour {

	[HideInInspector]
	public AudioSource AS;
	private int idAS;

	public List<PropertiesWeapon> AvailableWeapons;//все ли оружия, которые у нас есть
	public List<PropertiesWeapon> CurrentWeapons;//все ли оружия, которые у нас есть

	private void Awake(){


		// Walks from the end and calls Init on each owned weapon, before this component's Start
		// runs.
		for (int i=CurrentWeapons.Count-1;i>=0;i--)
			CurrentWeapons[i].Init();


	}



	void Start(){
		if (AS==null)			
			AS=gameObject.AddComponent<AudioSource>();
		idAS=AudioController.RegisterSource(AS, false);
	}

	public void AddAmmoWeapon() { }

	public void AddWeapon(PropertiesWeapon newPW){
		PropertiesWeapon pw = null;
		// Adds only when no weapon of the same subtype is owned, so a second one of that subtype
		// is dropped.
		if (!CheckWeapon(newPW.SubType,ref pw)) {
			CurrentWeapons.Add(newPW); //add to arr
		}
	}
	//get weapon
	public void GetWeapon(ref PropertiesWeapon pw){
	}
	//for game box or start
	public void SetAvailableWeapon(WeaponsSubTypes subType){
		PropertiesWeapon pw = null;
		// A subtype that is already available is skipped; otherwise the owned weapon that
		// CheckWeapon finds is added, and nothing happens if it isn't owned.
		if (!CheckAvailableWeapon(subType,ref pw)) {
			if (CheckWeapon(subType, ref pw)) {
				AvailableWeapons.Add(pw); //add to arr
			}
		}

	}

	/// <summary>
	/// On a match, pw is set to the entry nearest the end of the list; on false, pw keeps its
	/// value.
	/// </summary>
	public bool CheckAvailableWeapon(WeaponsSubTypes subType,ref PropertiesWeapon pw) {

		int i = AvailableWeapons.Count - 1;
		for (; i >= 0; i--) {
			if (AvailableWeapons [i].SubType == subType) {
				pw = AvailableWeapons [i];
				return true;
			}
		}
		return false;
	}

	public bool CheckAvaialbleWeaponByKinds(WeaponsKinds kind) {
		
		int i = AvailableWeapons.Count - 1;
		for (; i >= 0; i--) {
			if (AvailableWeapons [i].Type == kind) {
				return true;
			}
		}
		return false;
	}

	public bool CheckWeapon(WeaponsSubTypes subType,ref PropertiesWeapon pw) {

		int i = CurrentWeapons.Count - 1;
		for (; i >= 0; i--) {
			if (CurrentWeapons [i].SubType == subType) {
				pw=CurrentWeapons [i];
				return true;
			}
		}
		return false;
	}
}
