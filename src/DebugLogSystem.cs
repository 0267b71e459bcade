/*
 * On-screen log console drawn with Unity's immediate-mode GUI. A Debug button at the top left
 * toggles a draggable window that lists messages as button rows in a scroll view, newest first.
 * DebugLog adds entries and caps the list at logMaxCount, and the window's clear button empties
 * it. One instance survives scene loads, and any second instance destroys itself in Awake.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using UnityEngine;

public class DebugLogSystem : MonoBehaviour
{
    private List<string> debugList = new List<string>();
    private float btnWidth;
    private float btnHeight;
    private Rect debugWindowRect;
    private bool showDebug;
    private static DebugLogSystem debuglogSystem = null;
    /// <summary>
    /// Adding the component runs Awake inside AddComponent while the static field is still null, so
    /// the new object registers itself and is kept.
    /// </summary>
    public static DebugLogSystem instance
    {
        get
        {
            if(debuglogSystem == null)
            {
                debuglogSystem = new GameObject("DebugLogSystem").AddComponent<DebugLogSystem>();                
            }
            return debuglogSystem;
        }
    }

    public int logMaxCount = 50;

    private Vector2 scrollPosition = Vector2.zero;

    private GUIStyle guiStyle = new GUIStyle();

    private void Awake()
    {
        if (DebugLogSystem.debuglogSystem != null)
        {
            Destroy(this.gameObject);
            return;
        }

        DontDestroyOnLoad(this.gameObject);

        debuglogSystem = this;
    }

    // Use this for initialization
    private void Start ()
    {
        // The button and each list row are 10% of the screen in each dimension. The window fills
        // the screen below the button.
        btnWidth = Screen.width * 0.1f;
        btnHeight = Screen.height * 0.1f;

        debugWindowRect = new Rect(0f, btnHeight, Screen.width, Screen.height - btnHeight);

        guiStyle.fontSize = 25;
        guiStyle.normal.background = new Texture2D(4, 4, TextureFormat.RGBA32, false, true);
    }

    private void OnGUI()
    {
        if(GUI.Button(new Rect(0f,0f,btnWidth,btnHeight), "Debug", guiStyle))
        {
            showDebug = !showDebug;
        }

        if (showDebug)
        {
            GUI.color = Color.red;

            // Uses window id 0. GUI.Window returns the dragged position, which is stored back so
            // the move persists.
            debugWindowRect = GUI.Window(0, debugWindowRect, DebugWindow, "Debug Console", guiStyle);
        }
    }

    private void DebugWindow(int windowID)
    {
        if(GUI.Button(new Rect(0f,0f, btnWidth, btnHeight), "Debug Clear", guiStyle))
        {
            debugList.Clear();
        }

        // The content height is one row per entry, so the scroll range grows with the list.
        scrollPosition = GUI.BeginScrollView(new Rect(0f, btnHeight, debugWindowRect.width, debugWindowRect.height - btnHeight),
            scrollPosition,
            new Rect(0, 0, debugWindowRect.width, btnHeight * debugList.Count),true,true);
        
        for (int i = 0; i < debugList.Count; ++i)
        {
            GUI.Button(new Rect(0f, i * btnHeight, debugWindowRect.width, btnHeight), debugList[i], guiStyle);
        }

        GUI.EndScrollView();

        GUI.DragWindow();
    }

    public void DebugLog(string log)
    {        
        // Inserting at 0 keeps the newest entry first. With the cap at 50, the 51st entry raises
        // the count to 51, and index 50, the oldest entry, is removed.
        debugList.Insert(0, log);

        if (debugList.Count > logMaxCount)
        {
            debugList.RemoveAt(logMaxCount);
        }
    }
}
