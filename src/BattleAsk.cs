/*
 * Start fills a four-player view with each player's name and 13 card images, whose sprite index
 * comes from StaticCard.stringchangeint on the card string; ExitButton loads scene 5.
 */
using LitJson;
using UnityEngine;
using UnityEngine.Networking;
using UnityEngine.UI;
using UnityEngine.SceneManagement;

public class BattleAsk : MonoBehaviour {
	public Sprite[] card;

	void Start () {
		for (int i = 0; i < 4; i++) {
			// Hands are stored flat, 13 cards per player, so player 2 starts at index 26.
			int j = i * 13;
			GameObject.Find("Canvas/BackG/backgronud/bg1 (" + i + ")/Person" + i + "/name")
				.GetComponent<Text> ().text = StaticCard.player_name [i];
			for (int k = 0; k < 13; k++) {
				GameObject.Find ("Canvas/BackG/backgronud/bg1 (" + i + ")/p (" + k + ")").GetComponent<Image> ().sprite =
					card [StaticCard.stringchangeint (StaticCard.player_card [j])];
				j++;
			}
		}
	}

	// Update is called once per frame
	void Update () {

	}

	public void ExitButton() {
		SceneManager.LoadScene (5);
	}

}
