/*
 * Draws the info section of an item popup: an INFO header, captions tinted pale cyan, their
 * values, a coloured trade line and a scrollable box of temporary text. Init runs the base setup
 * and then caches the localized "N/A" string. DrawInfoBlock compares each boost value against that
 * string to pick its colour. The base DrawPopup calls DrawInfoBlock inside the popup's GUI group,
 * so every rect here is relative to the popup window.
 */
using UnityEngine;
using System;

public class BoosterPopup : TuringPopup
{
    private GUIStyle rightLabel = new GUIStyle();

    private GUIStyle centerLabel = new GUIStyle();

    private GUIStyle ybigLabel = new GUIStyle();

    private string raceBoost;

    private string dropBoost;

    private string questBoost;

    private string naString;

    /// <summary>
    /// Drawn inside the scroll box; the inner rect is 128x128 and the visible area is 142x64, so
    /// the content is wider than needed but twice as tall and scrolls vertically.
    /// </summary>
    private string temporaryText = "";

    /// <summary>
    /// Rows are 16 pixels apart starting at y 54; captions sit at x 16 with width 96 and values
    /// start at x 112, so each row pairs a caption with its value.
    /// </summary>
    private Rect rectInfo = new Rect(16f, 54f, 256f, 16f);

    private Rect rectType = new Rect(16f, 70f, 96f, 16f);

    private Rect rectTypeVal = new Rect(112f, 70f, 96f, 16f);

    private Rect rectRace = new Rect(16f, 86f, 96f, 16f);

    private Rect rectRaceVal = new Rect(112f, 86f, 96f, 16f);

    private Rect rectDrop = new Rect(16f, 102f, 96f, 16f);

    private Rect rectDropVal = new Rect(112f, 102f, 96f, 16f);

    private Rect rectQuest = new Rect(16f, 118f, 96f, 16f);

    private Rect rectQuestVal = new Rect(112f, 118f, 96f, 16f);

    private Rect rectTrade = new Rect(16f, 134f, 96f, 16f);

    private Rect rectTradeVal = new Rect(112f, 134f, 96f, 16f);

    private Rect rectTempHead = new Rect(16f, 150f, 64f, 16f);

    private Rect rectTemporaryText = new Rect(16f, 160f, 142f, 64f);

    private Rect rectTemporaryTextInner = new Rect(0f, 0f, 128f, 128f);

    /// <summary>
    /// This public field hides the base class field of the same name; the base UpdateBut reads its
    /// own field, so changing this one does not move the trash button.
    /// </summary>
    public Rect rectTrashBut = new Rect(161f, 140f, 32f, 32f);

    private GUIStyle Trash = new GUIStyle();

    private Vector2 temporaryScrollPos;

    public override void Init(InventoryManagerScript pScript)
    {
        base.Init(pScript);
        // Cached once so that DrawInfoBlock can compare the boost strings by value on every frame.
        naString = TextManager.GetStr("N/A");
    }

    public override void DrawInfoBlock()
    {
        GUI.color = Color.white;
        GUI.Label(rectInfo, TextManager.GetStr("INFO"));

        Color blue = new Color(0.78f, 1f, 1f);
        GUI.color = blue;
        GUI.Label(rectType, TextManager.GetStr("Type"), rightLabel);
        GUI.Label(rectRace, TextManager.GetStr("Race FM"), rightLabel);
        GUI.Label(rectDrop, TextManager.GetStr("Monster FM"), rightLabel);
        GUI.Label(rectQuest, TextManager.GetStr("Mission FM"), rightLabel);
        GUI.Label(rectTrade, TextManager.GetStr("Trade Availability"), rightLabel);
        GUI.Label(rectTempHead, TextManager.GetStr("TEMPORARY"));

        GUI.color = Color.white;
        GUI.Label(rectTypeVal, info.TypeName, centerLabel);
        // A boost equal to the "N/A" text is drawn blue; any other value, including null, is drawn
        // white and replaced with "150" before it is shown, and it stays "150" on later frames.
        if (raceBoost == naString)
        {
            GUI.color = Color.blue;
        }
        else
        {
            GUI.color = Color.white;
            raceBoost = "150";
        }

        GUI.Label(rectRaceVal, raceBoost, centerLabel);
        if (dropBoost == naString)
        {
            GUI.color = Color.blue;
        }
        else
        {
            GUI.color = Color.white;
            dropBoost = "150";
        }
        GUI.Label(rectDropVal, dropBoost, centerLabel);
        if (questBoost == naString)
        {
            GUI.color = Color.blue;
        }
        else
        {
            GUI.color = Color.white;
            questBoost = "150";
        }
        GUI.Label(rectQuestVal, questBoost, centerLabel);
        // The trade colour depends on an exact match with the localized "Not tradable" text: red
        // on a match, green for any other value.
        if (info.Trade == TextManager.GetStr("Not tradable"))
        {
            GUI.color = Color.red;
        }
        else
        {
            GUI.color = Color.green;
        }
        GUI.Label(rectTradeVal, info.Trade, centerLabel);

        GUI.color = Color.white;
        // BeginScrollView returns the updated offset, which must be stored back so the scroll
        // position survives to the next frame; EndScrollView must follow to close the view.
        temporaryScrollPos = GUI.BeginScrollView(rectTemporaryText, temporaryScrollPos, rectTemporaryTextInner, false, false);
        GUI.Label(rectTemporaryTextInner, temporaryText, ybigLabel);
        GUI.EndScrollView();
    }
}
