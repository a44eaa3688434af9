using UnityEngine;

/// <summary>
/// The player's total points, which the levels save under "totalScore".
/// </summary>
public class ScoreKeeperScript : MonoBehaviour {

	public int getTotalScore(){
		return PlayerPrefs.GetInt("totalScore");
	}
}
