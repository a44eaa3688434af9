/*
 * Drives the bike selection screen: it hides the lock and point-cost markers for bikes the player
 * may use, highlights and saves the chosen bike, and unlocks every bike when the store reports the
 * unlock-all purchase. Unlock state comes from two places: the total score, read once in Start and
 * compared with fixed thresholds, and a PlayerPrefs flag written by the purchase handler. Unity
 * runs OnEnable before Start, so the handlers are already subscribed when Start asks for a
 * restore. The selection methods repeat Start's unlock test before writing "selectedBike".
 */
using UnityEngine;
using UnityEngine.UI;

public class BikeSelectMenuScript : MonoBehaviour {

	public GameObject unlockAllBikesButton;
	/// <summary>
	/// Read once in Start, so score gained while this menu is open is not seen by the select
	/// methods.
	/// </summary>
	private int totalScore; 
	private int unlockBike2Points = 5000;
	private int unlockBike3Points = 8000;
	public ScoreKeeperScript scoreKeeper;
	public GameObject bike1Selected;
	public GameObject bike2Selected;
	public GameObject bike3Selected;
	public GameObject bike2lock;
	public GameObject bike3lock;
	public GameObject bike2points;
	public GameObject bike3points;
	public RectTransform bikeSelectionPanel;

	void Start () {
		TPIAPManager.RestoreCompletedTransactions();
		totalScore = scoreKeeper.getTotalScore ();
		if(PlayerPrefs.HasKey("unlockedAllBikes")){
			bike2points.SetActive(false);
			bike2lock.SetActive(false);
			bike3points.SetActive(false);
			bike3lock.SetActive(false);
			unlockAllBikesButton.SetActive(false);
		}
		else{
			if(totalScore >= unlockBike2Points){
				bike2points.SetActive(false);
				bike2lock.SetActive(false);
			}
			if(totalScore >= unlockBike3Points){
				bike3points.SetActive(false);
				bike3lock.SetActive(false);
			}
		}
		
		// Bike 1 leaves the panel where it is, and bikes 2 and 3 move it to a fixed x. Any other
		// stored value highlights nothing. With no stored choice, the else branch stores 1 but
		// leaves the highlight objects as they are.
		if(PlayerPrefs.HasKey("selectedBike")){
			Vector3 temp = bikeSelectionPanel.transform.localPosition;
			int selectedBike = PlayerPrefs.GetInt("selectedBike");
			
			if(selectedBike == 1){
				bike1Selected.SetActive (true);
				bike2Selected.SetActive (false);
				bike3Selected.SetActive (false);
			}
			
			if(selectedBike == 2){
				bike1Selected.SetActive (false);
				bike2Selected.SetActive (true);
				bike3Selected.SetActive (false);
				temp.x = -100.2174f;
				bikeSelectionPanel.transform.localPosition = temp;
			}
			
			if(selectedBike == 3){
				bike1Selected.SetActive (false);
				bike2Selected.SetActive (false);
				bike3Selected.SetActive (true);
				temp.x = -234.5015f;
				bikeSelectionPanel.transform.localPosition = temp;
			}
		}
		else
			PlayerPrefs.SetInt("selectedBike",1);

		
	}
	
	void Update () {
	
	}
	
	public void selectBike1(){
		PlayerPrefs.SetInt("selectedBike",1);
		bike1Selected.SetActive (true);
		bike2Selected.SetActive (false);
		bike3Selected.SetActive (false);
	}
	
	public void selectBike2(){
		// This is the same test Start uses, so pressing a locked bike changes neither the stored
		// choice nor the highlight.
		if(PlayerPrefs.HasKey("unlockedAllBikes") || totalScore >= unlockBike2Points){
		PlayerPrefs.SetInt("selectedBike",2);
		bike1Selected.SetActive (false);
		bike2Selected.SetActive (true);
		bike3Selected.SetActive (false);
		}
	}
	
	public void selectBike3(){
		if(PlayerPrefs.HasKey("unlockedAllBikes") || totalScore >= unlockBike3Points){
		PlayerPrefs.SetInt("selectedBike",3);
		bike1Selected.SetActive (false);
		bike2Selected.SetActive (false);
		bike3Selected.SetActive (true);
		}
	}
	
	#region IAP Code
	void OnEnable ()
	{
		//Clear all event handlers in Event Manager
		TPIAPManager.ClearAllEvents ();
		
		TPIAPManager.iapPurchaseNonconsumableSuccessEvent += purchaseSuccessNonConsumable;
		TPIAPManager.iapPurchaseRestoreEvent += restoreSuccess;
	}

	void OnDisable ()
	{
		TPIAPManager.iapPurchaseNonconsumableSuccessEvent -= purchaseSuccessNonConsumable;
		TPIAPManager.iapPurchaseRestoreEvent -= restoreSuccess;
	}

	/// <summary>
	/// Ids other than unlockAllBikesStr are ignored. The flag stays across restarts, so later runs
	/// of Start take the unlocked-all branch.
	/// </summary>
	public void purchaseSuccessNonConsumable (string id)
	{
		if(id == TPIAPManager.unlockAllBikesStr){ //NonConsumable. Unlock all bikes IAP 
			PlayerPrefs.SetInt("unlockedAllBikes", 1); //Unlocked all Bikes
			
			bike2points.SetActive(false);
			bike2lock.SetActive(false);
			bike3points.SetActive(false);
			bike3lock.SetActive(false);
			unlockAllBikesButton.SetActive(false);
			Debug.Log ("------purchaseSuccessNonConsumable-------: " + id);
		}
	}

	public void restoreSuccess (string id)
	{
		// Restored purchases take the same path, so restoring after a reinstall unlocks the bikes
		// exactly as buying does.
		purchaseSuccessNonConsumable(id);
	}
	
	public void unlockAllBikesPressed(){
		TPIAPManager.PurchaseNonconsumableProduct(TPIAPManager.unlockAllBikesStr);
		  
	}
	#endregion
}
