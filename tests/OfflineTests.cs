using System;
using TMPro;
using UnityEngine;
using UnityEngine.UI;
using Xunit;
using static Scene;

[assembly: CollectionBehavior(DisableTestParallelization = true)]

public class OfflineTests
{
	[Fact]
	public void TitleButtonsSwitchButtonsAndPanels()
	{
		Player player = new Player();
		player.Run("click BeginGame");
		Assert.False(GameObject.Find("Canvas/BeginButton").activeSelf);
		Assert.True(GameObject.Find("Canvas/EnterButton").activeSelf);
		player.Run("click Enrol");
		Assert.False(GameObject.Find("Canvas/EnterBG").activeSelf);
		Assert.True(GameObject.Find("Canvas/EnrolGB").activeSelf);
		player.Run("click Enter");
		Assert.True(GameObject.Find("Canvas/EnterBG").activeSelf);
		Assert.False(GameObject.Find("Canvas/EnrolGB").activeSelf);
	}

	[Fact]
	public void TogglesShowAndHidePasswords()
	{
		Player player = new Player();
		InputField input = GameObject.Find("Canvas/EnrolGB/account password image/InputField").GetComponent<InputField>();
		// The field starts hidden as a password. Each flip of its toggle switches between Password
		// and Standard.
		Assert.Equal(InputField.ContentType.Password, input.contentType);
		player.Run("toggle Canvas/EnrolGB/account password image/Toggle");
		Assert.Equal(InputField.ContentType.Standard, input.contentType);
		player.Run("toggle Canvas/EnrolGB/account password image/Toggle");
		Assert.Equal(InputField.ContentType.Password, input.contentType);
	}

	[Fact]
	public void LoginWithEmptyFieldsGivesTip()
	{
		Player player = new Player();
		// Only the account is typed; the password stays empty.
		player.Run("type Canvas/EnterBG/account image/InputField = alice");
		player.Run("click EnterGame");
		Assert.Equal("用户名或密码不能为空", Label("Canvas/EnterBG/text").text);
		Assert.Equal(0, player.scene);
	}

	[Fact]
	public void LobbyButtonsOpenRoomAndProfile()
	{
		Player player = new Player();
		// "load 1" opens the lobby without logging in. Each click asks for a scene that Run then
		// opens, so the lobby is reloaded before each new click.
		player.Run("load 1");
		player.Run("click CreatRoomButton");
		Assert.Equal(2, player.scene);
		player.Run("load 1");
		player.Run("click EnterRoomButton");
		Assert.Equal(2, player.scene);
		player.Run("load 1");
		player.Run("click PersonCenterButton");
		Assert.Equal(5, player.scene);
	}

	[Fact]
	public void ResultScreenExitOpensLobby()
	{
		Player player = new Player();
		player.Run("load 4");
		player.Run("click ExitButton");
		Assert.Equal(1, player.scene);
	}

	[Fact]
	public void ServerDownLeavesEachSceneAsItWas()
	{
		// The server address points at a port with nothing listening, so every request ends with
		// an error instead of a body. It is put back in finally because the environment is
		// process-wide and other tests read it.
		int port = Server.FreePort();
		string server = Environment.GetEnvironmentVariable("GAME_SERVER");
		Environment.SetEnvironmentVariable("GAME_SERVER", "http://127.0.0.1:" + port);
		try
		{
			Player player = new Player();
			player.Run("type Canvas/EnterBG/account image/InputField = alice");
			player.Run("type Canvas/EnterBG/password image/InputField = pw");
			player.Run("click EnterGame");
			player.Run("click Enrol");
			player.Run("type Canvas/EnrolGB/name image/InputField = alice");
			player.Run("type Canvas/EnrolGB/password image/InputField = pw");
			player.Run("click EnrolButtonDown");
			player.Run("toggle Canvas/EnrolGB/account image/Toggle");
			player.Run("click EnrolButtonDown");
			// Neither the failed login nor the failed sign-ups left the title scene.
			Assert.Equal(0, player.scene);
			player.Run("load 1");
			player.Run("click CancelButton");
			player.Run("load 2");
			player.Run("click BattleBegin");
			// No match was dealt, so the arrangement is filled in by hand before submitting.
			Room.card = "&A &2 &3 &4 &5 &6 &7 &8 &9 &10 &J &Q &K".Split(' ');
			player.Run("load 3");
			player.Run("click BattleResult");
			Assert.Equal(3, player.scene);
			player.Run("load 5");
			player.Run("click BattleButton");
			// The history list could not load, so a match id is put in the first row by hand
			// before its button is clicked.
			Label("Canvas/BattleAsk/ListContent/list1/Text").text = "1";
			player.Run("click BattleAskButton Canvas/BattleAsk/ListContent/list1/Button");
			player.Run("click ListButton");
			Assert.Equal(5, player.scene);
		}
		finally
		{
			Environment.SetEnvironmentVariable("GAME_SERVER", server);
		}
	}

