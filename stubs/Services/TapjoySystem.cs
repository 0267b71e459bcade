// Stand-in for the Tapjoy analytics service: keeps the events it is sent (Events) and logs each; no network is used.
using System.Collections.Generic;
using UnityEngine;

public record TapjoyEvent(string Category, string Name, string Parameter1, string Parameter2, string Value1Name, long Value1, string Value2Name, long Value2, string Value3Name, long Value3);

public class TapjoySystem
{
	public static readonly TapjoySystem Instance = new TapjoySystem();

	public readonly List<TapjoyEvent> Events = new List<TapjoyEvent>();

	public void TrackEvent(string category, string name, string parameter1, string parameter2, string value1Name, long value1, string value2Name, long value2, string value3Name, long value3)
	{
		TapjoyEvent e = new TapjoyEvent(category, name, parameter1, parameter2, value1Name, value1, value2Name, value2, value3Name, value3);
		Events.Add(e);
		Debug.Log("Tapjoy " + e);
	}
}
