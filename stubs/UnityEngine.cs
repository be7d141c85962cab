// Stand-in for the Unity engine: only what the project calls, each member doing for the component what the engine does.
using System;
using System.Collections;
using System.Net.Http;
using System.Reflection;
using System.Text;

namespace UnityEngine {
	public class MonoBehaviour {
		// Runs the routine to its end at once: a WWW has finished when it is yielded.
		public void StartCoroutine(IEnumerator routine) {
			while (routine.MoveNext()) {}
		}

		// Calls the component's method of that name, as the engine calls Start and OnGUI.
		public void SendMessage(string methodName) {
			GetType().GetMethod(methodName, BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic).Invoke(this, null);
		}
	}

	// Downloads the URL with HttpClient, which honours http_proxy.
	public class WWW {
		static HttpClient client = new HttpClient();
		public string error;
		public string text;
		public Texture2D texture;

		public WWW(string url) {
			try {
				HttpResponseMessage response = client.GetAsync(url).Result;
				byte[] bytes = response.Content.ReadAsByteArrayAsync().Result;
				text = Encoding.UTF8.GetString(bytes);
				texture = new Texture2D { bytes = bytes };
				if (!response.IsSuccessStatusCode) error = (int)response.StatusCode + " " + response.ReasonPhrase;
			} catch (Exception e) {
				error = e.GetBaseException().Message;
			}
		}
	}

	public class Texture2D {
		public byte[] bytes;
	}

	public struct Rect {
		public float x, y, width, height;

		public Rect(float x, float y, float width, float height) {
			this.x = x;
			this.y = y;
			this.width = width;
			this.height = height;
		}
	}

	public class GUIStyleState {
		public Texture2D background;
	}

	public class GUIStyle {
		public GUIStyleState normal = new GUIStyleState();
		public GUIStyleState active = new GUIStyleState();
		public GUIStyleState onNormal = new GUIStyleState();
		public GUIStyleState onActive = new GUIStyleState();
	}

	public enum EventType { MouseDown, MouseUp }

	public struct Vector2 {
		public float x, y;

		public Vector2(float x, float y) {
			this.x = x;
			this.y = y;
		}
	}

	public class Event {
		public static Event current;
		public EventType type;
		public Vector2 mousePosition;
	}

	public class GUI {
		// True when the current event is a tap released inside the rectangle.
		public static bool Button(Rect position, string text, GUIStyle style) {
			Event e = Event.current;
			return e != null && e.type == EventType.MouseUp
				&& e.mousePosition.x >= position.x && e.mousePosition.x < position.x + position.width
				&& e.mousePosition.y >= position.y && e.mousePosition.y < position.y + position.height;
		}
	}

	// The screen's size, which the host sets.
	public class Screen {
		public static int width;
		public static int height;
	}

	public class Application {
		// A device would open its browser.
		public static void OpenURL(string url) {
			Console.WriteLine("OpenURL " + url);
		}
	}
}
