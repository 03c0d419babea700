// Stand-in for the Unity engine (UnityEngine): application, screen, device, log, time, web requests,
// enums and attributes. The platform reported is Android, as the game ships for phones.
using System;
using System.Collections.Generic;
using System.Globalization;
using System.IO;
using System.Net.Http;
using System.Security.Cryptography;
using System.Text;
using System.Threading.Tasks;

namespace UnityEngine
{
	public enum RuntimePlatform
	{
		OSXEditor, WindowsEditor, IPhonePlayer, Android, LinuxPlayer
	}

	public enum SystemLanguage
	{
		Afrikaans, Arabic, Basque, Belarusian, Bulgarian, Catalan, Chinese, Czech, Danish, Dutch, English,
		Estonian, Faroese, Finnish, French, German, Greek, Hebrew, Hungarian, Icelandic, Indonesian, Italian,
		Japanese, Korean, Latvian, Lithuanian, Norwegian, Polish, Portuguese, Romanian, Russian, SerboCroatian,
		Slovak, Slovenian, Spanish, Swedish, Thai, Turkish, Ukrainian, Vietnamese, Unknown
	}

	public static class Application
	{
		static string s_PersistentDataPath;

		public static RuntimePlatform platform => RuntimePlatform.Android;

		public static string dataPath
		{
			get { return AppContext.BaseDirectory.Replace('\\', '/').TrimEnd('/'); }
		}

		// Settable (null gives the default back); the getter makes sure the folder exists.
		public static string persistentDataPath
		{
			get
			{
				string path = s_PersistentDataPath ?? Path.Combine(
					Environment.GetFolderPath(Environment.SpecialFolder.LocalApplicationData), "Game", "files");
				Directory.CreateDirectory(path);
				return path.Replace('\\', '/').TrimEnd('/');
			}
			set { s_PersistentDataPath = value; }
		}

		// The current UI culture's language, English when it names none of SystemLanguage's.
		public static SystemLanguage systemLanguage
		{
			get
			{
				for (CultureInfo c = CultureInfo.CurrentUICulture; c.Name.Length > 0; c = c.Parent)
				{
					string name = c.EnglishName;
					int paren = name.IndexOf(" (");
					name = (paren < 0 ? name : name.Substring(0, paren)).Replace(" ", "").Replace("-", "");
					if (name == "Serbian" || name == "Croatian" || name == "Bosnian")
					{
						return SystemLanguage.SerboCroatian;
					}
					SystemLanguage language;
					if (name.Length > 0 && char.IsLetter(name[0]) && Enum.TryParse(name, true, out language) && language != SystemLanguage.Unknown)
					{
						return language;
					}
				}
				return SystemLanguage.English;
			}
		}

		// The scene changes at the end of the current frame (see Player.Step).
		public static void LoadLevel(string name) => Player.RequestLoad(name);
	}

	public static class Screen
	{
		public static int width { get; set; } = 720;
		public static int height { get; set; } = 1280;
		public static int sleepTimeout { get; set; } = SleepTimeout.SystemSetting;
	}

	public static class SleepTimeout
	{
		public const int NeverSleep = -1;
		public const int SystemSetting = -2;
	}

	public struct Resolution
	{
		public int width;
		public int height;
	}

	public static class SystemInfo
	{
		static string s_Id;

		// Stable on one machine: a SHA-1 of /etc/machine-id, else of the machine name.
		public static string deviceUniqueIdentifier
		{
			get
			{
				if (s_Id == null)
				{
					byte[] seed = File.Exists("/etc/machine-id")
						? File.ReadAllBytes("/etc/machine-id")
						: Encoding.UTF8.GetBytes(Environment.MachineName);
					s_Id = Convert.ToHexString(SHA1.HashData(seed)).ToLowerInvariant();
				}
				return s_Id;
			}
		}
	}

	public static class Debug
	{
		public static void Log(object message) => Console.Out.WriteLine(message == null ? "Null" : message.ToString());

		public static void LogError(object message) => Console.Out.WriteLine("Error: " + (message == null ? "Null" : message.ToString()));
	}

	public static class Time
	{
		// The step of the current frame, set by Player.Step.
		public static float deltaTime { get; internal set; }

		// The sum of the steps so far.
		public static float time { get; internal set; }
	}

	public class WWWForm
	{
		internal readonly List<KeyValuePair<string, string>> fields = new List<KeyValuePair<string, string>>();

		public void AddField(string fieldName, string value) => fields.Add(new KeyValuePair<string, string>(fieldName, value));
	}

	// A web request started at construction: GET, or POST of a form. A coroutine that yields it resumes
	// once it is done.
	public class WWW
	{
		volatile bool m_Done;
		string m_Text = "";
		string m_Error;

		public WWW(string url) : this(url, null)
		{
		}

		public WWW(string url, WWWForm form)
		{
			this.url = url;
			// The proxy in force now (HttpClient.DefaultProxy, from http_proxy) is the one this request uses.
			HttpClient client = new HttpClient(new HttpClientHandler { Proxy = HttpClient.DefaultProxy });
			Task.Run(() => Fetch(client, url, form));
		}

		public string url { get; }
		public bool isDone => m_Done;
		public string text => m_Done ? m_Text : "";

		// null after a 2xx reply, else the status ("404 Not Found") or what went wrong.
		public string error => m_Done ? m_Error : null;

		async Task Fetch(HttpClient client, string url, WWWForm form)
		{
			try
			{
				using (client)
				using (HttpResponseMessage reply = form == null
					? await client.GetAsync(url)
					: await client.PostAsync(url, new FormUrlEncodedContent(form.fields)))
				{
					m_Text = await reply.Content.ReadAsStringAsync();
					if (!reply.IsSuccessStatusCode)
					{
						m_Error = (int)reply.StatusCode + " " + (reply.ReasonPhrase ?? reply.StatusCode.ToString());
					}
				}
			}
			catch (Exception e)
			{
				m_Error = e.Message;
			}
			m_Done = true;
		}
	}

	public sealed class ExecuteInEditModeAttribute : Attribute
	{
	}

	[AttributeUsage(AttributeTargets.Class, AllowMultiple = true)]
	public sealed class RequireComponentAttribute : Attribute
	{
		public RequireComponentAttribute(Type requiredComponent) => this.requiredComponent = requiredComponent;

		public Type requiredComponent { get; }
	}

	public sealed class AddComponentMenuAttribute : Attribute
	{
		public AddComponentMenuAttribute(string menuName) => this.menuName = menuName;

		public string menuName { get; }
	}
}
