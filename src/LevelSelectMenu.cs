/*
 * Unlocks entries on a chapter's level select screen from saved progress and starts loading the
 * chosen level. Start runs one of two scans, picked by myChapter. Each scan counts the "levelN"
 * PlayerPrefs keys it finds into canLoadLevel, hides one lock per key found and moves the panel to
 * a fixed x for the highest level found. selectLevel then accepts only level numbers up to
 * canLoadLevel, shows the loading object and loads the scene named "level" plus the number after a
 * short delay.
 */
using UnityEngine;
using System.Collections;

public class LevelSelectMenu : MonoBehaviour {

	public GameObject[] locks;
	public RectTransform levelSelectPanel;
	public int myChapter;
	public GameObject loading;
	public GameObject levelSelectChapter1;
	public GameObject levelSelectChapter2;

	/// <summary>
	/// Highest level number selectLevel accepts. It stays 0 if myChapter is neither 1 nor 2, which
	/// rejects every positive level.
	/// </summary>
	private int canLoadLevel;

	// Initialization
	void Start () {
		if(myChapter == 1)
			checkPlayerProgressChapter1();
		if(myChapter == 2)
			checkPlayerProgressChapter2();
	}
	
	void Update () {
	
	}

	private void checkPlayerProgressChapter1(){
	
		Vector3 temp = levelSelectPanel.transform.localPosition;

		string level;
		// Counts keys found, not loop steps, so locks are hidden from index 0 upward in order,
		// however the saved keys are spread. If all keys are present, locks needs at least 18
		// entries.
		int i = 0;
		canLoadLevel = 1;

		for (int j = 1; j <= 18; j++) {
						level = "level"+j;
					if (PlayerPrefs.HasKey (level)) {
					// Example: with keys level1 and level2 saved, canLoadLevel ends at 3, locks[0]
					// and locks[1] are hidden, and the panel x is 1862.36 from the last match.
					canLoadLevel++;
		
					locks [i].SetActive (false);
					i++;
					// Each match overwrites temp.x, so the highest saved level decides where the
					// panel ends up.
					switch (j) {
					case 1:
						temp.x = 2165.743f;
						levelSelectPanel.transform.localPosition = temp;
						break;
					case 2:
						temp.x = 1862.36f;
						levelSelectPanel.transform.localPosition = temp;
						break;
					case 3:
						temp.x = 1555.818f;
						levelSelectPanel.transform.localPosition = temp;
						break;
					case 4:
						temp.x = 1258.138f;
						levelSelectPanel.transform.localPosition = temp;
						break;
					case 5:
						temp.x = 963.5608f;
						levelSelectPanel.transform.localPosition = temp;
						break;
					case 6:
						temp.x = 659.6774f;
						levelSelectPanel.transform.localPosition = temp;
						break;
					case 7:
						temp.x = 361.3545f;
						levelSelectPanel.transform.localPosition = temp;
						break;
					case 8:
						temp.x = 63.99921f;
						levelSelectPanel.transform.localPosition = temp;
						break;
					case 9:
						temp.x = -240.9938f;
						levelSelectPanel.transform.localPosition = temp;
						break;
					case 10:
						temp.x = -547.3761f;
						levelSelectPanel.transform.localPosition = temp;
						break;
					case 11:
						temp.x = -838.8557f;
						levelSelectPanel.transform.localPosition = temp;
						break;
					case 12:
						temp.x = -1137.261f;
						levelSelectPanel.transform.localPosition = temp;
						break;
					case 13:
						temp.x = -1431.942f;
						levelSelectPanel.transform.localPosition = temp;
						break;
					case 14:
						temp.x = -1731.989f;
						levelSelectPanel.transform.localPosition = temp;
						break;
					case 15:
						temp.x = -2031.441f;
						levelSelectPanel.transform.localPosition = temp;
						break;
					case 16:
						temp.x = -2337.2f;
						levelSelectPanel.transform.localPosition = temp;
						break;
					case 17:
						temp.x = -2642.581f;
						levelSelectPanel.transform.localPosition = temp;
						break;
					case 18:
						temp.x = -2642.581f;
						levelSelectPanel.transform.localPosition = temp;
						break;
					}
						
				}
			}
	}
	
	private void checkPlayerProgressChapter2(){
		
		Vector3 temp = levelSelectPanel.transform.localPosition;
		
		string level;
		int i = 0;
		// Chapter two levels are numbered from 19 on, so the count starts at 18 and the key
		// checked is one below j: j = 19 reads "level18".
		canLoadLevel = 18;
		
		for (int j = 19; j <= 29; j++) {
			level = "level"+(j-1);
			// Example: if only level18 is saved, canLoadLevel becomes 19, locks[0] is hidden and
			// the panel x is 1379.146.
			if (PlayerPrefs.HasKey (level)) {
				canLoadLevel++;
				
				locks [i].SetActive (false);
				i++;
				switch (j) {
				case 19:
					temp.x = 1379.146f;
					levelSelectPanel.transform.localPosition = temp;
					break;
				case 20:
					temp.x = 1102.98f;
					levelSelectPanel.transform.localPosition = temp;
					break;
				case 21:
					temp.x = 783.2119f;
					levelSelectPanel.transform.localPosition = temp;
					break;
				case 22:
					temp.x = 479.6494f;
					levelSelectPanel.transform.localPosition = temp;
					break;
				case 23:
					temp.x = 179.237f;
					levelSelectPanel.transform.localPosition = temp;
					break;
				case 24:
					temp.x = -122.4254f;
					levelSelectPanel.transform.localPosition = temp;
					break;
				case 25:
					temp.x = -440.7989f;
					levelSelectPanel.transform.localPosition = temp;
					break;
				case 26:
					temp.x = -733.9576f;
					levelSelectPanel.transform.localPosition = temp;
					break;
				case 27:
					temp.x = -1043.103f;
					levelSelectPanel.transform.localPosition = temp;
					break;
				case 28:
					temp.x = -1339.368f;
					levelSelectPanel.transform.localPosition = temp;
					break;
				case 29:
					temp.x = -1608.613f;
					levelSelectPanel.transform.localPosition = temp;
					break;
				}
				
			}
		}
	}

	public void selectLevel(int levelNo){
		if(levelNo <= canLoadLevel){
			loading.SetActive(true);
			levelSelectChapter1.SetActive(false);
			levelSelectChapter2.SetActive(false);
			// Both chapter panels are hidden, so their buttons cannot be pressed again while the
			// coroutine waits.
			StartCoroutine(waitAndOpen(levelNo));
		}
	}

	IEnumerator waitAndOpen(int levelNo){
		// Half a second of scaled game time passes before loading, with the loading object
		// visible.
		yield return new WaitForSeconds(0.5f);
		string levelName = "level";
		// The bound is checked again at load time. The scene name is built by appending the
		// number, so level 5 loads "level5".
		if(levelNo <= canLoadLevel){
			levelName += levelNo.ToString();
			Application.LoadLevel (levelName);
		}
	}
}
