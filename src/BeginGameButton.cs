/*
 * Drives the login and registration screens: buttons switch between the EnterBG and EnrolBG
 * panels, and the enrol and enter handlers read the typed fields and start a coroutine that posts
 * JSON to the server. Registration uses Post for a username and password alone, or Bind when the
 * account toggle is on and a student number and password are added. Login stores the returned
 * token, user id and username in PlayerPrefs before loading scene 1. Each of the three toggles
 * shows its paired input field as plain text while on and masks it while off.
 */
using System.Collections;
using System.Collections.Generic;
using LitJson;
using UnityEngine;
using UnityEngine.UI;
using UnityEngine.Networking;
using UnityEngine.SceneManagement;
public class BeginGameButton : MonoBehaviour
{
	/// <summary>
	/// Each toggle pairs with the input field declared after it; Start wires toggleN to
	/// ToggleEventN, which only changes inputN.
	/// </summary>
	public Toggle toggle1;
	public InputField input1;
	public Toggle toggle2;
	public InputField input2;
	public Toggle toggle3;
	public InputField input3;
	public GameObject BeginButton;
	public GameObject EnterButton;
	public GameObject EnterBG;
	public  GameObject EnrolBG;
	// Use this for initialization
	void Start ()
	{
		// All three fields start masked; listeners fire only on later changes, so a toggle that
		// starts on leaves its field masked until it is flipped.
		input1.contentType = InputField.ContentType.Password;
		input2.contentType = InputField.ContentType.Password;
		input3.contentType = InputField.ContentType.Password;
		
		toggle1.onValueChanged.AddListener(ToggleEvent1);
		toggle2.onValueChanged.AddListener(ToggleEvent2);
		toggle3.onValueChanged.AddListener(ToggleEvent3);
		
		
		

	}

	/// <summary>
	/// Plain registration. Status 1001 shows a message in the enrol tip, while 0 opens the login
	/// panel, clears the enrol texts and hides the enrol panel; other statuses change nothing on
	/// screen.
	/// </summary>
	IEnumerator Post(string username, string password)
	{
		JsonData data = new JsonData();//json 打包
		data["username"] = username;
		data["password"] = password;
		byte[] bodyRaw = System.Text.Encoding.UTF8.GetBytes(data.ToJson());
		//发送POST请求
		UnityWebRequest webRequest =
			new UnityWebRequest("https://www.game-server.example:12300/register", "POST");
		webRequest.uploadHandler = new UploadHandlerRaw(bodyRaw);
		webRequest.SetRequestHeader("Content-Type", "application/json;charset=utf-8");
		webRequest.downloadHandler = new DownloadHandlerBuffer();

		yield return webRequest.SendWebRequest();
		if (webRequest.error == null)
		{
			JsonData state = JsonMapper.ToObject(webRequest.downloadHandler.text);

			if (state["status"].ToJson() == "1001")
			{
				GameObject.Find("Canvas/EnrolGB/tip").GetComponent<Text>().text = "昵称已被使用";
			}
			else if (state["status"].ToJson() == "0")
			{
				
				EnterBG.SetActive(true);
				GameObject.Find("Canvas/EnrolGB/name image/InputField/Text name").GetComponent<Text>().text = "";
				GameObject.Find("Canvas/EnrolGB/password image/InputField/Text password").GetComponent<Text>().text = "";
				GameObject.Find("Canvas/EnrolGB/tip").GetComponent<Text>().text = "";
				EnrolBG.SetActive(false);
			}
		}
		else
		{
			Debug.Log("Http 请求失败");
			Debug.Log(webRequest.error);
		}
	}
	
	
	/// <summary>
	/// On status 0, data.token and data.user_id are read from the reply. int.Parse throws if
	/// user_id is not an integer string, which ends the coroutine before the username is saved or
	/// the scene changes.
	/// </summary>
	IEnumerator Login(string username, string password)
	{
		
		JsonData data = new JsonData();//json 打包
		data["username"] = username;
		data["password"] = password;
		byte[] bodyRaw = System.Text.Encoding.UTF8.GetBytes(data.ToJson());
		//发送POST请求
		UnityWebRequest webRequest =
			new UnityWebRequest("https://api.game-server.example/auth/login", "POST");
		webRequest.uploadHandler = new UploadHandlerRaw(bodyRaw);
		webRequest.SetRequestHeader("Content-Type", "application/json;charset=utf-8");
		webRequest.downloadHandler = new DownloadHandlerBuffer();

		yield return webRequest.SendWebRequest();
		if (webRequest.error == null)
		{
			JsonData state = JsonMapper.ToObject(webRequest.downloadHandler.text);

			if (state["status"].ToJson() == "1004")
			{
				GameObject.Find("Canvas/EnterBG/text").GetComponent<Text>().text = "Token过期";
			}
			else if(state["status"].ToJson() == "1005")
			{
				GameObject.Find("Canvas/EnterBG/text").GetComponent<Text>().text = "昵称或密码错误";
			}
			else if (state["status"].ToJson() == "5000")
			{
				GameObject.Find("Canvas/EnterBG/text").GetComponent<Text>().text = "登录错误";
			}
			else if (state["status"].ToJson() == "0")
			{
				
				// These values outlast the scene load; later requests such as logout send the
				// token as X-Auth-Token.
				PlayerPrefs.SetString("X-Auth-Token", (state["data"]["token"]).ToString());
				PlayerPrefs.SetInt("player_id", int.Parse((state["data"]["user_id"]).ToString()));
				PlayerPrefs.SetString("username", username);
				SceneManager.LoadScene(1);
				
			}
		}
		else
		{
			Debug.Log("Http 请求失败");
			Debug.Log(webRequest.error);
		}

	}

