/*
 * Help dialog. In Start it creates one HelpTab per prefab in TabTypes as children of itself, and
 * it keeps only the selected tab enabled so only that tab's OnGUI draws. OnGUI shows a column of
 * tab buttons when there is more than one tab, plus an OK button in the bottom-right corner of a
 * 320x240 layout. The dialog closes when OK is pressed or when OnGuiCallback returns true.
 */
using System;
using System.Collections.Generic;
using UnityEngine;
using System.Xml.Serialization;

public class HelpMenuUI : UIDialog
{
    public List<HelpTab> Tabs { get; set; }

    public Func<bool> OnGuiCallback;


    public List<HelpTab> TabTypes;

    private int m_currentTab = -1;

    public int CurrentTabIndex
    {
        get
        {
            return m_currentTab;
        }

        // Disables the old tab and then enables the new one. There is no range check, so -1 or an
        // out-of-range index makes the List indexer throw.
        set
        {
            if (m_currentTab != -1)
                Tabs[m_currentTab].enabled = false;

            m_currentTab = value;
            this.Tabs[m_currentTab].enabled = true;
        }
    }

    public HelpTab CurrentTab
    {
        get
        {
            return (m_currentTab == -1 ? null : this.Tabs[m_currentTab]);
        }
        // The tab must be in Tabs, because IndexOf returns -1 otherwise. Only this path calls the
        // TabSelected hook, so the first tab chosen in Start never receives it.
        set
        {
            this.CurrentTabIndex = this.Tabs.IndexOf(value);
            this.CurrentTab.TabSelected();
        }
    }

	void Start ()
    {
        this.Tabs = new List<HelpTab>();
        foreach (var tabType in TabTypes)
        {
            HelpTab tabObject = Instantiate(tabType) as HelpTab;

            tabObject.enabled = false;
            tabObject.transform.parent = this.transform;

            Tabs.Add(tabObject);
        }

        // Requires TabTypes to hold at least one prefab.
        CurrentTabIndex = 0;
	}

    public void CloseUI()
    {
        if (OnDone != null)
            OnDone();

        // Tabs are children of this object, so destroying it removes them too.
        GameObject.Destroy(this.gameObject);
    }

    void OnGUI()
    {
        GameUI.Setup();

        float margin = 6;

        if (this.Tabs.Count > 1)
        {
            float x = margin;
            float y = GameUI.ButtonSpacing;

            foreach (var tab in Tabs)
            {
                if (GameUI.Button(x,y, tab.TabButton, CurrentTab != tab))
                {
                    this.CurrentTab = tab;
                    // Stops the pass after a switch so the new tab starts drawing on the next
                    // pass.
                    return;
                }

                y += GameUI.ButtonHeight + GameUI.ButtonSpacing;
            }
        }


        if (GameUI.Button(320 - GameUI.ButtonWidth - margin, 240 - GameUI.ButtonHeight - margin, GameUI.OkButton, GameUI.ButtonOptions.ForceBackground))
        {
            CloseUI();
        }

        if (OnGuiCallback != null && OnGuiCallback())
        {
            CloseUI();
        }

    }
}
