/*
 * Runs the main menu. It switches which objects are visible for the main, chapter, level and bike
 * screens and for an exit confirmation, and it plays a click sound on most changes. It also keeps
 * a sound on/off setting in PlayerPrefs that drives AudioListener.volume. currentMenu records
 * which screen is showing so the Escape key in Update can step back: from the main screen to the
 * exit panel, from the exit panel to the main screen, and from any other screen to the main
 * screen.
 */
using UnityEngine;
using UnityEngine.UI;

public class MainMenuScript : MonoBehaviour {
	public GameObject exitPanel;
	public GameObject moreGames;
	public GameObject soundOnOff;
	public GameObject play;
	public GameObject bikeSelect;
	public GameObject back;
	public GameObject bikeSelectMenu;
	public GameObject totalPoints;
	public ScoreKeeperScript scoreKeeper;
	public Text TotalPointsText;
	public Toggle soundOnOffToggle;
	public GameObject chapterSelect;
	public GameObject levelSelectChapter1;
	public GameObject levelSelectChapter2;
	public tk2dCamera camera;
	public GameObject logo;

	private int currentMenu; //0=MainMenu;1=Exit;2=Play
	/// <summary>
	/// Default written to PlayerPrefs on first launch, when no "soundOnOff" key exists yet.
	/// </summary>
	private int soundOnOrOff=1; //0=OFF;1=ON

	

	// Initialization
	void Start () {
		camera.ZoomFactor = 0.15f;
		// A stored 1 means on, and any other stored value turns sound off. On first launch only
		// the key and the toggle are set, and the volume is left unchanged.
		if(PlayerPrefs.HasKey("soundOnOff")){
			if(PlayerPrefs.GetInt("soundOnOff") == 1){
				soundOnOffToggle.isOn = true;
				AudioListener.volume = 1;
			}
			else{
				soundOnOffToggle.isOn = false;
				AudioListener.volume = 0;
			}
				
		} else
		{
			PlayerPrefs.SetInt("soundOnOff", soundOnOrOff);
			soundOnOffToggle.isOn = true;
		}

		TPIAPManager.RestoreCompletedTransactions();
	}
	
	void Update () {
		if(Input.GetKeyDown(KeyCode.Escape)){
			if(currentMenu == 0)
				exitPressed();
			else if(currentMenu == 1)
				exitNoPressed();
			else
				goToMainMenu();
		}
	}
	
	public void bikeSelectAction(){
		currentMenu = 2;
		logo.SetActive(false);
		GetComponent<AudioSource>().Play();
		bikeSelectMenu.SetActive (true);
		back.SetActive(true);
		totalPoints.SetActive (true);
		// The score is read from scoreKeeper each time this screen opens, so the text shows the
		// current total.
		TotalPointsText.text = "Total Points: "+scoreKeeper.getTotalScore();
		play.SetActive (false);
		bikeSelect.SetActive (false);
		moreGames.SetActive (false);
	}
	
	public void goToMainMenu(){
		currentMenu = 0;
		logo.SetActive(true);
		GetComponent<AudioSource>().Play();
		bikeSelectMenu.SetActive (false);
		back.SetActive(false);
		totalPoints.SetActive (false);
		chapterSelect.SetActive (false);
		levelSelectChapter1.SetActive (false);
		levelSelectChapter2.SetActive (false);
		play.SetActive (true);
		bikeSelect.SetActive (true);
		moreGames.SetActive (true);
	}
	
	public void soundOnOffAction(){
		GetComponent<AudioSource> ().Play ();
		// Reads the toggle after it has changed, so the saved value and the volume follow its new
		// state.
		if(soundOnOffToggle.isOn){
			soundOnOrOff = 1;
			PlayerPrefs.SetInt("soundOnOff", soundOnOrOff);
			AudioListener.volume = 1;
		}
		else {
			soundOnOrOff = 0;
			PlayerPrefs.SetInt("soundOnOff", soundOnOrOff);
			AudioListener.volume = 0;
		}
	}
	
	public void playAction(){
		currentMenu = 2;
		logo.SetActive(false);
		GetComponent<AudioSource>().Play();
		bikeSelectMenu.SetActive (false);
		back.SetActive(true);
		totalPoints.SetActive (false);
		chapterSelect.SetActive (true);
		levelSelectChapter1.SetActive (false);
		play.SetActive (false);
		bikeSelect.SetActive (false);
		moreGames.SetActive (false);
	}
	
	/// <summary>
	/// Only 1 and 2 open a level panel. Any other value hides the chapter list and shows nothing
	/// new, and Escape still leaves that state through goToMainMenu.
	/// </summary>
	public void chapterSelectAction(int chapterNo){
		currentMenu = 2;
		GetComponent<AudioSource>().Play();
		chapterSelect.SetActive (false);
		if (chapterNo == 1) {
			levelSelectChapter1.SetActive (true);
		}
		if(chapterNo == 2){
			levelSelectChapter2.SetActive (true);
		}
	}
	
	public void moreGamesPressed(){
		Globals.openMoreAppsPage();
	}
	public void ninjaPressed(){
		Globals.goToNinjaPage();
	}
	
	public void exitPressed(){
		currentMenu = 1;
		// A popup ad is shown together with the exit confirmation each time it opens.
		PopupAdManager.ShowPopupAd ();
		exitPanel.SetActive(true);
		play.SetActive (false);
		bikeSelect.SetActive (false);
		moreGames.SetActive (false);
		logo.SetActive (false);
	}
	
	public void exitYesPressed(){
		Application.Quit ();
	}
	
	public void exitPlayPressed(){
		Globals.goToNinjaPage();
	}
	
	public void exitNoPressed(){
		currentMenu = 0;
		exitPanel.SetActive(false);
		play.SetActive (true);
		bikeSelect.SetActive (true);
		moreGames.SetActive (true);
		logo.SetActive (true);
	}
}
