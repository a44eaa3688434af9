/*
 * At boot, sets frame rate and quality, initializes the ad and purchase services, then loads the
 * main menu after a delay.
 */
using UnityEngine;
using System.Collections;

public class Initializer : MonoBehaviour {

	void Awake()
	{
		Application.targetFrameRate = 60;
		
		if (Screen.width > 1900)
		{
			QualitySettings.SetQualityLevel(1);
		}
	}

	void Start()
	{

		if (UnityEngine.Advertisements.Advertisement.isSupported)
		{
			UnityEngine.Advertisements.Advertisement.Initialize("YOUR_UNITY_ADS_GAME_ID", false);
		}
		else
		{
			Debug.Log("Platform not supported");
		}

		TPIAPManager.Init();
		
		TPChartboostManager.Init();
		TPAdcolonyManager.Init();
		TPAdmobManager.Init();
		TPAdmobManager.RequestInterstitial (false);
		
		TPChartboostManager.CacheInterstitial(true);
		StartCoroutine("waitAndLoadMenu");
	}
	
	/// <summary>
	/// StartCoroutine calls this method by its string name, so renaming it silently breaks the call
	/// in Start.
	/// </summary>
	IEnumerator waitAndLoadMenu()
	{
		yield return new WaitForSeconds(2.5f);
		
		Application.LoadLevel("mainmenu");
	}
}
