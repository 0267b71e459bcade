// Stand-in for UnityEngine's immediate-mode GUI (GUI, GUILayout, GUIStyle) and Texture2D: a button is pressed when the host clicks its label.
namespace UnityEngine
{
	public static class GUI
	{
		public delegate void WindowFunction(int id);

		public static Color color = Color.white;

		// True in the OnGUI pass of the frame for which Host.ClickButton(text) was asked, once per click.
		public static bool Button(Rect position, string text) { return World.Clicked(text); }
		public static bool Button(Rect position, string text, GUIStyle style) { return World.Clicked(text); }

		// Runs the window's function at once.
		public static Rect Window(int id, Rect clientRect, WindowFunction func, string text)
		{
			func(id);
			return clientRect;
		}
		public static Rect Window(int id, Rect clientRect, WindowFunction func, string text, GUIStyle style) { return Window(id, clientRect, func, text); }

		public static Vector2 BeginScrollView(Rect position, Vector2 scrollPosition, Rect viewRect, bool alwaysShowHorizontal, bool alwaysShowVertical) { return scrollPosition; }
		public static void EndScrollView() { }
		public static void DragWindow() { }
	}

	public static class GUILayout
	{
		public static bool Button(string text, params GUILayoutOption[] options) { return World.Clicked(text); }
		public static GUILayoutOption Width(float width) { return new GUILayoutOption(); }
		public static GUILayoutOption Height(float height) { return new GUILayoutOption(); }
	}

	public sealed class GUILayoutOption { }

	public class GUIStyle
	{
		public int fontSize;
		public GUIStyleState normal = new GUIStyleState();
	}

	public class GUIStyleState
	{
		public Texture2D background;
	}

	public enum TextureFormat { RGBA32 = 4 }

	public class Texture : Object { }

	public class Texture2D : Texture
	{
		public Texture2D(int width, int height, TextureFormat textureFormat, bool mipChain, bool linear) { }
	}
}
