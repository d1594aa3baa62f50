/*
 * Draws a dialog with a centred title, a text area and a centred row of buttons. A click reports
 * the button's name to OnChoice, then calls OnDone, then destroys the dialog's object.
 */
using System;
using UnityEngine;

public class AdventureDialogUI : UIDialog
{
    public string Title;
    public string Text;
    public ButtonInfo[] Buttons;
    public Action<string> OnChoice;
    public Rect DialogRect = new Rect(40, 30, 240, 180);

    private void OnGUI()
    {
        // Lower GUI depth draws on top, so this dialog covers GUI drawn at the default depth of 0.
        GUI.depth = -10;
        GameUI.Setup();
        GUI.Box(DialogRect, string.Empty);
        Rect rect = GUI.skin.box.border.Remove(DialogRect);
        GameUI.Label(rect.x + rect.width * 0.5f, rect.y + 2, Title, TextAlignment.Center);
        float buttonY = rect.yMax - GameUI.ButtonHeight - GameUI.ButtonSpacing;
        GameUI.Label(new Rect(rect.x + 4, rect.y + 14, rect.width - 8, buttonY - rect.y - 14), Text);
        if (Buttons == null)
        {
            return;
        }

        float step = GameUI.ButtonWidth + GameUI.ButtonSpacing;
        // n buttons span n*28-4 units. Example: one button in an inner width of 232 starts 104 in,
        // which leaves 104 on each side.
        float x = rect.x + (rect.width - Buttons.Length * step + GameUI.ButtonSpacing) * 0.5f;
        foreach (ButtonInfo button in Buttons)
        {
            if (GameUI.Button(x, buttonY, button))
            {
                if (OnChoice != null)
                {
                    OnChoice(button.Name);
                }
                if (OnDone != null)
                {
                    OnDone();
                }
                Destroy(gameObject);
                return;
            }
            x += step;
        }
    }
}
