using System;
using System.Diagnostics;
using System.Globalization;
using System.Text;
using System.Threading;
using UnityEngine;

/// <summary>
/// Plays Unity's part: loads the title scene, runs frames of 1/30 s and turns typed commands into
/// the taps and drops that NGUI would send. Commands: wait SECONDS, click NAME, drag FROM TO,
/// open NAME, close NAME, show [NAME], quit.
/// </summary>
public static class Program
{
	const float FRAME = 1f / 30f;

	public static void Main()
	{
		Scenes.Register();
		Player.LoadScene("Title");

		string strLine;
		while ((strLine = Console.ReadLine()) != null)
		{
			string[] strArgs = strLine.Split(' ', StringSplitOptions.RemoveEmptyEntries);
			if (strArgs.Length == 0)
				continue;
			if (strArgs[0] == "quit")
				return;
			try
			{
				Run(strArgs);
			}
			catch (IndexOutOfRangeException)
			{
				Console.WriteLine("usage: wait SECONDS | click NAME | drag FROM TO | open NAME | close NAME | show [NAME] | quit");
			}
		}
	}

	static void Run(string[] strArgs)
	{
		switch (strArgs[0])
		{
		case "wait":
			Wait(float.Parse(strArgs[1], CultureInfo.InvariantCulture));
			break;
		case "click":
			Tap(strArgs[1]);
			Wait(FRAME);
			break;
		case "drag":
			GameObject objFrom = Tap(strArgs[1]);
			GameObject objTo = FindShown(strArgs[2]);
			if (objFrom && objTo)
				objTo.SendMessage("OnDrop", objFrom);
			Wait(FRAME);
			break;
		case "open":
		case "close":
			GameObject objPopup = FindAny(Player.GetRootGameObjects(), strArgs[1]);
			if (objPopup)
				objPopup.SetActive(strArgs[0] == "open");
			else
				Console.WriteLine("no " + strArgs[1]);
			Wait(FRAME);
			break;
		case "show":
			GameObject[] objShown = strArgs.Length < 2 ? Player.GetRootGameObjects() : new[] { FindShown(strArgs[1]) };
			foreach (GameObject obj in objShown)
			{
				if (obj)
					Show(obj, 0);
			}
			break;
		default:
			Console.WriteLine("unknown command: " + strArgs[0]);
			break;
		}
	}

	/// <summary>
	/// Frames keep to real time, as on a phone, so a server's reply comes in the game time it takes.
	/// </summary>
	static void Wait(float fSeconds)
	{
		Stopwatch pClock = Stopwatch.StartNew();
		int nFrames = (int)Math.Round(fSeconds / FRAME);
		for (int i = 1; i <= nFrames; i++)
		{
			Player.Step(FRAME);
			int nAhead = (int)(i * FRAME * 1000f - pClock.ElapsedMilliseconds);
			if (nAhead > 0)
				Thread.Sleep(nAhead);
		}
	}

	static GameObject FindShown(string strName)
	{
		GameObject obj = GameObject.Find(strName);
		if (!obj)
			Console.WriteLine("no " + strName + " on the screen");
		return obj;
	}

	/// <summary>
	/// A tap reaches a shown object, unless it is a disabled button.
	/// </summary>
	static GameObject Tap(string strName)
	{
		GameObject obj = FindShown(strName);
		if (!obj)
			return null;
		UIButton btn = obj.GetComponent<UIButton>();
		if (btn && !btn.isEnabled)
		{
			Console.WriteLine(strName + " is disabled");
			return null;
		}
		obj.SendMessage("OnClick");
		return obj;
	}

	/// <summary>
	/// Finds an object by name, closed popups included.
	/// </summary>
	static GameObject FindAny(GameObject[] objs, string strName)
	{
		foreach (GameObject obj in objs)
		{
			if (obj.name == strName)
				return obj;
			GameObject[] objChildren = new GameObject[obj.transform.childCount];
			for (int i = 0; i < objChildren.Length; i++)
				objChildren[i] = obj.transform.GetChild(i).gameObject;
			GameObject objFound = FindAny(objChildren, strName);
			if (objFound)
				return objFound;
		}
		return null;
	}

	/// <summary>
	/// Prints an active object and its active children with what their widgets show.
	/// </summary>
	static void Show(GameObject obj, int nDepth)
	{
		if (!obj.activeSelf)
			return;

		StringBuilder sb = new StringBuilder(new string(' ', nDepth * 2) + obj.name);
		foreach (Component pComponent in obj.GetComponents<Component>())
		{
			if (pComponent is UILabel)
				sb.Append(" label \"" + ("" + ((UILabel)pComponent).text).Replace("\n", " ") + "\"");
			else if (pComponent is UISprite)
				sb.Append(" sprite " + ((UISprite)pComponent).spriteName);
			else if (pComponent is UISlider)
				sb.Append(" slider " + ((UISlider)pComponent).value.ToString("0.00", CultureInfo.InvariantCulture));
			else if (pComponent is UIButton)
				sb.Append(((UIButton)pComponent).isEnabled ? " button" : " button(disabled)");
			else
				continue;
			if (pComponent is UILabel || pComponent is UISprite)
				sb.Append(((Behaviour)pComponent).enabled ? "" : "(hidden)");
		}
		Console.WriteLine(sb.ToString());

		for (int i = 0; i < obj.transform.childCount; i++)
			Show(obj.transform.GetChild(i).gameObject, nDepth + 1);
	}
}
