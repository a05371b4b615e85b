/*
 * Main menu buttons: creating and entering a room both load scene 2, the personal centre button
 * loads scene 5, and the cancel button logs out through Cancle.
 */
using System.Collections;
using System.Collections.Generic;
using LitJson;
using UnityEngine;
using UnityEngine.UI;
using UnityEngine.Networking;
using UnityEngine.SceneManagement;

public class GameButton : MonoBehaviour
{


	// Use this for initialization
	void Start () {
		
	}
	
	// Update is called once per frame
	void Update () {
		
	}
	
	/// <summary>
	/// Posts an empty logout request carrying the saved token. Only status 0 clears the saved
	/// session and returns to scene 0; any other status shows a failure tip, and a transport error
	/// is only logged.
	/// </summary>
	IEnumerator Cancle()
	{
		UnityWebRequest webRequest =
			new UnityWebRequest("https://www.game-server.example:12300/auth/logout", "POST");
		webRequest.SetRequestHeader("X-Auth-Token", PlayerPrefs.GetString("X-Auth-Token"));
		webRequest.downloadHandler = new DownloadHandlerBuffer();

		yield return webRequest.SendWebRequest();
		if (webRequest.error == null)
		{
			JsonData state = JsonMapper.ToObject(webRequest.downloadHandler.text);

			if (state["status"].ToJson() == "0")
			{
				
				// Each key is removed only if present, clearing the stored session before scene 0
				// loads.
				if (PlayerPrefs.HasKey("X-Auth-Token"))
				{
					// 删除 Key 
					PlayerPrefs.DeleteKey("X-Auth-Token"); 
				} 
			 
				if (PlayerPrefs.HasKey("username"))
				{
					// 删除 Key 
					PlayerPrefs.DeleteKey("username"); 
				}
				if (PlayerPrefs.HasKey("sign"))
				{
					// 删除 Key 
					PlayerPrefs.DeleteKey("sign"); 
				} 
				 
				if (PlayerPrefs.HasKey("id"))
				{
					// 删除 Key 
					PlayerPrefs.DeleteKey("id"); 
				} 
				
				if (PlayerPrefs.HasKey("card"))
				{
					// 删除 Key 
					PlayerPrefs.DeleteKey("card"); 
				} 
				SceneManager.LoadScene(0);
			}
			else
			{
				GameObject.Find("Canvas/cancle/tip").GetComponent<Text>().text = "注销失败";
			}
		
		}
		else
		{
			Debug.Log("Http 请求失败");
			Debug.Log(webRequest.error);
		}
	}
	
	public void CreatRoomButton() {
		SceneManager.LoadScene(2);


	}


    /// <summary>
    /// Loads the same scene 2 as CreatRoomButton.
    /// </summary>
    public void EnterRoomButton() {

        SceneManager.LoadScene(2);
   
    }


    public void PersonCenterButton() {

	    SceneManager.LoadScene(5);

    }

    public void CancelButton() {
    
	    StartCoroutine(Cancle());

    }

    
    
    

}
