/*
 * HUD money counter. Assigning Cash stops any running count and starts a coroutine that steps the
 * shown number toward the new value each frame, then stores the final value in
 * StaticData.PD.Money. Start loads the saved money through the same path, so the first display
 * counts up from zero.
 */
using UnityEngine;
using UnityEngine.UI;
using System.Collections;

public class DollarsN : MonoBehaviour {
    private enum CashStep { ONES = 1, DECIMAL = 10, HUNDREDS = 100, THOUSANDS = 1000};
	public Text moneyLabelText;
	
	private int _money;
	private int _cash;
	public int Cash {
		get 
		{
			// The last value assigned, not the one the count has reached.
			return _cash;
		}
	
		set 
		{
			// A new target replaces the running animation, and _money keeps whatever value it had
			// reached.
			_cash = value;
			StopAllCoroutines();
			
				// An equal value goes to DecreaseCash, which snaps to it at once.
				if(value > _money)
				{
					StartCoroutine(IncreaseCash(value));
				}
				else
				{
					StartCoroutine(DecreaseCash(value));
				}
		}
	}

	void Awake () {

	}

	// Use this for initialization
	void Start () {

        Cash = StaticData.PD.Money;
    }
	
	// Update is called once per frame
	void Update () {
		

	}

	/// <summary>
	/// Chooses the per-frame step from the size of the difference: 10000 or more steps by 1000,
	/// 1000 or more by 100, 100 or more by 10, and less than that by 1. For example, a difference
	/// of 2500 takes 25 frames at 100 each.
	/// </summary>
	int CalculateStep(int value)
	{
		value = Mathf.Abs(value);
		if (value / 10000 >= 1)
		{
			return (int)CashStep.THOUSANDS;
		}else if (value / 1000 >= 1)
		{
			return (int)CashStep.HUNDREDS;
		}else if(value / 100 >= 1)
		{
			return (int)CashStep.DECIMAL;
		}else if(value / 10 >= 1)
		{
			return (int)CashStep.ONES;
		}
		
		return (int)CashStep.ONES;
	}
	
	IEnumerator IncreaseCash(int currCash) 
	{
		int step = CalculateStep(_money-currCash);
		
		while(true)
		{
			
			// The last step can overshoot, so this snaps to the exact target and only then writes
			// it to the saved data.
			if(_money >= currCash)
			{
			
				_money = currCash;
                StaticData.PD.Money = _money;
                moneyLabelText.text = _money.ToString();
				break;
			}
			else
			{
				_money += step;
                moneyLabelText.text = _money.ToString();
			}
			yield return new WaitForEndOfFrame();
		}
	}
	
	IEnumerator DecreaseCash(int currCash) 
	{
		int step = CalculateStep(_money-currCash);
		
		while(true)
		{
			if(_money <= currCash)
			{
				_money = currCash;
                StaticData.PD.Money = _money;
                moneyLabelText.text = _money.ToString();
				break;
			}
			else
			{
				_money -= step;
                moneyLabelText.text = _money.ToString();
			}
			
			yield return new WaitForEndOfFrame();
		}
	}
	
}