	[Fact]
	public void CardStringsMapToIndices()
	{
		// These match the sprite order that Player.Cards builds. 23 is '#' with rank index 9,
		// "10"; 51 is '*' with rank index 11, "Q". "&1" is not a card and gives 0, the "none"
		// slot.
		Assert.Equal(23, StaticCard.stringchangeint("#10"));
		Assert.Equal(51, StaticCard.stringchangeint("*Q"));
		Assert.Equal(0, StaticCard.stringchangeint("&1"));
	}

	[Fact]
	public void CardsSplitIntoRows()
	{
		StaticCard._card = "&A #2 $3";
		StaticCard.into_card();
		Assert.Equal(new[] { "&A", "#2", "$3" }, StaticCard.card);

		StaticCard.cardfix = new string[3];
		StaticCard.cardfixall = "&A &2 &3 &4 &5 &6 &7 &8 &9 &10 &J &Q &K";
		StaticCard.into_fixcard();
		// One space-separated string of 13 cards is cut into rows of 3, 5 and 5.
		Assert.Equal(new[] { "&A &2 &3", "&4 &5 &6 &7 &8", "&9 &10 &J &Q &K" }, StaticCard.cardfix);

		// Seat i's last card is "*" + (i + 2), so each seat's end can be told apart.
		for (int i = 0; i < 4; i++)
		{
			StaticCard.player_cardup[i] = "&A &2 &3";
			StaticCard.player_cardmiddle[i] = "&4 &5 &6 &7 &8";
			StaticCard.player_carddown[i] = "&9 &10 &J &Q *" + (i + 2);
		}
		StaticCard.into_player_card();
		Assert.Equal("&A", StaticCard.player_card[13]);
		// player_card holds the four seats' 13 cards each, in order up, middle, down. Index 13 is
		// seat 1's first card, and index 51 is seat 3's last card, "*5".
		Assert.Equal("*5", StaticCard.player_card[51]);
	}

	[Fact]
	public void DigitValidatorTakesDigitsOnly()
	{
		string text = "";
		int pos = 0;
		TMP_DigitValidator validator = new TMP_DigitValidator();
		Assert.Equal('7', validator.Validate(ref text, ref pos, '7'));
		Assert.Equal("7", text);
		Assert.Equal(1, pos);
		// A refused character comes back as char 0 and leaves both text and pos unchanged.
		Assert.Equal((char)0, validator.Validate(ref text, ref pos, 'a'));
		Assert.Equal("7", text);
		Assert.Equal(1, pos);
	}

	[Fact]
	public void PhoneValidatorFormatsNumber()
	{
		string text = "";
		int pos = 0;
		TMP_PhoneNumberValidator validator = new TMP_PhoneNumberValidator();
		foreach (char digit in "1234567890")
			validator.Validate(ref text, ref pos, digit);
		// Ten digits build the 14-character form, with pos at its end. After that, '-' is refused.
		Assert.Equal("(123) 456-7890", text);
		Assert.Equal(14, pos);
		Assert.Equal((char)0, validator.Validate(ref text, ref pos, '-'));
	}
}
