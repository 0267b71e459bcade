// Stand-in for NGUI's EventDelegate: a target and a method name, called by reflection (private methods too).
using System.Collections.Generic;
using System.Reflection;
using UnityEngine;

public class EventDelegate
{
	MonoBehaviour target;
	string methodName;

	public EventDelegate(MonoBehaviour target, string methodName)
	{
		this.target = target;
		this.methodName = methodName;
	}

	public void Execute()
	{
		if (target == null)
		{
			return;
		}
		for (System.Type t = target.GetType(); t != null; t = t.BaseType)
		{
			// Only a parameterless method is found and called here, looked up again on every call.
			// NGUI's EventDelegate can also pass parameters.
			MethodInfo m = t.GetMethod(methodName, BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly, null, System.Type.EmptyTypes, null);
			if (m != null)
			{
				m.Invoke(target, null);
				return;
			}
		}
	}

	public static void Execute(List<EventDelegate> list)
	{
		if (list == null)
		{
			return;
		}
		foreach (EventDelegate d in new List<EventDelegate>(list))
		{
			d.Execute();
		}
	}

	public override bool Equals(object obj)
	{
		EventDelegate d = obj as EventDelegate;
		return d != null && ReferenceEquals(d.target, target) && d.methodName == methodName;
	}

	public override int GetHashCode()
	{
		return System.HashCode.Combine(target, methodName);
	}

	public static bool operator ==(EventDelegate a, EventDelegate b)
	{
		return ReferenceEquals(a, null) ? ReferenceEquals(b, null) : a.Equals(b);
	}

	public static bool operator !=(EventDelegate a, EventDelegate b)
	{
		return !(a == b);
	}
}
