/*
 * Tests drive the debug console and the QA export through their on-screen buttons and read the
 * console's private line list by reflection. Each button click is followed by one zero-length
 * frame.
 */
using System.Collections.Generic;
using System.IO;
using System.Reflection;
using UnityEngine;
using Xunit;

public class ConsoleTests : GameTest
{
	static List<string> Lines => (List<string>)typeof(DebugLogSystem).GetField("debugList", BindingFlags.NonPublic | BindingFlags.Instance).GetValue(DebugLogSystem.instance);

	static void Click(string label)
	{
		Host.ClickButton(label);
		Host.Frame(0f);
	}

	[Fact]
	public void Console_keeps_newest_lines_first_up_to_the_limit_and_clears_only_while_its_window_is_open()
	{
		DebugLogSystem log = DebugLogSystem.instance;
		log.logMaxCount = 3;
		foreach (string s in new[] { "a", "b", "c", "d" }) log.DebugLog(s);
		// The limit is 3, so the oldest line a is dropped and the newest comes first.
		Assert.Equal(new[] { "d", "c", "b" }, Lines);
		Host.Frame(0f);
		Click("Debug Clear");
		// Clear does nothing while the window is closed; the Debug button opens and closes it.
		Assert.Equal(3, Lines.Count);
		Click("Debug");
		Click("Debug Clear");
		Assert.Empty(Lines);
		Click("Debug");
		log.DebugLog("e");
		Click("Debug Clear");
		Assert.Equal(new[] { "e" }, Lines);
	}

	[Fact]
	public void A_second_console_destroys_itself_and_the_first_keeps_its_log()
	{
		DebugLogSystem.instance.DebugLog("kept");
		DebugLogSystem other = new GameObject("Other").AddComponent<DebugLogSystem>();
		Host.Frame(0f);
		// The == here is the stub's, which treats a destroyed object as null.
		Assert.True(other == null);
		Assert.Equal(new[] { "kept" }, Lines);
	}

	[Fact]
	public void QA_export_button_writes_nothing_while_there_are_no_rows()
	{
		QASystem qa = QASystem.Instance;
		int files = Directory.GetFiles(Application.dataPath, "data*.xml").Length;
		Host.Frame(0f);
		Click("Save IOFILE");
		// With no rows, the count of data*.xml files does not change.
		Assert.Equal(files, Directory.GetFiles(Application.dataPath, "data*.xml").Length);
	}
}
