/*
 * Checks sign-up, login and logout by driving scenes 0 and 1 through Player commands against the
 * game server, then reading panel visibility, labels, the open scene and PlayerPrefs. Registration
 * cases assert on the register panel's tip, and login and logout cases assert on the scene number
 * and the stored keys.
 */
using UnityEngine;
using UnityEngine.UI;
using Xunit;
using static Scene;

public class AccountTests
{
	[Fact]
	public void RegisterShowsLoginPanelAndClearsFields()
	{
		Server.Register(Server.NewName());
		Assert.True(GameObject.Find("Canvas/EnterBG").activeSelf);
		Assert.False(GameObject.Find("Canvas/EnrolGB").activeSelf);
		// An empty name label shows that the fields were cleared after a successful sign-up.
		Assert.Equal("", Label("Canvas/EnrolGB/name image/InputField/Text name").text);
	}

	[Fact]
	public void RegisterTakenNameGivesTip()
	{
		string name = Server.NewName();
		Server.Register(name);
		// Only the second sign-up with the same name fails, and the register panel stays open.
		Server.Register(name);
		Assert.Equal("昵称已被使用", Label("Canvas/EnrolGB/tip").text);
		Assert.False(GameObject.Find("Canvas/EnterBG").activeSelf);
	}

	/// <summary>
	/// Each call makes a new Player, which reloads scene 0 and clears all objects, so nothing typed
	/// in an earlier call carries over.
	/// </summary>
	static void RegisterWithStudentNumber(string name, string number)
	{
		Player player = new Player();
		player.Run("click Enrol");
		player.Run("type Canvas/EnrolGB/name image/InputField = " + name);
		player.Run("type Canvas/EnrolGB/password image/InputField = pw");
		// Flipping this toggle brings in the student-number row before its number and password are
		// typed.
		player.Run("toggle Canvas/EnrolGB/account image/Toggle");
		player.Run("type Canvas/EnrolGB/account image/InputField = " + number);
		player.Run("type Canvas/EnrolGB/account password image/InputField = secret");
		player.Run("click EnrolButtonDown");
	}

	[Fact]
	public void RegisterWithStudentNumberShowsLoginPanel()
	{
		RegisterWithStudentNumber(Server.NewName(), "s-" + Server.NewName());
		Assert.True(GameObject.Find("Canvas/EnterBG").activeSelf);
		Assert.False(GameObject.Find("Canvas/EnrolGB").activeSelf);
		Assert.Equal("", Label("Canvas/EnrolGB/account image/InputField/Text account").text);
	}

	[Fact]
	public void RegisterBoundStudentNumberGivesTip()
	{
		string number = "s-" + Server.NewName();
		RegisterWithStudentNumber(Server.NewName(), number);
		// The name differs, so only the student number collides.
		RegisterWithStudentNumber(Server.NewName(), number);
		Assert.Equal("学号已绑定", Label("Canvas/EnrolGB/tip").text);
	}

	[Fact]
	public void LogInStoresTokenAndOpensLobby()
	{
		string name = Server.NewName();
		Server.Register(name);
		Player player = Server.LogIn(name, "pw");
		Assert.Equal(1, player.scene);
		Assert.NotEqual("", PlayerPrefs.GetString("X-Auth-Token"));
		Assert.Equal(name, PlayerPrefs.GetString("username"));
		Assert.NotEqual(0, PlayerPrefs.GetInt("player_id"));
	}

	[Fact]
	public void LogInWrongPasswordGivesTip()
	{
		string name = Server.NewName();
		Server.Register(name);
		Player player = Server.LogIn(name, "wrong");
		// A refused login leaves the title scene open.
		Assert.Equal(0, player.scene);
		Assert.Equal("昵称或密码错误", Label("Canvas/EnterBG/text").text);
	}

	[Fact]
	public void LogOutForgetsTokenAndOpensTitle()
	{
		Player player = Server.NewPlayer();
		player.Run("click CancelButton");
		Assert.Equal(0, player.scene);
		Assert.False(PlayerPrefs.HasKey("X-Auth-Token"));
		Assert.False(PlayerPrefs.HasKey("username"));
	}

	[Fact]
	public void LogOutWithForgottenTokenGivesTip()
	{
		Player player = Server.NewPlayer();
		string token = PlayerPrefs.GetString("X-Auth-Token");
		player.Run("click CancelButton");
		// The token is put back after logout, so the script sends a token the server has already
		// given up. "load 1" reopens the lobby that logout left.
		PlayerPrefs.SetString("X-Auth-Token", token);
		player.Run("load 1");
		player.Run("click CancelButton");
		// A refused logout leaves the lobby open.
		Assert.Equal(1, player.scene);
		Assert.Equal("注销失败", Label("Canvas/cancle/tip").text);
	}
}
