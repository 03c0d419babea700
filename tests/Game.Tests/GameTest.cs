using System;
using System.Collections.Concurrent;
using System.Diagnostics;
using System.Globalization;
using System.IO;
using System.Net;
using System.Net.Http;
using System.Net.Sockets;
using System.Text;
using System.Threading;
using System.Threading.Tasks;
using UnityEngine;
using Xunit;

// DataManager and the engine keep static state.
[assembly: CollectionBehavior(DisableTestParallelization = true)]

/// <summary>
/// Each test starts from an empty engine, the example's scenes, a new account and its own save
/// folder; web requests go to a closed port on this machine unless a TestServer takes them.
/// </summary>
public abstract class GameTest : IDisposable
{
	protected const float FRAME = 1f / 30f;
	readonly string m_strFolder = Path.Combine(Path.GetTempPath(), "game-tests-" + Guid.NewGuid().ToString("N"));

	protected GameTest()
	{
		Player.Reset();
		Scenes.Register();
		CultureInfo.CurrentCulture = CultureInfo.InvariantCulture;
		CultureInfo.CurrentUICulture = CultureInfo.InvariantCulture;
		HttpClient.DefaultProxy = new WebProxy("http://127.0.0.1:9");
		Application.persistentDataPath = m_strFolder + "/files";
		DataManager.Instance.SetAccount(new Account());
		DataManager.Instance.m_eCameraMode = Camera_MODE.NORMAL;
		DataManager.Instance.m_bFreeCarRecover = false;
		UnityEngine.Random.InitState(7);
	}

	public void Dispose()
	{
		Player.Reset();
		if (Directory.Exists(m_strFolder))
			Directory.Delete(m_strFolder, true);
	}

	protected static Account Account { get { return DataManager.Instance.GetAccount(); } }

	protected static void Run(float fSeconds)
	{
		for (int i = (int)Math.Round(fSeconds / FRAME); i > 0; i--)
			Player.Step(FRAME);
	}

	/// <summary>
	/// Runs frames until the condition holds, for up to 10 s of real time, which a web request needs.
	/// </summary>
	protected static void RunUntil(Func<bool> condition)
	{
		Stopwatch pWatch = Stopwatch.StartNew();
		while (!condition() && pWatch.ElapsedMilliseconds < 10000)
		{
			Player.Step(FRAME);
			Thread.Sleep(1);
		}
		Assert.True(condition());
	}

	protected static T Find<T>(string strName) where T : Component
	{
		return GameObject.Find(strName).GetComponent<T>();
	}

	protected static void Click(string strName)
	{
		GameObject.Find(strName).SendMessage("OnClick");
		Player.Step(FRAME);
	}

	/// <summary>
	/// As NGUI sends a drag: the press on FROM, then the drop on TO.
	/// </summary>
	protected static void Drag(string strFrom, string strTo)
	{
		GameObject objFrom = GameObject.Find(strFrom);
		objFrom.SendMessage("OnClick");
		GameObject.Find(strTo).SendMessage("OnDrop", objFrom);
		Player.Step(FRAME);
	}

	protected static bool Playing(string strClip)
	{
		return Array.Exists(SoundManager.Instance.GetComponents<AudioSource>(), pSource => pSource.clip.name == strClip && pSource.isPlaying);
	}

	protected static int Zone(int nIndex)
	{
		return Account.GetParkingZone(nIndex).GetID();
	}

	protected static Account Saved()
	{
		return DataManager.Instance.GetSaveData().LoadGameData<SaveData>("mg.bin").GetAccount();
	}

	protected static Transform Row(string strList, int nIndex)
	{
		return GameObject.Find(strList).transform.GetChild(nIndex);
	}

	protected static string[] Texts(Transform pRow)
	{
		return Array.ConvertAll(pRow.GetComponentsInChildren<UILabel>(), lb => lb.text);
	}

	protected static UISprite Sprite(Transform pRow, int nIndex)
	{
		return pRow.GetComponentsInChildren<UISprite>()[nIndex];
	}
}

/// <summary>
/// A game server on 127.0.0.1 that the web proxy setting points at: it keeps each request line and
/// answers with the reply given, or never when that is null.
/// </summary>
public sealed class TestServer : IDisposable
{
	readonly TcpListener m_Listener = new TcpListener(IPAddress.Loopback, 0);
	readonly BlockingCollection<string> m_Requests = new BlockingCollection<string>();

	public TestServer(string strReply)
	{
		m_Listener.Start();
		HttpClient.DefaultProxy = new WebProxy("http://127.0.0.1:" + ((IPEndPoint)m_Listener.LocalEndpoint).Port);
		Task.Run(async () =>
		{
			while (true)
			{
				TcpClient pClient = await m_Listener.AcceptTcpClientAsync();
				StreamReader pReader = new StreamReader(pClient.GetStream());
				m_Requests.Add(await pReader.ReadLineAsync());
				while (!string.IsNullOrEmpty(await pReader.ReadLineAsync()))
				{
				}
				if (strReply == null)
					continue;
				byte[] body = Encoding.UTF8.GetBytes(strReply);
				byte[] head = Encoding.ASCII.GetBytes("HTTP/1.1 200 OK\r\nContent-Length: " + body.Length + "\r\nConnection: close\r\n\r\n");
				await pClient.GetStream().WriteAsync(head);
				await pClient.GetStream().WriteAsync(body);
				pClient.Close();
			}
		});
	}

	public string TakeRequest()
	{
		string strRequest;
		return m_Requests.TryTake(out strRequest, 10000) ? strRequest : null;
	}

	public void Dispose()
	{
		m_Listener.Stop();
	}
}
