/*
 * Shows one building type at a time: Start builds the list of types, leaving out any whose name
 * contains "Empty", and BuildingChanged caches the first frame of the chosen type's world-icon
 * animation. OnGUI draws that icon, the name and the description, and the Prev and Next buttons
 * move through the list with wraparound.
 */
using System;
using System.Collections.Generic;
using UnityEngine;

public class BuildingHelpTab : HelpTab
{
    public Rect BuildingArea;
    public Rect BuildingInfoRect;

    public AnimatedTextureAtlas WorldTiles;

    public ButtonInfo PrevButton;
    public ButtonInfo NextButton;

    /// <summary>
    /// Cached atlas frame for the current building. BuildingChanged must refresh it after every
    /// change to m_currentBuilding, or OnGUI keeps drawing the previous building's icon.
    /// </summary>
    private TextureAtlasEntry m_buildingEntry;

    private List<BuildingType> m_buildingTypes;

    private int m_currentBuilding;

    private BuildingType CurrentBuilding
    {
        get
        {
            return m_buildingTypes[m_currentBuilding];
        }
    }

    void Start()
    {
        m_buildingTypes = new List<BuildingType>(BuildingType.GetTypes());
        m_buildingTypes.RemoveAll(t => t.Name.Contains("Empty"));
        BuildingChanged();
    }

    private void BuildingChanged()
    {
        m_buildingEntry = WorldTiles.Entries[WorldTiles.FindAnimation(CurrentBuilding.WorldIconName).Frames[0]];
    }

    protected override void OnGUI()
    {
        base.OnGUI();

        // The icon keeps its native atlas size and is centred horizontally on the bottom edge of
        // BuildingArea, so taller buildings extend upward.
        GUI.DrawTextureWithTexCoords(new Rect(BuildingArea.x + (BuildingArea.width - m_buildingEntry.Rect.width) * 0.5f, BuildingArea.yMax - m_buildingEntry.Rect.height, m_buildingEntry.Rect.width, m_buildingEntry.Rect.height), WorldTiles.Texture, m_buildingEntry.UvRect);
        GameUI.Label(BuildingArea.x + BuildingArea.width * 0.5f, BuildingArea.yMax + 4, CurrentBuilding.Name, TextAlignment.Center);

        if (GameUI.Button(BuildingArea.x - GameUI.ButtonWidth - GameUI.ButtonSpacing, BuildingArea.y + BuildingArea.height * 0.5f - GameUI.ButtonHeight * 0.5f, PrevButton))
        {
            // Count is added before the modulo so the index never goes negative: at index 0 of 5
            // types, (0 - 1 + 5) % 5 = 4 wraps to the last type.
            m_currentBuilding = (m_currentBuilding - 1 + m_buildingTypes.Count) % m_buildingTypes.Count;
            BuildingChanged();
            // Stops this GUI pass right after the switch, so the description is not drawn until
            // the next pass.
            return;
        }
        else if (GameUI.Button(BuildingArea.xMax + GameUI.ButtonSpacing, BuildingArea.y + BuildingArea.height * 0.5f - GameUI.ButtonHeight * 0.5f, NextButton))
        {
            m_currentBuilding = (m_currentBuilding + 1) % m_buildingTypes.Count;
            BuildingChanged();
            return;
        }

        GUI.TextArea(BuildingInfoRect, CurrentBuilding.Description);
    }
}
