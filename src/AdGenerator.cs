using UnityEngine;
using System.Collections;
using System.Collections.Generic;
#if UNITY_EDITOR
using UnityEditor;
#endif

public class AdGenerator : MonoBehaviour {
	public static AdGenerator I;
	float timer = 0;
	public bool Stop;
#region Ads
	float timerForRandomAD;
	[SerializeField] private float MinTimeRewardVideo = 180f;
	[SerializeField] private float MaxTimeRewardVideo = 301f;
	[SerializeField] private float MinTimeBetweenAd = 25;
	[SerializeField] private float MaxTimeBetweenAd = 31;
	bool isCanShow = true;
#endregion
	void Awake()
		{I = this;}
	void Start ()
	{
        timerForRandomAD = Random.Range(MinTimeRewardVideo, MaxTimeRewardVideo);

		StartCoroutine(ShowPeriodAd ());
	}
	void OnDestroy ()
		{
            isCanShow = true;
			StopAllCoroutines();
		}
	IEnumerator  ShowPeriodAd ()
	{
    	yield return new WaitForSeconds(31);

    	ShowAnyAD(false, 1);
    }

#region METHODS
    public bool ShowInterstitial(bool force = false)
	{
        return (isCanShow || force) && Advertising.AdCernel.ShowInterstitialWithCallback(OnShowAnyAD);
	}
	
    public bool ShowRewardVideo(bool force = false)
	{
        return (isCanShow || force) && Advertising.AdCernel.ShowRewardVideoWithCallback(OnShowAnyAD);
	}

    /// <summary>
    /// Shows ad, if it is possible, if not - tries to show another one. 
    /// Interstitial or RewardVideo will be displayed
    /// </summary>
    /// <param name="force">Shows AD no matter what would be the cooldown state</param>
    public bool ShowAnyAD(bool force = false, int what = -1)
    {
        if(!isCanShow && !force) return false;
        if(what == -1) what = Random.Range(0,2);  
        if(what == 0)
        {
            return Advertising.AdCernel.ShowInterstitialWithCallback(OnShowAnyAD) || Advertising.AdCernel.ShowRewardVideoWithCallback(OnShowAnyAD);
        }
        else
        {
            return Advertising.AdCernel.ShowRewardVideoWithCallback(OnShowAnyAD) || Advertising.AdCernel.ShowInterstitialWithCallback(OnShowAnyAD);
        }
    }
    private void OnShowAnyAD() 
    {
        isCanShow = false;
        timerForRandomAD = Random.Range(MinTimeRewardVideo, MaxTimeRewardVideo);
        timer = Random.Range(MinTimeBetweenAd, MaxTimeBetweenAd);
    }
#endregion
	void Update ()
	{
        float td = TmngrScr.TimeDeltaTime;
		if (!isCanShow) 
        {
			if (timer <= 0) 
                isCanShow = true;
			else 
                timer -= td;
		}
		if(timerForRandomAD <= 0)
		{
			if(!ShowAnyAD(false, 1))
                timerForRandomAD = 5;
		} else 
            timerForRandomAD -= td;
	}
}
