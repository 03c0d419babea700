/*
 * Drives PHP against TestServer or raw packet strings: a request and its parsed reply, the
 * no-answer timeout, and rank packets parsed into DataManager's list.
 */
using UnityEngine;
using Xunit;

public class PacketTests : GameTest
{
	const string URL = "http://game-server.example/mergerace/getRank.php?id=1";

	[Fact]
	public void APacketIsSentAndItsReplyParsed()
	{
		using TestServer pServer = new TestServer("1003|done");
		PHP.Instance.SendPacket(URL);
		// The request goes through the proxy, so its first line carries the full URL.
		Assert.Equal("GET " + URL + " HTTP/1.1", pServer.TakeRequest());
		RunUntil(() => PHP.Instance.m_bRecvComplete);
		Assert.Equal(1003, PHP.Instance.m_nMsgID);
		Assert.Equal("done", PHP.Instance.GetReqMsg());
		Assert.False(PHP.Instance.m_bNoAnswer);
	}

	[Fact]
	public void APacketWithoutAnswerTimesOutAfterThirtySecondsUnlessItIsALog()
	{
		using TestServer pServer = new TestServer(null);
		// The second argument marks a log packet, which is expected never to set m_bNoAnswer.
		PHP.Instance.SendPacket(URL, true);
		Run(31f);
		Assert.False(PHP.Instance.m_bNoAnswer);

		PHP.Instance.SendPacket(URL);
		Run(29.5f);
		Assert.False(PHP.Instance.m_bNoAnswer);
		Run(1f);
		// The unanswered packet is flagged between 29.5 and 30.5 seconds after it is sent.
		Assert.True(PHP.Instance.m_bNoAnswer);
		Assert.False(PHP.Instance.m_bRecvComplete);
	}

	[Fact]
	public void ARankPacketStopsAtAShortRowAndKeepsAtMostFiftyRows()
	{
		PHP.Instance.ParketParsing("1001|1!Ann!7!500\n2!Bo\n3!Cy!5!100\n");
		Player.Step(FRAME);
		// The short row "2!Bo" ends parsing, so only Ann's row is kept.
		Assert.Equal(1, DataManager.Instance.m_nRankLength);
		Assert.Equal("Ann", DataManager.Instance.m_RankList[0].strName);
		Assert.Equal(500, DataManager.Instance.m_RankList[0].nScore);

		string strRows = "";
		for (int i = 1; i <= 60; i++)
			strRows += i + "!P" + i + "!1!" + i + "\n";
		PHP.Instance.ParketParsing("1001|" + strRows);
		Player.Step(FRAME);
		// Sixty rows are cut to fifty, and the first fifty are the ones kept.
		Assert.Equal(50, DataManager.Instance.m_nRankLength);
		Assert.Equal("P50", DataManager.Instance.m_RankList[49].strName);
	}
}
