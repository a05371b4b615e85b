using LitJson;
using UnityEngine;
using UnityEngine.Networking;
using UnityEngine.UI;
using UnityEngine.SceneManagement;
/// <summary>
/// Holds only the exit action back to scene 1.
/// </summary>
public class BattleResult : MonoBehaviour
{


	// Use this for initialization
	void Start ()
	{
		
		
	}
	
	// Update is called once per frame
	void Update () {
		
	}
	
	
	public void ExitButton() {
		SceneManager.LoadScene (1);
	}
}