	/// <summary>
	/// Same flow as Post, but it also sends student_number and student_password to a different
	/// endpoint. It adds statuses 1002 and 1003 and clears two more fields on success.
	/// </summary>
	IEnumerator Bind(string username, string password, string student_num, string student_password)
	{
		
		
		JsonData data = new JsonData();//json 打包
		data["username"] = username;
		data["password"] = password;
		data["student_number"] = student_num;
		data["student_password"] = student_password;
		byte[] bodyRaw = System.Text.Encoding.UTF8.GetBytes(data.ToJson());
		//发送POST请求
		UnityWebRequest webRequest =
			new UnityWebRequest("https://api.game-server.example/auth/register2", "POST");
		webRequest.uploadHandler = new UploadHandlerRaw(bodyRaw);
		webRequest.SetRequestHeader("Content-Type", "application/json;charset=utf-8");
		webRequest.downloadHandler = new DownloadHandlerBuffer();

		yield return webRequest.SendWebRequest();
		if (webRequest.error == null)
		{
			JsonData state = JsonMapper.ToObject(webRequest.downloadHandler.text);
			if (state["status"].ToJson() == "1001")
			{
				GameObject.Find("Canvas/EnrolGB/tip").GetComponent<Text>().text = "昵称已被使用";
			}
			else if(state["status"].ToJson() == "1002")
			{
				GameObject.Find("Canvas/EnrolGB/tip").GetComponent<Text>().text = "学号已绑定";
			}
			else if (state["status"].ToJson() == "1003")
			{
				GameObject.Find("Canvas/EnrolGB/tip").GetComponent<Text>().text = "教务处认证失败";
			}
			else if (state["status"].ToJson() == "0")
			{
				EnterBG.SetActive(true);
				GameObject.Find("Canvas/EnrolGB/name image/InputField/Text name").GetComponent<Text>().text = "";
				GameObject.Find("Canvas/EnrolGB/password image/InputField/Text password").GetComponent<Text>().text = "";
				GameObject.Find("Canvas/EnrolGB/account image/InputField/Text account").GetComponent<Text>().text = "";
				GameObject.Find("Canvas/EnrolGB/account password image/InputField/Text account").GetComponent<Text>().text = "";
				GameObject.Find("Canvas/EnrolGB/tip").GetComponent<Text>().text = "";
				EnrolBG.SetActive(false);
			}
			
		}
		else
		{
			Debug.Log("Http 请求失败");
			Debug.Log(webRequest.error);
		}

	}
	

	// Update is called once per frame
	void Update () {
	
	}

	public void BeginGame()
	{
		BeginButton.SetActive(false);
		EnterButton.SetActive(true);
		

	}

	public void Enrol()
	{
		EnterBG.SetActive(false);
		EnrolBG.SetActive(true);
	}


	/// <summary>
	/// The name and student number come from the InputFields' child Text, while both passwords come
	/// from InputField.text, because in Password mode the child Text holds only mask characters.
	/// </summary>
	public void EnrolButtonDown() //与服务器交互
	{
		string name = GameObject.Find("Canvas/EnrolGB/name image/InputField/Text name")
			.GetComponent<Text>().text;
		string pw = GameObject.Find("Canvas/EnrolGB/password image/InputField")
			.GetComponent<InputField>().text;
		
		
		string xuehao = GameObject.Find("Canvas/EnrolGB/account image/InputField/Text account")
			.GetComponent<Text>().text;
		string xuehaopw = GameObject.Find("Canvas/EnrolGB/account password image/InputField")
			.GetComponent<InputField>().text;
		// Only the name and password are required; when binding, the student fields are sent as
		// typed, even if empty.
		if ((name != "") && (pw != ""))
		{

			// With the toggle off, registration goes through Post; with it on, Bind is used.
			if (!(GameObject.Find("Canvas/EnrolGB/account image/Toggle").GetComponent<Toggle>().isOn))
			{
				
				StartCoroutine(Post(name, pw));
			}
			else StartCoroutine(Bind(name, pw, xuehao, xuehaopw));
		}
		else
		{
			GameObject.Find("Canvas/EnrolGB/tip").GetComponent<Text>().text = "用户名或密码不能为空";
		}
	}
	
	public void Enter()
	{
		EnrolBG.SetActive(false);
		EnterBG.SetActive(true);
	}

	/// <summary>
	/// Starts Login only when both fields are non-empty; otherwise it shows the message in
	/// Canvas/EnterBG/text and sends nothing.
	/// </summary>
	public void EnterGame() //进入游戏界面
	{
		input3.contentType = InputField.ContentType.Standard;
		
		string name = GameObject.Find("Canvas/EnterBG/account image/InputField/Text account")
			.GetComponent<Text>().text;
		string pw = GameObject.Find("Canvas/EnterBG/password image/InputField")
			.GetComponent<InputField>().text;
		if ((name != "") && (pw != ""))
		{
			{
				
				StartCoroutine(Login(name,pw));
			}
			
		}
		else
		{
			GameObject.Find("Canvas/EnterBG/text").GetComponent<Text>().text = "用户名或密码不能为空";
		}
	}
	

	/// <summary>
	/// On every toggle change, Select runs first and then contentType flips: on shows plain text,
	/// off masks it.
	/// </summary>
	void ToggleEvent1(bool isOn)
	{
		
		input1.Select();
		input1.contentType = isOn ? InputField.ContentType.Standard : InputField.ContentType.Password;
	}
    
	void ToggleEvent2(bool isOn)
	{
		
		input2.Select();
		input2.contentType = isOn ? InputField.ContentType.Standard : InputField.ContentType.Password;
	}
    
	void ToggleEvent3(bool isOn)
	{
		
		input3.Select();
		input3.contentType = isOn ? InputField.ContentType.Standard : InputField.ContentType.Password;
	}
   
}
