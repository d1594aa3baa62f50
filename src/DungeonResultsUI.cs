/*
 * A results dialog that shows a title and a scrolling list of strings, plus one OK button. OK
 * passes the button's name to OnChoice and then destroys the dialog's object.
 */
using System;
using UnityEngine;
using System.Collections.Generic;

public class DungeonResultsUI : UIDialog
{
    public List<string> Items = new List<string>();
    public Rect TitleArea;
    public Rect DialogArea;
    public Rect OptionsArea;
    public Action<string> OnChoice;
    public string Title;
    public string Text;
    public HeaderColumn[] Columns;
    private int m_firstItem = 0;

    void OnGUI()
    {
        GameUI.Setup();

        GUI.Box(TitleArea, string.Empty);
        GameUI.Label(TitleArea.x + TitleArea.width * 0.5f, TitleArea.y + 2f, Title, TextAlignment.Center);

        // Each cell shows the item string itself. The -1 means no row is highlighted, and the
        // predicate treats every item as enabled.
        GameUIEx.DrawList(GameUIEx.ListOptions.Default, DialogArea, Columns, (column, item) =>
            {
                return item;
            }, 
            null, Items, ref m_firstItem, -1, null, null, (a) => { return true; }, null
        );

        GUI.Box(OptionsArea, string.Empty);
        // Centres the OK button horizontally and sets it one spacing above the bottom of the
        // options area.
        float x = OptionsArea.x + (OptionsArea.width - GameUI.ButtonWidth) * 0.5f;
        float y = (OptionsArea.y + OptionsArea.height) - GameUI.ButtonSpacing - GameUI.ButtonHeight;
        if (GameUI.Button(x, y, GameUI.OkButton))
        {
            if (null != OnChoice)
            {
                OnChoice(GameUI.OkButton.Name);
            }
            // Returns right after Destroy so nothing more is drawn for this dialog on this pass.
            Destroy(gameObject);
            return;
        }

    }
}
