/*
 * Loading screen that shows one random localized tip and then requests the StartLevel scene on the
 * first frame.
 */
using UnityEngine;
using System;
using UnityEngine.SceneManagement;

public class LoadingController : MonoBehaviour {

	private bool isLoading = false;

	public UILabel lb_tips;
	public int numOfTips;

	private int GetRamdomTipNo(){
		// Integer Random.Range excludes its maximum, so tips run from 1 to numOfTips, e.g. TIPS_1
		// to TIPS_5 when numOfTips is 5.
		return UnityEngine.Random.Range(0,numOfTips)+1;
	}

	void Start () {
		
		lb_tips.text =  Localization.Get("TIPS_"+GetRamdomTipNo());
	}
	
	// Update is called once per frame
	void Update () {
		// The flag ensures LoadScene is requested only once.
		if(!isLoading)
		{
			isLoading = true;
			SceneManager.LoadScene("StartLevel");
		}
	}
	
	

}
