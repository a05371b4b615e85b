// Stand-in for the Unity engine and TextMesh Pro's TMP_InputValidator, not the engine itself: only the
// members that the game's scripts and example/ call. No scene files are read: an object is made the
// first time its hierarchy path is looked up, and the host (example/) wires what a scene file would.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using System.Net.Http;

namespace UnityEngine
{
	public class Object
	{
		public string name;
	}

	public class Sprite : Object
	{
	}

	public class GameObject : Object
	{
		// The open scene's objects by hierarchy path, in the order they were made.
		public static readonly Dictionary<string, GameObject> scene = new Dictionary<string, GameObject>();
		readonly Dictionary<Type, Component> components = new Dictionary<Type, Component>();
		public readonly string path;
		public bool activeSelf = true;
		public readonly Transform transform;

		GameObject(string path)
		{
			this.path = path;
			name = path.Substring(path.LastIndexOf('/') + 1);
			transform = GetComponent<Transform>();
		}

		public static GameObject Find(string path)
		{
			if (!scene.TryGetValue(path, out GameObject found))
				scene[path] = found = new GameObject(path);
			return found;
		}

		public T GetComponent<T>() where T : Component, new()
		{
			if (!components.TryGetValue(typeof(T), out Component component))
				components[typeof(T)] = component = new T { gameObject = this };
			return (T)component;
		}

		public T[] GetComponents<T>() where T : Component
		{
			return components.Values.OfType<T>().ToArray();
		}

		public void SetActive(bool value)
		{
			activeSelf = value;
		}
	}

	public class Component : Object
	{
		public GameObject gameObject;

		public Transform transform
		{
			get { return gameObject.transform; }
		}

		public T GetComponent<T>() where T : Component, new()
		{
			return gameObject.GetComponent<T>();
		}
	}

	public class Transform : Component
	{
		public Transform parent
		{
			get { return GameObject.Find(gameObject.path.Substring(0, gameObject.path.LastIndexOf('/'))).transform; }
		}

		public Transform Find(string childName)
		{
			return GameObject.Find(gameObject.path + "/" + childName).transform;
		}
	}

	public class MonoBehaviour : Component
	{
		// Runs the coroutine to its end at once: each web request it yields has already finished.
		public void StartCoroutine(IEnumerator routine)
		{
			while (routine.MoveNext())
			{
			}
		}
	}

	public static class Debug
	{
		public static void Log(object message)
		{
			Console.Error.WriteLine(message);
		}
	}

	// In memory, for the life of the process, with Unity's defaults for a missing key.
	public static class PlayerPrefs
	{
		static readonly Dictionary<string, object> prefs = new Dictionary<string, object>();

		public static bool HasKey(string key) { return prefs.ContainsKey(key); }
		public static void DeleteKey(string key) { prefs.Remove(key); }
		public static void SetString(string key, string value) { prefs[key] = value; }
		public static void SetInt(string key, int value) { prefs[key] = value; }
		public static string GetString(string key) { return prefs.TryGetValue(key, out object value) && value is string text ? text : ""; }
		public static int GetInt(string key) { return prefs.TryGetValue(key, out object value) && value is int number ? number : 0; }
	}
}

namespace UnityEngine.SceneManagement
{
	public static class SceneManager
	{
		// The scene asked for, which the host opens at the end of the frame.
		public static int? requested;

		public static void LoadScene(int sceneBuildIndex)
		{
			requested = sceneBuildIndex;
		}
	}
}

namespace UnityEngine.EventSystems
{
	public class EventSystem
	{
		public static EventSystem current = new EventSystem();
		public GameObject currentSelectedGameObject;
	}
}

namespace UnityEngine.Events
{
	public class UnityEvent<T0>
	{
		Action<T0> calls;

		public void AddListener(Action<T0> call) { calls += call; }
		public void Invoke(T0 arg0) { calls?.Invoke(arg0); }
	}
}

namespace UnityEngine.UI
{
	public class Text : Component
	{
		public string text = "";
	}

	public class Image : Component
	{
		public Sprite sprite;
	}

	public class Toggle : Component
	{
		public readonly Events.UnityEvent<bool> onValueChanged = new Events.UnityEvent<bool>();
		bool on;

		public bool isOn
		{
			get { return on; }
			set
			{
				if (on == value) return;
				on = value;
				onValueChanged.Invoke(value);
			}
		}
	}

	public class InputField : Component
	{
		public enum ContentType { Standard, Password }
		public ContentType contentType;
		// The label the field shows its text in.
		public Text textComponent;
		string value = "";

		public string text
		{
			get { return value; }
			set
			{
				this.value = value;
				if (textComponent != null) textComponent.text = value;
			}
		}

		public void Select()
		{
			EventSystems.EventSystem.current.currentSelectedGameObject = gameObject;
		}
	}
}

namespace UnityEngine.Networking
{
	public class DownloadHandlerBuffer
	{
		public string text = "";
	}

	public class UploadHandlerRaw
	{
		public readonly byte[] data;

		public UploadHandlerRaw(byte[] data) { this.data = data; }
	}

	// Real HTTP, sent to the GAME_SERVER setting whatever host the script names, keeping the path and query.
	public class UnityWebRequest
	{
		static readonly HttpClient client = new HttpClient();
		readonly HttpRequestMessage request;
		string contentType;
		public UploadHandlerRaw uploadHandler;
		public DownloadHandlerBuffer downloadHandler;
		public bool isDone;
		public string error;

		public UnityWebRequest(string url, string method)
		{
			Uri server = new Uri(Environment.GetEnvironmentVariable("GAME_SERVER") ?? "http://127.0.0.1:5000");
			request = new HttpRequestMessage(new HttpMethod(method), new Uri(server, new Uri(url).PathAndQuery));
		}

		public void SetRequestHeader(string name, string value)
		{
			if (name == "Content-Type") contentType = value;
			else request.Headers.TryAddWithoutValidation(name, value);
		}

		public UnityWebRequest SendWebRequest()
		{
			if (uploadHandler != null)
			{
				request.Content = new ByteArrayContent(uploadHandler.data);
				if (contentType != null) request.Content.Headers.TryAddWithoutValidation("Content-Type", contentType);
			}
			try
			{
				using (HttpResponseMessage response = client.Send(request))
					downloadHandler.text = response.Content.ReadAsStringAsync().Result;
			}
			catch (Exception e)
			{
				error = e.Message;
			}
			// As in Unity, the request is done once it has ended, whether or not it failed.
			isDone = true;
			return this;
		}
	}
}

namespace TMPro
{
	public abstract class TMP_InputValidator
	{
		public abstract char Validate(ref string text, ref int pos, char ch);
	}
}
