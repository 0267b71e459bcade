// Stand-in for the Unity player loop: the host (the example and the tests) drives frames and IMGUI clicks through it.

namespace UnityEngine
{
	public static class Host
	{
		// One frame: Start (once, before the first Update), Update, coroutines, OnGUI, then the destroys that are due.
		public static void Frame(float seconds)
		{
			World.frame++;
			Time.unscaledDeltaTime = seconds;
			Time.deltaTime = seconds * Time.timeScale;
			World.time += Time.deltaTime;
			foreach (MonoBehaviour b in World.Behaviours())
				if (World.Live(b) && !b.started)
				{
					b.started = true;
					World.Call(b, "Start");
				}
			foreach (MonoBehaviour b in World.Behaviours())
				if (World.Live(b) && b.started) World.Call(b, "Update");
			foreach (Coroutine c in World.coroutines.ToArray())
				if (!c.done && c.Ready) c.Step();
			World.coroutines.RemoveAll(c => c.done);
			World.clicks = World.asked;
			World.asked = new System.Collections.Generic.List<string>();
			foreach (MonoBehaviour b in World.Behaviours())
				if (World.Live(b) && b.started) World.Call(b, "OnGUI");
			World.clicks.Clear();
			World.EndFrame();
		}

		// Frames of 1/30 s (the last one shorter if needed) until that much time has passed.
		public static void Run(float seconds)
		{
			for (double left = seconds; left > 1e-6; left -= 1.0 / 30)
				Frame((float)System.Math.Min(left, 1.0 / 30));
		}

		// The next OnGUI pass answers true for the IMGUI button with that label.
		public static void ClickButton(string label) { World.asked.Add(label); }

		// Destroys every object (DontDestroyOnLoad ones and loaded assets too) without callbacks; timeScale 1,
		// time 0, active scene "", PlayerPrefs read again from their file on next use.
		public static void Reset()
		{
			World.Reset();
			Time.timeScale = 1f;
			Time.deltaTime = 0f;
			Time.unscaledDeltaTime = 0f;
			GUI.color = Color.white;
			Application.lastOpenedURL = null;
		}
	}
}
