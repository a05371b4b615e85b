/*
 * Handles the room scene. Start shows the stored name and score, and BattleBegin posts an
 * open-game request with the saved token. On a zero status, the game id goes to PlayerPrefs and
 * the dealt cards go to StaticCard._card. FixCard then runs a Python script with one quoted
 * argument per card and blocks until it exits, after which scene 3 loads. Each non-empty line the
 * script prints replaces StaticCard.cardfixall and Room.card.
 */
using LitJson;
using System;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.Networking;
using UnityEngine.SceneManagement;
using UnityEngine.UI;
using System.Diagnostics;
using Debug = UnityEngine.Debug;
/// <summary>
/// Room controller. It shows the profile, opens a match on the server, and runs an external Python
/// script to arrange the dealt cards.
/// </summary>
public class Room : MonoBehaviour
{
    public static string[] card;
    // Start is called before the first frame update
    void Start()//在此改变页面数据
    {
        if (PlayerPrefs.HasKey("username"))
        {
            GameObject.Find("Canvas/Person/name").GetComponent<Text>().text = PlayerPrefs.GetString("username");
        }
        if (PlayerPrefs.HasKey("score"))
        {
            GameObject.Find("Canvas/Person/bean").GetComponent<Text>().text = PlayerPrefs.GetString("score");
        }
    }  

