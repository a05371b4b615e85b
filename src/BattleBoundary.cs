/*
 * Shows the player's 13 cards from Room.card in three rows of 3, 5 and 5, and submits that split
 * to the server. Start sets each slot's sprite and builds the three space-separated row strings.
 * BattleResult then starts Submit, which posts those strings with the stored id and auth token. A
 * status of 0 loads scene 2, listed error statuses show a message in Canvas/tip, and a failed
 * request is only logged.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using LitJson;
using UnityEngine;
using UnityEngine.Networking;
using UnityEngine.UI;
using UnityEngine.SceneManagement;
using Random = System.Random;

public class BattleBoundary : MonoBehaviour
{
    /// <summary>
    /// Holds cardup, cardmiddle and carddown, in that order, once Start has run.
    /// </summary>
    ArrayList cardarr;
    string cardup, cardmiddle, carddown;
    /// <summary>
    /// Sprite indices of the 13 cards in Room.card order; index k matches Room.card[k] because each
    /// loop pass appends one entry before reading card_arr[k].
    /// </summary>
    List<int> card_arr;
        public Sprite[] cardsprite;
        // Use this for initialization
        void Start()
        {
        	// k is never reset between the loops, so it is the Room.card index: 0 to 2 in the
        	// first row, 3 to 7 in the second and 8 to 12 in the third, which needs at least 13
        	// entries.
        	int k = 0;
        card_arr = new List<int>();
	    for (int i = 0; i < 3; i++)
	        {
	            Debug.Log(Room.card[k]);
	            card_arr.Add(StaticCard.stringchangeint(Room.card[k]));
	            Debug.Log(card_arr[k]);
	            // Slot names are 1-based, so card k goes to p (k + 1).
	            GameObject.Find("Canvas/first/p (" + (k + 1) + ")")
	                .GetComponent<Image>().sprite = cardsprite[card_arr[k]];
	            k++;
	        }
	    for (int i = 0; i < 5; i++)
	        {
	            Debug.Log(Room.card[k]);
	            card_arr.Add(StaticCard.stringchangeint(Room.card[k]));
	            Debug.Log(card_arr[k]);
	            GameObject.Find("Canvas/sec/p (" + (k + 1) + ")")
	                .GetComponent<Image>().sprite = cardsprite[card_arr[k]];
	            k++;
	        }
	    for (int i = 0; i < 5; i++)
	        {
	            Debug.Log(Room.card[k]);
	            card_arr.Add(StaticCard.stringchangeint(Room.card[k]));
	            Debug.Log(card_arr[k]);
	            // Every branch targets p (k + 1) under Canvas/third, so k = 8 lands in p (9) and k
	            // = 12 lands in p (13).
	            if (k==10)
	                GameObject.Find("Canvas/third/p (11)")
	                    .GetComponent<Image>().sprite = cardsprite[card_arr[k]];
	            else if(k==11)
	                GameObject.Find("Canvas/third/p (12)")
	                    .GetComponent<Image>().sprite = cardsprite[card_arr[k]];
	            else if(k==12)
	                GameObject.Find("Canvas/third/p (13)")
	                    .GetComponent<Image>().sprite = cardsprite[card_arr[k]];
	            else
	                GameObject.Find("Canvas/third/p (" + (k + 1) + ")")
	                    .GetComponent<Image>().sprite = cardsprite[card_arr[k]];
	            k++;
	        }
        cardarr = new ArrayList();

        // Card strings are joined with single spaces, so three cards become one string with two
        // spaces. Submit sends these strings, not the sprite indices.
        cardup = Room.card[0] + " " + Room.card[1] + " " + Room.card[2];
        cardmiddle = Room.card[3] + " " + Room.card[4] + " " + Room.card[5] + " " + Room.card[6] + " " + Room.card[7];
        carddown = Room.card[8] + " " + Room.card[9] + " " + Room.card[10] + " " + Room.card[11] + " " + Room.card[12];

        cardarr.Add(cardup);
        cardarr.Add(cardmiddle);
        cardarr.Add(carddown);
	}

    // Update is called once per frame
    void Update()
    {

    }

    /// <summary>
    /// The body is {"id":&lt;id&gt;,"card":[up,middle,down]}. LitJson's JsonWriter writes the array
    /// and string concatenation adds the rest, while the stored token goes in X-Auth-Token.
    /// </summary>
    IEnumerator Submit()
    {

        JsonWriter writer = new JsonWriter();
       
	    writer.WriteArrayStart();
	    writer.Write(cardup);
	    writer.Write(cardmiddle);
	    writer.Write(carddown);
	    writer.WriteArrayEnd();
	    Debug.Log(writer.ToString());
	    byte[] bodyRaw = System.Text.Encoding.UTF8.GetBytes("{ \"id\":" + PlayerPrefs.GetInt("id") + ",\"card\": " + writer + "}");
	    //发送POST请求
	    UnityWebRequest webRequest =
		    new UnityWebRequest("https://api.game-server.example/game/submit", "POST");
	    webRequest.uploadHandler = new UploadHandlerRaw(bodyRaw);
	    webRequest.SetRequestHeader("X-Auth-Token", PlayerPrefs.GetString("X-Auth-Token"));
	    webRequest.SetRequestHeader("Content-Type", "application/json;charset=utf-8");
	    webRequest.downloadHandler = new DownloadHandlerBuffer();

	    // Suspends the coroutine until the request finishes; a non-null error skips parsing
	    // entirely.
	    yield return webRequest.SendWebRequest();
	    if (webRequest.error == null)
	    {
		    JsonData state = JsonMapper.ToObject(webRequest.downloadHandler.text);

		    Debug.Log(state["status"].ToJson());
		    // ToJson renders a numeric status as its digits, so 0 compares equal to "0"; any
		    // status not listed falls through to the last branch.
		    if (state["status"].ToJson() == "0")
		    {
			    GameObject.Find("Canvas/tip").GetComponent<Text>().text = "成功";
				SceneManager.LoadScene(2);

		    }
		    else if (state["status"].ToJson() == "2001")
		    {
			    GameObject.Find("Canvas/tip").GetComponent<Text>().text = "未结束战局过多";
		    }
		    else if (state["status"].ToJson() == "2002")
		    {
			    GameObject.Find("Canvas/tip").GetComponent<Text>().text = "\t出千！！！";
		    }
		    else if (state["status"].ToJson() == "2003")
		    {
			    GameObject.Find("Canvas/tip").GetComponent<Text>().text = "\t不合法墩牌";
		    }
		    else if (state["status"].ToJson() == "2004")
		    {
			    GameObject.Find("Canvas/tip").GetComponent<Text>().text = "\t战局不存在或已结束";
		    }
		    else if (state["status"].ToJson() == "2005")
		    {
			    GameObject.Find("Canvas/tip").GetComponent<Text>().text = "格式错误";
		    }
		    else if (state["status"].ToJson() == "2006")
		    {
			    GameObject.Find("Canvas/tip").GetComponent<Text>().text = "超时";
		    }
		    else if (state["status"].ToJson() == "3001")
		    {
			    GameObject.Find("Canvas/tip").GetComponent<Text>().text = "\t战局不存在或未结束";
		    }
		    else if (state["status"].ToJson() == "3002")
		    {
			    GameObject.Find("Canvas/tip").GetComponent<Text>().text = "玩家不存在";
		    }
		    else
		    {
			    Debug.Log(state["status"].ToJson());
			    GameObject.Find("Canvas/tip").GetComponent<Text>().text = "失败";
		    }
		    
	    }
	    else
	    {
		    Debug.Log("Http 请求失败");
		    Debug.Log(webRequest.error);
	    }
    }

    /// <summary>
    /// Button entry point; it starts Submit as a coroutine so the request runs across frames.
    /// </summary>
    public void BattleResult()
    {
        StartCoroutine(Submit());
    }
    
    
    
    /// <summary>
    /// Leaves without submitting by loading scene 1.
    /// </summary>
    public void ExitButton() {
        SceneManager.LoadScene (1);
    }
}
