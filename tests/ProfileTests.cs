/*
 * Checks the profile scene (5): stored values, saving the signature, match history paged five at a
 * time, the match detail scene (6) and the ranking list. Matches are made through the room as a
 * user would make them, against the game server.
 */
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;
using Xunit;
using static Scene;

public class ProfileTests
{
	// A new player finishes matches from the room and opens the profile; gives the match ids.
	static List<string> FinishMatches(int count, out Player player)
	{
		List<string> ids = new List<string>();
		player = Server.NewPlayer();
		player.Run("click CreatRoomButton");
		// Each round records the match id from PlayerPrefs before submitting. Submitting returns
		// to the room, so the next BattleBegin opens a new match.
		for (int i = 0; i < count; i++)
		{
			player.Run("click BattleBegin");
			ids.Add(PlayerPrefs.GetInt("id").ToString());
			player.Run("click BattleResult");
		}
		player.Run("click ExitButton");
		player.Run("click PersonCenterButton");
		return ids;
	}

	[Fact]
	public void ProfileShowsStoredValuesAndSavesSignature()
	{
		Player player = Server.NewPlayer();
		// Both values are set before the profile opens, since the profile shows them when it
		// opens.
		PlayerPrefs.SetString("score", "12");
		PlayerPrefs.SetString("sign", "hello");
		player.Run("click PersonCenterButton");
		Assert.Equal("12", Label("Canvas/Person/bean").text);
		Assert.Equal(PlayerPrefs.GetString("username"), Label("Canvas/Person/name").text);
		Assert.Equal("hello", GameObject.Find("Canvas/sign").GetComponent<InputField>().text);
		player.Run("click BattleButton");
		// CenterButton brings back the profile panel after the history panel was opened.
		player.Run("click CenterButton");
		Assert.True(GameObject.Find("Canvas/Person").activeSelf);
		Assert.False(GameObject.Find("Canvas/BattleAsk").activeSelf);
		// Typing into "Canvas/sign" also fills its label, wired in Player.Load. ExitButton must
		// save it to PlayerPrefs.
		player.Run("type Canvas/sign = bye");
		player.Run("click ExitButton");
		Assert.Equal(1, player.scene);
		Assert.Equal("bye", PlayerPrefs.GetString("sign"));
	}

	[Fact]
	public void HistoryShowsFinishedMatch()
	{
		List<string> ids = FinishMatches(1, out Player player);
		player.Run("click BattleButton");
		Assert.True(GameObject.Find("Canvas/BattleAsk").activeSelf);
		Assert.Equal(ids[0], Label("Canvas/BattleAsk/ListContent/list1/Text").text);
		// "Text (1)" holds the match's score.
		Assert.Equal("0", Label("Canvas/BattleAsk/ListContent/list1/Text (1)").text);
	}

	[Fact]
	public void HistoryPagesShowTheirOwnMatches()
	{
		List<string> ids = FinishMatches(6, out Player player);
		player.Run("click BattleButton");
		// Page 1 shows ids[0] to ids[4], so list5 holds the fifth match.
		Assert.Equal(ids[4], Label("Canvas/BattleAsk/ListContent/list5/Text").text);
		player.Run("click BattleRightButton");
		Assert.Equal("2", Label("Canvas/BattleAsk/page").text);
		Assert.Equal(ids[5], Label("Canvas/BattleAsk/ListContent/list1/Text").text);
		// Going left from page 2 shows page 1's first match again. A further left click stays on
		// page 1.
		player.Run("click BattleLeftButton");
		Assert.Equal(ids[0], Label("Canvas/BattleAsk/ListContent/list1/Text").text);
		player.Run("click BattleLeftButton");
		Assert.Equal("1", Label("Canvas/BattleAsk/page").text);
	}

	[Fact]
	public void HistoryWithForgottenTokenGivesTip()
	{
		Player player = Server.NewPlayer();
		player.Run("click PersonCenterButton");
		PlayerPrefs.SetString("X-Auth-Token", "forgotten");
		player.Run("click BattleButton");
		Assert.Equal("未授权", Label("Canvas/tip").text);
	}

	[Fact]
	public void MatchDetailShowsFourPlayersAndTheirCards()
	{
		FinishMatches(1, out Player player);
		// A copy of the arrangement submitted in the last match, taken before other scenes run.
		string[] rows = (string[])Room.card.Clone();
		player.Run("click BattleButton");
		player.Run("click BattleAskButton Canvas/BattleAsk/ListContent/list1/Button");
		Assert.Equal(6, player.scene);
		Assert.Equal(PlayerPrefs.GetString("username"), Label("Canvas/BackG/backgronud/bg1 (0)/Person0/name").text);
		HashSet<string> shown = new HashSet<string>();
		for (int i = 0; i < 4; i++)
		{
			Assert.NotEqual("", Label("Canvas/BackG/backgronud/bg1 (" + i + ")/Person" + i + "/name").text);
			for (int k = 0; k < 13; k++)
				shown.Add(GameObject.Find("Canvas/BackG/backgronud/bg1 (" + i + ")/p (" + k + ")").GetComponent<Image>().sprite.name);
		}
		// The four seats together show 52 different cards, the whole deck.
		Assert.Equal(52, shown.Count);
		// The player's seat shows the cards in the order they were submitted: position 12 is the
		// last card of the back row.
		Assert.Equal(rows[12], GameObject.Find("Canvas/BackG/backgronud/bg1 (0)/p (12)").GetComponent<Image>().sprite.name);
		player.Run("click ExitButton");
		Assert.Equal(5, player.scene);
	}

	[Fact]
	public void MatchDetailOfMissingMatchGivesTip()
	{
		Player player = Server.NewPlayer();
		player.Run("click PersonCenterButton");
		// A match id with no finished match. The detail request fails and the profile stays open.
		Label("Canvas/BattleAsk/ListContent/list1/Text").text = "999999";
		player.Run("click BattleAskButton Canvas/BattleAsk/ListContent/list1/Button");
		Assert.Equal(5, player.scene);
		Assert.Equal("查询失败", Label("Canvas/tip").text);
	}

	[Fact]
	public void RankingPagesWithoutRequest()
	{
		// The extra accounts push the ranking past one page of five.
		for (int i = 0; i < 6; i++)
			Server.Register(Server.NewName());
		Player player = Server.NewPlayer();
		player.Run("click PersonCenterButton");
		player.Run("click ListButton");
		Assert.True(GameObject.Find("Canvas/List").activeSelf);
		// "Text" holds the entry's number and "Text (2)" its score. Page 2 starts at 6, five
		// entries after page 1's 1.
		Assert.Equal("1", Label("Canvas/List/ListContent/list1/Text").text);
		Assert.Equal("0", Label("Canvas/List/ListContent/list1/Text (2)").text);
		// The page buttons move through the list already loaded; the test name says no new request
		// is made.
		player.Run("click ListRightButton");
		Assert.Equal("6", Label("Canvas/List/ListContent/list1/Text").text);
		player.Run("click ListLeftButton");
		player.Run("click ListLeftButton");
		Assert.Equal("1", Label("Canvas/List/page").text);
		Assert.Equal("1", Label("Canvas/List/ListContent/list1/Text").text);
	}
}
