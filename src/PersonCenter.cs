/*
 * Runs the profile scene's three panels: the profile with its saved score, name and editable
 * signature, a leaderboard, and a paged battle history. Panel buttons toggle the List, Battle and
 * Center objects and start coroutines that call the game server, parse the JSON with LitJson and
 * write rows into fixed Text objects found by hierarchy path. The leaderboard is fetched once into
 * results, and its page buttons only re-render it; each history page is fetched into
 * BattleResults. Page labels hold one-based page numbers, and choosing a history row copies four
 * players' hands into StaticCard before scene 6 loads.
 */
using UnityEngine;
using LitJson;
using UnityEngine.UI;
using System;
using System.Collections;
using UnityEngine.Networking;
using UnityEngine.SceneManagement;
using UnityEngine.EventSystems;
public class PersonCenter : MonoBehaviour
{
    public string player_name1;
    public static string[] player_name;
    public static string[] player_score;
    public static string[] player_cardup;
    public static string[] player_cardmiddle;
    public static string[] player_carddown;
    public static string[] player_card;
    private int nummax;
    /// <summary>
    /// results holds the whole ranking array from ListGet and is reused for every leaderboard page;
    /// BattleResults holds only the most recently fetched history page.
    /// </summary>
    private JsonData results;
    private int BattleNummax;
    private JsonData BattleResults;
    private JsonData BattleContentResults;
    public GameObject ListLeft;
    public GameObject ListRigth;
    public GameObject BattleLeft;
    public GameObject BattleRight;
    public GameObject List;
    public GameObject Battle;
    public GameObject Center;
    void Awake()//在此更改页面数据
    {
        // Each key is read only when present, so on a first run these labels keep the text the
        // scene gives them. Awake runs before the first Update, so the sign field is filled before
        // Update copies it into its label.
        if (PlayerPrefs.HasKey("score"))
        {
            GameObject.Find("Canvas/Person/bean").GetComponent<Text>().text = PlayerPrefs.GetString("score");
        }
        if (PlayerPrefs.HasKey("username"))
        {
            GameObject.Find("Canvas/Person/name").GetComponent<Text>().text = PlayerPrefs.GetString("username");
        }
        if (PlayerPrefs.HasKey("sign"))
        {
            GameObject.Find("Canvas/sign").GetComponent<InputField>().text = PlayerPrefs.GetString("sign");
        }
    }
    /// <summary>
    /// Mirrors the sign field, which Awake fills from the stored signature, into its label every
    /// frame. ExitButton and BattleAskButton write that label back to "sign" before leaving the scene.
    /// </summary>
    private void Update()//在此更改页面数据
    {
        GameObject.Find("Canvas/sign/Text").GetComponent<Text>().text = GameObject.Find("Canvas/sign").GetComponent<InputField>().text;
    }
    //战局详情数据
    IEnumerator BattleContentGet(int battleId)
    {
        //url参数
        UnityWebRequest webRequest = new UnityWebRequest("https://cardgame.example/history/" + battleId, "GET");
        //header添加
        webRequest.SetRequestHeader("X-Auth-Token", PlayerPrefs.GetString("X-Auth-Token"));
        webRequest.downloadHandler = new DownloadHandlerBuffer();
        yield return webRequest.SendWebRequest();
        // error is null when the request itself went through; a refusal from the game comes back
        // as a non-zero status field in the body and is handled separately.
        if (webRequest.error == null)
        {
            string results = webRequest.downloadHandler.text;
            Debug.Log(results);
            BattleContentResults = JsonMapper.ToObject(results);
            if (BattleContentResults["status"].ToString() == "0")
            {
                // Exactly four detail entries are read, one per seat. card[0], card[1] and card[2]
                // go to the up, middle and down arrays at the same index, and into_player_card
                // later reads 3, 5 and 5 space-separated codes from them.
                for (int i = 0; i < 4; i++)
                {

                    StaticCard.player_name[i] = BattleContentResults["data"]["detail"][i]["name"].ToString();
                    StaticCard.player_score[i] = BattleContentResults["data"]["detail"][i]["score"].ToString();
                    StaticCard.player_cardup[i] = BattleContentResults["data"]["detail"][i]["card"][0].ToString();
                    StaticCard.player_cardmiddle[i] = BattleContentResults["data"]["detail"][i]["card"][1].ToString();
                    StaticCard.player_carddown[i] = BattleContentResults["data"]["detail"][i]["card"][2].ToString();
                }
                // Flattening happens before the scene change; StaticCard's static arrays keep
                // their values across LoadScene.
                StaticCard.into_player_card();
                SceneManager.LoadScene(6);
            }
            else
            {
                GameObject.Find("Canvas/tip").GetComponent<Text>().text = "查询失败";
            }

            //切换到战局详情界面
        }
        else
        {
            Debug.Log("Http 请求失败");
            Debug.Log(webRequest.error);
        }
    }
    //战局列表数据
    IEnumerator BattleGet(int pageint)
    {
        // The same three values go into a JSON body here and into the query string below; limit 5
        // matches the five rows BattleFix can show.
        JsonData BattleData = new JsonData();

        BattleData["player_id"] = PlayerPrefs.GetInt("player_id");
        BattleData["limit"] = 5;
        // pageint is zero-based: the page buttons pass the one-based label minus one, so label 3
        // requests page 2.
        BattleData["page"] = pageint;

        string BattlejsonData = BattleData.ToJson();
        Debug.Log(BattlejsonData);
        byte[] BattldateToSend = System.Text.Encoding.UTF8.GetBytes(BattlejsonData);
        //url参数
        UnityWebRequest webRequest = new UnityWebRequest("https://cardgame.example/history?" + "player_id=" + PlayerPrefs.GetInt("player_id") + "&limit=" + 5 + "&page=" + pageint, "GET");
        webRequest.uploadHandler = new UploadHandlerRaw(BattldateToSend);
        //header添加
        webRequest.SetRequestHeader("X-Auth-Token", PlayerPrefs.GetString("X-Auth-Token"));
        webRequest.downloadHandler = new DownloadHandlerBuffer();
        yield return webRequest.SendWebRequest();
        //data获取
        if (webRequest.error == null)
        {
            string results = webRequest.downloadHandler.text;
            Debug.Log(results);
            BattleResults = JsonMapper.ToObject(results);
            if (BattleResults["status"].ToString() == "0")
            {
                Debug.Log(BattleResults["data"].Count);
                // BattleNummax is the number of rows in this page and bounds BattleFix; an empty
                // page leaves all five rows as they were.
                BattleNummax = BattleResults["data"].Count;
                BattleFix();
            }
            else
            {
                GameObject.Find("Canvas/tip").GetComponent<Text>().text = "未授权";
            }

            //调用排序函数
        }
        else
        {
            Debug.Log("Http 请求失败");
            Debug.Log(webRequest.error);
        }
    }
    //战局排列函数
    //一页有5个数据
    public void BattleFix()
    {
        // The server sends only the requested page, so its rows start at entry 0.
        int i = 0;
        // Each of the five blocks fills one row and advances i only while rows remain: with 3
        // rows, list1 to list3 get rows 0 to 2 and list4 and list5 keep their earlier text. The id
        // written into each row's first Text is what BattleAskButton later parses.
        if (i < BattleNummax)
        {
            GameObject.Find("Canvas/BattleAsk/ListContent/list1/Text").GetComponent<Text>().text = BattleResults["data"][i]["id"].ToString();
            GameObject.Find("Canvas/BattleAsk/ListContent/list1/Text (1)").GetComponent<Text>().text = BattleResults["data"][i]["score"].ToString();
            i++;
        }
        if (i < BattleNummax)
        {
            GameObject.Find("Canvas/BattleAsk/ListContent/list2/Text").GetComponent<Text>().text = BattleResults["data"][i]["id"].ToString();
            GameObject.Find("Canvas/BattleAsk/ListContent/list2/Text (1)").GetComponent<Text>().text = BattleResults["data"][i]["score"].ToString();
            i++;
        }
        if (i < BattleNummax)
        {
            GameObject.Find("Canvas/BattleAsk/ListContent/list3/Text").GetComponent<Text>().text = BattleResults["data"][i]["id"].ToString();
            GameObject.Find("Canvas/BattleAsk/ListContent/list3/Text (1)").GetComponent<Text>().text = BattleResults["data"][i]["score"].ToString();
            i++;
        }
        if (i < BattleNummax)
        {
            GameObject.Find("Canvas/BattleAsk/ListContent/list4/Text").GetComponent<Text>().text = BattleResults["data"][i]["id"].ToString();
            GameObject.Find("Canvas/BattleAsk/ListContent/list4/Text (1)").GetComponent<Text>().text = BattleResults["data"][i]["score"].ToString();
            i++;
        }
        if (i < BattleNummax)
        {
            GameObject.Find("Canvas/BattleAsk/ListContent/list5/Text").GetComponent<Text>().text = BattleResults["data"][i]["id"].ToString();
            GameObject.Find("Canvas/BattleAsk/ListContent/list5/Text (1)").GetComponent<Text>().text = BattleResults["data"][i]["score"].ToString();
            i++;
        }
    }
    //排行榜数据
    IEnumerator ListGet()
    {
        //url参数
        UnityWebRequest webRequest = new UnityWebRequest("http://cardgame.example/rank", "GET");
        // The ranking request carries no token, and the body is used as a bare JSON array, indexed
        // and counted directly rather than through status and data.
        webRequest.downloadHandler = new DownloadHandlerBuffer();
        yield return webRequest.SendWebRequest();
        //data获取
        if (webRequest.error == null)
        {
            string results = webRequest.downloadHandler.text;
            this.results = JsonMapper.ToObject(results);
            Debug.Log(this.results[0]);
            // nummax is the total entry count and bounds ListFix for every later page without
            // another request.
            nummax = this.results.Count;
            ListFix();
            //调用排序函数
        }
        else
        {
            Debug.Log("Http 请求失败");
            Debug.Log(webRequest.error);
        }
    }
    //排行榜排序
    //一页为5个数据
    public void ListFix()
    {
        // The whole ranking is cached: label 2 shows entries 5–9. If fewer remain, the later rows
        // keep their old text.
        int i = (int.Parse(GameObject.Find("Canvas/List/page").GetComponent<Text>().text) - 1) * 5;
        // Each block fills one row's id, name and score and advances i. On label 3 with 12
        // entries, i starts at 10, so list1 and list2 get entries 10 and 11.
        if (i < nummax)
        {
            GameObject.Find("Canvas/List/ListContent/list1/Text").GetComponent<Text>().text = this.results[i]["player_id"].ToString();
            GameObject.Find("Canvas/List/ListContent/list1/Text (1)").GetComponent<Text>().text = this.results[i]["name"].ToString();
            GameObject.Find("Canvas/List/ListContent/list1/Text (2)").GetComponent<Text>().text = this.results[i]["score"].ToString();
            i++;
        }
        if (i < nummax)
        {
            GameObject.Find("Canvas/List/ListContent/list2/Text").GetComponent<Text>().text = this.results[i]["player_id"].ToString();
            GameObject.Find("Canvas/List/ListContent/list2/Text (1)").GetComponent<Text>().text = this.results[i]["name"].ToString();
            GameObject.Find("Canvas/List/ListContent/list2/Text (2)").GetComponent<Text>().text = this.results[i]["score"].ToString();
            i++;
        }
        if (i < nummax)
        {
            GameObject.Find("Canvas/List/ListContent/list3/Text").GetComponent<Text>().text = this.results[i]["player_id"].ToString();
            GameObject.Find("Canvas/List/ListContent/list3/Text (1)").GetComponent<Text>().text = this.results[i]["name"].ToString();
            GameObject.Find("Canvas/List/ListContent/list3/Text (2)").GetComponent<Text>().text = this.results[i]["score"].ToString();
            i++;
        }
        if (i < nummax)
        {
            GameObject.Find("Canvas/List/ListContent/list4/Text").GetComponent<Text>().text = this.results[i]["player_id"].ToString();
            GameObject.Find("Canvas/List/ListContent/list4/Text (1)").GetComponent<Text>().text = this.results[i]["name"].ToString();
            GameObject.Find("Canvas/List/ListContent/list4/Text (2)").GetComponent<Text>().text = this.results[i]["score"].ToString();
            i++;
        }
        if (i < nummax)
        {
            GameObject.Find("Canvas/List/ListContent/list5/Text").GetComponent<Text>().text = this.results[i]["player_id"].ToString();
            GameObject.Find("Canvas/List/ListContent/list5/Text (1)").GetComponent<Text>().text = this.results[i]["name"].ToString();
            GameObject.Find("Canvas/List/ListContent/list5/Text (2)").GetComponent<Text>().text = this.results[i]["score"].ToString();
            i++;
        }
    }
    //退出按钮
    public void ExitButton()
    {
        // Saves the edited signature so Awake shows it when this scene is opened again.
        PlayerPrefs.SetString("sign", GameObject.Find("Canvas/sign/Text").GetComponent<Text>().text);
        SceneManager.LoadScene(1);
    }
    //战局记录按钮
    public void BattleButton()
    {
        // Clearing the tip drops any message left by another panel. Opening the history always
        // fetches page 0, without reading or resetting the page label.
        GameObject.Find("Canvas/tip").GetComponent<Text>().text = "";
        List.SetActive(false);
        Center.SetActive(false);
        Battle.SetActive(true);
        StartCoroutine(BattleGet(0));
    }
    //战局后页
    public void BattleLeftButton()
    {
        // Comparing the label against "1" stops paging at the first page. The fetch uses the old
        // label minus two, which equals the new label minus one: from label 3 it requests page 1
        // and then shows 2.
        if (GameObject.Find("Canvas/BattleAsk/page").GetComponent<Text>().text != "1")
        {
            StartCoroutine(BattleGet(int.Parse(GameObject.Find("Canvas/BattleAsk/page").GetComponent<Text>().text) - 2));
            GameObject.Find("Canvas/BattleAsk/page").GetComponent<Text>().text = (int.Parse(GameObject.Find("Canvas/BattleAsk/page").GetComponent<Text>().text) - 1).ToString();
        }
    }
    //战局前页
    public void BattleRightButton()
    {
        // The label is incremented first, so the fetch uses the new value minus one: from label 2
        // it shows 3 and requests page 2. No upper bound is checked; BattleFix fills only the rows
        // that come back.
        GameObject.Find("Canvas/BattleAsk/page").GetComponent<Text>().text = (int.Parse(GameObject.Find("Canvas/BattleAsk/page").GetComponent<Text>().text) + 1).ToString();
        StartCoroutine(BattleGet(int.Parse(GameObject.Find("Canvas/BattleAsk/page").GetComponent<Text>().text) - 1));
    }
    //排行榜按钮
    public void ListButton()
    {
        Battle.SetActive(false);
        Center.SetActive(false);
        List.SetActive(true);
        // The ranking is fetched again each time the panel opens. ListFix runs when the response
        // arrives and uses whatever page the label shows, which this method does not reset.
        StartCoroutine(ListGet());
        GameObject.Find("Canvas/tip").GetComponent<Text>().text = "";
    }
    //排行榜前页
    //判断是否在归一页
    public void ListLeftButton()
    {
        if (GameObject.Find("Canvas/List/page").GetComponent<Text>().text != "1")
        {
            // Paging the leaderboard only re-renders the cached results; no request is made.
            GameObject.Find("Canvas/List/page").GetComponent<Text>().text = (int.Parse(GameObject.Find("Canvas/List/page").GetComponent<Text>().text) - 1).ToString();
            ListFix();
        }
    }
    //排行榜后页
    public void ListRightButton()
    {
        // The label can grow past the last page. With 12 entries, label 4 gives i = 15, no block
        // runs, and the rows keep the previous page's content.
        GameObject.Find("Canvas/List/page").GetComponent<Text>().text = (int.Parse(GameObject.Find("Canvas/List/page").GetComponent<Text>().text) + 1).ToString();
        ListFix();
    }
    //个人中心按钮
    public void CenterButton()
    {
        GameObject.Find("Canvas/tip").GetComponent<Text>().text = "";
        List.SetActive(false);
        Battle.SetActive(false);
        Center.SetActive(true);
    }
    //战局按钮
    public void BattleAskButton()
    {
        // The clicked button's parent has a child named Text, which BattleFix set to the battle
        // id, so each row's button opens that row's battle. int.Parse throws on text that is not a
        // number.
        int battleId = int.Parse(EventSystem.current.currentSelectedGameObject.transform.parent.Find("Text").GetComponent<Text>().text);
        PlayerPrefs.SetString("sign", GameObject.Find("Canvas/sign/Text").GetComponent<Text>().text);
        // The scene changes only inside BattleContentGet after a zero status; otherwise the player
        // stays on this panel and sees a tip.
        StartCoroutine(BattleContentGet(battleId));
    }
}