    // Update is called once per frame
    void Update()
    {
        
    }
    public void FixCard()
    {
        //调用runpy脚本提取战局信息
        string fileName = "thirdteen.2.py"; // 调用Python脚本名称
        RunPythonScript(fileName, "-u");
    }
    public void RunPythonScript(string scriptName, string args = "")
    {
        ProcessStartInfo start = new ProcessStartInfo();
        Process p = new Process();
        // The directory comes from THIRDTEEN_DIR when it is set, otherwise from a fixed default.
        // It must end with a separator, because scriptName is appended to it directly.
        string path = QuoteArgument((Environment.GetEnvironmentVariable("THIRDTEEN_DIR") ?? "D:\\thirdteen\\") + scriptName);
        // A null separator array splits on any whitespace, and empty entries are dropped; a null
        // _card gives no card arguments. For "*2  #K", the command line becomes the quoted script
        // path followed by "*2" and "#K".
        string[] cards = (StaticCard._card ?? "").Split((char[])null, StringSplitOptions.RemoveEmptyEntries);
        foreach (string c in cards)
        {
            path = path + " " + QuoteArgument(c);
        }
        start.FileName = Environment.GetEnvironmentVariable("PYTHON") ?? "C:\\Users\\player\\python.exe";
        start.UseShellExecute = false;
        start.Arguments = path;
        start.RedirectStandardOutput = true;//重定向输出 
        start.RedirectStandardError = true; //Error 
        start.RedirectStandardInput = true;  //Input 

        start.CreateNoWindow = true;
        p.StartInfo = start;//加入到进程属性中 
        p.Start();//运行进程 

        // The handler is attached before BeginOutputReadLine, which starts the asynchronous reads
        // that raise it once per output line.
        p.OutputDataReceived += new DataReceivedEventHandler(Out_RecvData);//对收到的数据处理 
        p.BeginOutputReadLine();
        // This blocks Unity's main thread, which runs the Open coroutine, until the script ends,
        // so scene 3 loads only after the script has exited.
        p.WaitForExit();//等待获取完才结束进程
    }
    /// <summary>
    /// Quotes one argument by the Windows command-line rules. Backslashes stay literal except
    /// before a quote or the closing quote, where they are doubled, and an embedded quote gets one
    /// extra backslash. For example, a\"b becomes "a\\\"b", and dir\ becomes "dir\\".
    /// </summary>
    private static string QuoteArgument(string arg)
    {
        System.Text.StringBuilder sb = new System.Text.StringBuilder();
        sb.Append('"');
        int backslashes = 0;
        foreach (char c in arg)
        {
            if (c == '\\')
            {
                backslashes++;
                // Backslashes are only counted here; the next character decides how many are
                // written.
                continue;
            }
            if (c == '"')
            {
                sb.Append('\\', backslashes * 2 + 1);
            }
            else
            {
                sb.Append('\\', backslashes);
            }
            sb.Append(c);
            backslashes = 0;
        }
        // Trailing backslashes are doubled so the closing quote still ends the argument.
        sb.Append('\\', backslashes * 2);
        sb.Append('"');
        return sb.ToString();
    }
    /// <summary>
    /// Runs once per output line; a null Data marks the end of the stream. Each non-empty line
    /// overwrites the previous one, so the last line wins, and into_fixcard later needs at least 13
    /// space-separated codes in it.
    /// </summary>
    public void Out_RecvData(object sender, DataReceivedEventArgs e)
    {
        //在此处把python脚本获得的数据分割，传值给各个不同变量。
        if (!String.IsNullOrEmpty(e.Data))
        {
            StaticCard.cardfixall = e.Data;
            Room.card = e.Data.Split(' ');
            Debug.Log(card[0]);
        }
        else
        {
            Debug.Log("结束");
        }

    }
    //开始战局数据
    IEnumerator Open()
    {
        //url参数
        UnityWebRequest webRequest = new UnityWebRequest("https://cardgame.example/game/open", "POST");
        //header添加
        webRequest.SetRequestHeader("X-Auth-Token", PlayerPrefs.GetString("X-Auth-Token"));
        webRequest.downloadHandler = new DownloadHandlerBuffer();
        yield return webRequest.SendWebRequest();
        //data获取
        if (webRequest.error == null)
        {
            JsonData results = JsonMapper.ToObject(webRequest.downloadHandler.text);
            // ToJson renders the raw JSON value, so a numeric status 0 matches "0". A status sent
            // as a JSON string would keep its quotes and reach the final else.
            if (results["status"].ToJson() == "0")
            {
                //并将id存储
                PlayerPrefs.SetInt("id", int.Parse(results["data"]["id"].ToString()));
                //牌存储
                StaticCard._card = results["data"]["card"].ToString();
                // The id and dealt cards are stored before FixCard, whose script reads the cards
                // from StaticCard._card.
                Debug.Log(StaticCard._card);
                //调用排牌函数
                FixCard();
                //跳转到牌局界面
                SceneManager.LoadScene(3);
            }
            else if (results["status"].ToJson() == "2001")
            {
                GameObject.Find("Canvas/tip").GetComponent<Text>().text = "未结束战局过多";
            }
            else if (results["status"].ToJson() == "2002")
            {
                GameObject.Find("Canvas/tip").GetComponent<Text>().text = "\t出千！！！";
            }
            else if (results["status"].ToJson() == "2003")
            {
                GameObject.Find("Canvas/tip").GetComponent<Text>().text = "\t不合法墩牌";
            }
            else if (results["status"].ToJson() == "2004")
            {
                GameObject.Find("Canvas/tip").GetComponent<Text>().text = "\t战局不存在或已结束";
            }
            else if (results["status"].ToJson() == "2005")
            {
                GameObject.Find("Canvas/tip").GetComponent<Text>().text = "格式错误";
            }
            else if (results["status"].ToJson() == "2006")
            {
                GameObject.Find("Canvas/tip").GetComponent<Text>().text = "超时";
            }
            else if (results["status"].ToJson() == "3001")
            {
                GameObject.Find("Canvas/tip").GetComponent<Text>().text = "\t战局不存在或未结束";
            }
            else if (results["status"].ToJson() == "3002")
            {
                GameObject.Find("Canvas/tip").GetComponent<Text>().text = "玩家不存在";
            }
            else
            {
                // Statuses not listed above are logged in their JSON form and shown as a generic
                // failure.
                Debug.Log(results["status"].ToJson());
                GameObject.Find("Canvas/tip").GetComponent<Text>().text = "失败";
            }
        }
        else
        {
            Debug.Log("Http 请求失败");
            Debug.Log(webRequest.error);
        }
    }
    public void BattleBegin()
    {
        StartCoroutine(Open());
    }
    public void ExitButton()
    {
        SceneManager.LoadScene(1);
    }
}
