/*
 * Shared IMGUI helpers for list-style screens. HeaderColumn describes one column: its width,
 * whether its name shows, whether it is an icon column, and optional callbacks for text and icon
 * name. GameUIEx draws scrollable multi-column lists, a hand-built vertical scrollbar and centred
 * button strips, and builds item and treasure text. DrawList first measures every row's height
 * from its tallest cell and works out how many rows fit and the last valid scroll start; it then
 * draws headers, visible rows and the scrollbar, which writes the new first row back through a ref
 * parameter. The static size accessors read from the Instance set in Awake, so a GameUIEx must
 * have woken before any of them or DrawList runs.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using UnityEngine;

[Serializable]
public class HeaderColumn
{
    public string Name;
    public float Width;
    public bool HideName; // should we show the column name or not
    public bool IsIconColumn;

    public delegate string FormatCallback(Item item);
    public delegate string IconCallback(Item item);

    public FormatCallback Formatter;

    public IconCallback IconNameFormatter;

    /// <summary>
    /// A custom Formatter takes priority; otherwise the text comes from the built-in formatting
    /// keyed on the column Name.
    /// </summary>
    public string Format(Item item)
    {
        if (Formatter != null)
            return Formatter(item);

        return DefaultFormatter(item);

    }

    /// <summary>
    /// Numbers are right-aligned to a fixed width: Cost pads to 5 characters (42 becomes "   42")
    /// and ATK/DEF pad to 3. ATK and DEF are blank when the value is 0 or the item is not an
    /// EquippableItem, and "Special" and any unknown name give an empty string.
    /// </summary>
    public string DefaultFormatter(Item item)
    {
        switch (Name)
        {
            case "Item":
                return GameUIEx.FormatItemName(item, false);
            case "Cost":
                return String.Format("{0,5}", item.Price);

            case "Value":
                return String.Format("{0,5}", item.Price / 3);

            case "ATK":
                if (item is EquippableItem)
                {
                    EquippableItem i = item as EquippableItem;
                    return (i.State.Attack == 0) ? String.Empty : String.Format("{0,3}", i.State.Attack);
                }
                break;

            case "DEF":
                if (item is EquippableItem)
                {
                    EquippableItem i = item as EquippableItem;
                    return (i.State.Defense == 0) ? String.Empty : String.Format("{0,3}", i.State.Defense);
                }
                break;

            case "Special":
                break;
        }

        return String.Empty;
    }


    /// <summary>
    /// Returns null unless IconNameFormatter is set and returns a non-null name; otherwise it
    /// returns whatever GameUI.Icons.FindEntry gives for that name.
    /// </summary>
    public TextureAtlasEntry Icon(Item item)
    {
        TextureAtlasEntry entry = null;
        string name = String.Empty;
        if (IconNameFormatter != null)
        {
            name = IconNameFormatter(item);
            if (name != null)
            {
                entry = GameUI.Icons.FindEntry(name);
            }
        }

        return entry;
    }

}

public class GameUIEx : MonoBehaviour
{
    /// <summary>
    /// Assigned in Awake, so the most recently awakened GameUIEx wins; LineHeight, HeaderHeight and
    /// ScrollBarWidth all dereference it.
    /// </summary>
    public static GameUIEx Instance;

    public float InventoryLineHeight = 8;    // height of a line
    public float InventoryHeaderHeight = 12; // height of header
    public float InventoryScrollBarWidth = 12f; // how wide are scrollbars

    public static float Padding = 2f; // padding around controls

    public static float LineHeight
    {
        get
        {
            return Instance.InventoryLineHeight;
        }
    }

    public static float HeaderHeight
    {
        get
        {
            return Instance.InventoryHeaderHeight;
        }
    }

    public static float ScrollBarWidth
    {
        get
        {
            return Instance.InventoryScrollBarWidth;
        }

    }

    public bool DebugShowColumns;
    public bool DebugShowItems;


    // All-in-one inventory control
    // Columns define the widths of the respective columns, their names, and format callback    
    // Note that code generates a scroll bar always on the far right.

    [Flags]
    public enum ListOptions
    {
        /// <summary>
        /// Flags can be combined. Inactive turns off header clicks and row clicks, and stops the
        /// scrollbar result from being written back to firstItem. NoBackground skips the backdrop
        /// box.
        /// </summary>
        Default = 0x00,
        NoScrollBar = 0x01,
        AutoHideScrollBar = 0x02,
        Inactive = 0x4,
        NoBackground = 0x8,
    }

    // deprecated - use DrawList instead
    public static void DrawInventory(Rect inventoryRect, HeaderColumn[] columns, List<Item> inventory,ref int firstItem, int selectedItem, Action<HeaderColumn> onHeaderSelected, Action<int> onItemSelected, Predicate<Item> canItemBeSelected, Action<Item> onItemUsed)
    {
        // Adapts an Item list to DrawList with default options, using HeaderColumn.Format for text
        // and HeaderColumn.Icon for icons.
        DrawList<Item>(
            ListOptions.Default, inventoryRect,
            columns,
            (column, item) =>column.Format(item),
            (column, item) => column.Icon(item),
            inventory, ref firstItem,
            selectedItem,
            onHeaderSelected, onItemSelected, canItemBeSelected, onItemUsed);
    }

    private void Awake()
    {
        Instance = this;
    }


    /// <summary>
    /// While set, it is asked for a tooltip for every drawn row of every DrawList call; it receives
    /// the row's index in the full list, and an empty string means no tooltip.
    /// </summary>
    public static Func<int, string> DrawListToolTip = null;

    public static void DrawList<T>(ListOptions options, Rect baseAreaFull, HeaderColumn[] columns, Func<HeaderColumn, T, string> Formatter, Func<HeaderColumn,T,TextureAtlasEntry> IconCallback, List<T> inventory, ref int firstItem, int selectedItem, Action<HeaderColumn> onHeaderSelected, Action<int> onItemSelected, Predicate<T> canItemBeSelected, Action<T> onItemUsed)
    {
        RectOffset GuiBoxBorder = GUI.skin.box.border;
        // Rows and headers are laid out inside the rect shrunk by the box skin's border, while the
        // backdrop and the scrollbar's x position use the full rect.
        Rect baseArea = GuiBoxBorder.Remove(baseAreaFull);
        float currentY = baseArea.y + Padding;

        // Space for a header row is reserved only if at least one column shows its name; if every
        // column hides its name, rows start at the top.
        bool showColumns = columns.Any(clm => !clm.HideName);
        bool allowClicks = (0 == (options & ListOptions.Inactive));

        // Before we draw anything, let's figure out what may or may not be visible based on the list contents we have

        if (inventory.Count() == 0)
        {
            // just draw the backdrop, the headers and the scroll bar and bail out
            Rect baseAreaWithScrollBar = baseAreaFull;
            // The backdrop is widened by ScrollBarWidth so the scrollbar sits just to the right of
            // the given rect; the non-empty path does the same.
            baseAreaWithScrollBar.width += GameUIEx.ScrollBarWidth;

            if ((options & ListOptions.NoBackground) != ListOptions.NoBackground)
            {
                GUI.Box(baseAreaWithScrollBar, string.Empty);
            }

            if (showColumns)
            {
                Rect headerBackArea = new Rect(baseAreaWithScrollBar.x, baseAreaWithScrollBar.y, baseAreaWithScrollBar.width, HeaderHeight + 1);

                float currentX = baseArea.x + Padding;
                foreach (var column in columns)
                {
                    Rect columnRect = new Rect(currentX, currentY, column.Width, GameUIEx.HeaderHeight);
                    if (allowClicks && (onHeaderSelected != null) && columnRect.Contains(GameUI.MousePosition))
                    {
                        if (GameUI.GetMouseButtonUp(0))
                        {
                            onHeaderSelected(column);
                            // A header click ends the call at once, so the rest of the list is not
                            // drawn in this pass.
                            return;
                        }
                    }
                    if (!column.HideName)
                    {
                        GameUI.Label(columnRect, column.Name);
                    }
                    currentX += column.Width;
                }

                currentY += HeaderHeight;
            }
            // With an empty list, firstItem is left unchanged and no scrollbar is drawn.
            return;
        }

        float[] itemYOffsets = new float[inventory.Count()];
        float[] itemHeights = new float[inventory.Count()];

        // Figure out how high each line is (by finding the highest element in the column)
        for (int i = 0; i < inventory.Count(); i++)
        {
            // A row is as tall as its tallest cell and never shorter than LineHeight. Text is
            // measured wrapped to the column width, and icons use the height from CenterRect. For
            // example, with LineHeight 8, a cell measuring 16 makes the row 16.
            float lineHeight = LineHeight;
            foreach (var column in columns)
            {
                if (column.IsIconColumn)
                {
                    if (IconCallback != null)
                    {
                        var icon = IconCallback(column, inventory[i]);
                        if (icon != null)
                        {
                             Rect bounds = GameUI.CenterRect(icon.Rect.width, icon.Rect.height, column.Width, LineHeight);
                            lineHeight = Mathf.Max(bounds.height, lineHeight);
                        }
                    }
                }
                else
                {
                    float thisRowHeight = GameUI.MeasureTextHeight(Formatter(column, inventory[i]), column.Width);
                    lineHeight = Mathf.Max(thisRowHeight, lineHeight);                    
                }
            }

            if (i > 0)
                itemYOffsets[i] = itemYOffsets[i - 1] + lineHeight;
            if (showColumns)
                itemYOffsets[i] += HeaderHeight;

            itemHeights[i] = lineHeight;
        }

        // Height available for rows: from the padded top down to the bottom of the content area,
        // less the header if one is shown.
        float totalHeight = baseArea.yMax - currentY;

        if (showColumns)
            totalHeight -= HeaderHeight;

        // calculate how many inventory items will fit onto the screen...
        int maxItems = 0;
        // Counts rows from firstItem whose running total height still fits. Heights are positive,
        // so the counted rows are a leading run. With 30 available and heights 8, 8, 16, 8, the
        // totals 8 and 16 fit and 32 does not, giving maxItems = 2.
        float currentPos = 0;
        for (int i = firstItem; i < inventory.Count(); i++)
        {
            currentPos += itemHeights[i];

            if (totalHeight >= currentPos)
                maxItems++;
        }

        // calculate the first item from which the list can still be shown down to the last item
        int lastFirstItem = inventory.Count() - 1;
        // Finds the smallest start index from which all remaining rows fit, scanning backward and
        // stopping at the first overflow; this is the scrollbar's maximum. With heights 8, 8, 16,
        // 8 and 30 available, the sums are 8 from row 3 and 32 from row 2, so lastFirstItem = 3. A
        // single row taller than the area still leaves it at the last index.
        for (int i = inventory.Count() - 1; i >= 0; i--)
        {
            float rowsHeight = 0;
            for (int j = i; j < inventory.Count(); j++)
            {
                rowsHeight += itemHeights[j];
            }
            if (rowsHeight > totalHeight)
                break;

            lastFirstItem = i;
        }

        // Last row drawn this pass, inclusive.
        int lastItem = firstItem + maxItems - 1;

        // decide if we should hide the scroll bar or not
        bool hideScrollBar = false;
        hideScrollBar |= (inventory.Count() <= maxItems && 0 == (options & ListOptions.AutoHideScrollBar));
        hideScrollBar |= (0 != (options & ListOptions.NoScrollBar));

        // Now we have finished our prep work, let's actually draw things
        Rect backArea = baseAreaFull;
        backArea.width += GameUIEx.ScrollBarWidth;

        // Go blank slate
        GUI.color = Color.white;

        // draw the backdrop
        if ((options & ListOptions.NoBackground) != ListOptions.NoBackground)
        {
            GUI.Box(backArea, string.Empty);
        }

        if (showColumns)
        {
            // Same top value used for the measurement, reset because the empty-list branch is
            // skipped on this path.
            currentY = baseArea.y + Padding;

            float currentX = baseArea.x + Padding;
            foreach (var column in columns)
            {
                Rect columnRect = new Rect(currentX, currentY, column.Width, GameUIEx.HeaderHeight);
                if (allowClicks && (onHeaderSelected != null) && columnRect.Contains(GameUI.MousePosition))
                {
                    if (GameUI.GetMouseButtonUp(0))
                    {
                        onHeaderSelected(column);
                        return ;
                    }
                }
                if (!column.HideName)
                {
                    GameUI.Label(columnRect, column.Name);
                }
                currentX += column.Width;
            }

            currentY += HeaderHeight;
        }

        for (int i = firstItem; i <= lastItem; i++)
        {
            float currentX = baseArea.x + Padding;
            // A row is active only if a predicate is given and accepts it; with a null predicate
            // every row is grey and cannot be clicked.
            bool active = (canItemBeSelected != null && canItemBeSelected(inventory[i]));

            float maxTextHeight = itemHeights[i];
            // Covers the combined width of all columns at this row's height, and serves as the
            // area for the tooltip, the hit test and the debug overlay.
            Rect itemArea = new Rect(currentX, currentY, columns.Sum(c => c.Width), maxTextHeight);

            if (DrawListToolTip != null)
            {
                string tooltipText = DrawListToolTip(i);
                if (tooltipText != String.Empty)
                {
                    ToolTipUI.SetToolTip(itemArea, tooltipText);
                }
            }

            // is it clicked?
            if (allowClicks && active && itemArea.Contains(GameUI.MousePosition) && GameUI.GetMouseButtonUp(0))
            {
                // The click sound plays for any click on an active row, even when no handler is
                // set. Clicking the selected row calls onItemUsed, clicking another row calls
                // onItemSelected, and either call ends the draw. With a null handler, drawing
                // continues.
                GameUI.Click();
                if (selectedItem == i)
                {
                    if (onItemUsed != null)
                    {
                        onItemUsed(inventory[i]);
                        return;
                    }
                }
                else
                {
                    if (onItemSelected != null)
                    {
                        onItemSelected(i);
                        return;
                    }
                }
            }

            // Colour priority: the selected row is yellow even if inactive, an active row under
            // the mouse is green, other active rows are white, and everything else is grey.
            if (selectedItem == i)
            {
                GUI.color = Color.yellow;
            }
            else if (allowClicks && active)
            {
                if (itemArea.Contains(GameUI.MousePosition))
                {
                    GUI.color = Color.green;
                }
                else
                {
                    GUI.color = Color.white;
                }
            }
            else
            {
                GUI.color = Color.gray;
            }
                
            foreach (var column in columns)
            {
                if (column.IsIconColumn)
                {
                    if (IconCallback != null)
                    {
                        var icon = IconCallback(column, inventory[i]);
                        if (icon != null)
                        {
                            // The icon is placed by CenterRect inside a box that is the column
                            // width by LineHeight, then moved to the cell's corner, so its
                            // position does not follow a taller row's height.
                            Rect bounds = GameUI.CenterRect(icon.Rect.width, icon.Rect.height, column.Width, LineHeight);
                            bounds.x += currentX;
                            bounds.y += currentY;
                            GUI.DrawTextureWithTexCoords(bounds, GameUI.Icons.Texture, icon.UvRect);
                        }
                    }
                }
                else
                {
                    Rect columnRect = new Rect(currentX, currentY, column.Width, maxTextHeight);
                    GameUI.Label(columnRect, Formatter(column, inventory[i]));
                }

                if (Instance.DebugShowItems)
                {
                    GUI.color = new Color(1f, 1f, 1, 0.25f);
                    GUI.Box(itemArea, string.Empty);
                    GUI.color = Color.white;
                }

                if (Instance.DebugShowColumns)
                {
                    GUI.color = new Color(1f, 1f, 1, 0.25f);
                    GUI.Box(new Rect(currentX, currentY, column.Width, maxTextHeight), string.Empty);
                    GUI.color = Color.white;
                }

                currentX += column.Width;
            }

            currentY += itemHeights[i];

            // Resets the tint so later rows and other GUI drawing start from white.
            GUI.color = Color.white; // reset color
        }


        if (hideScrollBar)
        {
            // A hidden scrollbar forces the list back to the top.
            firstItem = 0;
        }
        else
        {
            // The scrollbar fills the widened backdrop strip to the right of the full rect, is as
            // tall as the content area, and is limited to lastFirstItem as its highest start.
            int newTop = VerticalScrollbar(new Rect(baseAreaFull.xMax, baseArea.y, GameUIEx.ScrollBarWidth, baseArea.height), firstItem, lastFirstItem, maxItems);

            // Inactive lists still draw the scrollbar but ignore its result.
            if (allowClicks)
                firstItem = newTop;
        }

    }


    /// Copied straight from the Manual, but with minor changes. Should be replaceable with the GUILayout method, but
    /// I didn't figure out exactly how to leverage the theme instead of defining it, and I have to keep the GUI code working in the editor
    public static int VerticalScrollbar(Rect rect, int firstItem, int lastItem, int numVisible)
    {
        // Draws a scrollbar with the current skin's styles and returns the new first index. Each
        // index gets an equal slot of trackHeight / (lastItem + 1) pixels, and the thumb is one
        // slot tall, clamped between the thumb style's border-minus-overflow and the track height.
        // For example, a 100 px track with lastItem 4 gives 20 px slots, so firstItem 2 puts the
        // thumb 40 px down.
        GUIStyle VerticalScrollbarStyle = GUI.skin.verticalScrollbar;
        GUIStyle VerticalScrollbarThumbStyle = GUI.skin.verticalScrollbarThumb;
        GUIStyle VerticalScrollbarUpButton = GUI.skin.verticalScrollbarUpButton;
        GUIStyle VerticalScrollbarDownButton = GUI.skin.verticalScrollbarDownButton;

        // rect: the position of the complete scrollbar             
        Rect upButtonRect = new Rect(rect.x, rect.y, VerticalScrollbarUpButton.fixedWidth, VerticalScrollbarUpButton.fixedHeight);
        Rect downButtonRect = new Rect(rect.x, rect.yMax - VerticalScrollbarDownButton.fixedHeight, VerticalScrollbarDownButton.fixedWidth, VerticalScrollbarDownButton.fixedHeight);

        Rect sliderBackArea = new Rect(rect.x, upButtonRect.yMax, rect.width, rect.height - upButtonRect.height - downButtonRect.height);

        float thumbMargin = VerticalScrollbarThumbStyle.border.vertical - VerticalScrollbarThumbStyle.overflow.vertical;
        float trackHeight = (sliderBackArea.height - 4);
        float thumbWidth = (sliderBackArea.width - 2);
        float realThumbTravelHeight = trackHeight / (lastItem + 1);
        float thumbHeight = Mathf.Clamp(realThumbTravelHeight, thumbMargin, trackHeight);
        float thumbTravel = firstItem * realThumbTravelHeight;

        Rect thumbRect = new Rect(sliderBackArea.x, sliderBackArea.y + 1 + thumbTravel, thumbWidth, thumbHeight);

        // Up button pressed?
        if (GUI.Button(upButtonRect, string.Empty, VerticalScrollbarUpButton))
        {
            // The up and down buttons step by one and stay within 0 to lastItem.
            firstItem = Mathf.Max(0, firstItem - 1);
        }

        // Down button pressed?
        if (GUI.Button(downButtonRect, string.Empty, VerticalScrollbarDownButton))
        {
            firstItem = Mathf.Min(lastItem, firstItem + 1);
        }

        // Styles are only drawn during Repaint, as IMGUI requires; layout and input run in every
        // pass.
        if (Event.current.type == EventType.Repaint)
        {
            VerticalScrollbarStyle.Draw(sliderBackArea, false, true, true, false);
            VerticalScrollbarThumbStyle.Draw(thumbRect, false, true, true, true);
        }

        // A press or drag on the track outside the thumb jumps straight to the slot under the
        // mouse: 65 px down with 20 px slots gives index 3. The event is consumed so other
        // controls ignore it, and this result replaces any button step from the same pass.
        if (sliderBackArea.Contains(GameUI.MousePosition) && !thumbRect.Contains(GameUI.MousePosition))
        {
            if (Event.current.type == EventType.MouseDown || Event.current.type == EventType.MouseDrag)
            {
                Event.current.Use();

                float pos = GameUI.MousePosition.y - sliderBackArea.y;
                float clickedThumbLocation = pos / realThumbTravelHeight;
                return Mathf.Clamp((int)clickedThumbLocation, 0, lastItem);
            }
        }

        return firstItem;

    }

    /// <summary>
    /// Equippable items are coloured by modifier count: 1 is yellow, 2 is cyan, 3 or more is
    /// magenta, and 0 is uncoloured. With uniqueItems set, stackable items show BaseName instead of
    /// Name.
    /// </summary>
    public static string FormatItemName(Item item, bool uniqueItems)
    {
        string itemColorLeft = string.Empty;
        string itemColorRight = string.Empty;
        if (item is EquippableItem)
        {
            EquippableItem eitem = item as EquippableItem;
            if (eitem.Modifiers.Count == 1)
            {
                itemColorLeft = "<color=#ffff00ff>";
                itemColorRight = "</color>";
            }
            else if (eitem.Modifiers.Count == 2)
            {
                itemColorLeft = "<color=#00ffffff>";
                itemColorRight = "</color>";
            }
            else if (eitem.Modifiers.Count >= 3)
            {
                itemColorLeft = "<color=#ff00ffff>";
                itemColorRight = "</color>";
            }
        }

        string itemName = item.Name;
        if (uniqueItems && item.Stackable)
        {
            itemName = item.BaseName;
        }

        return itemColorLeft + itemName + itemColorRight;
    }

    /// <summary>
    /// Determines whether mousePos is in a header. If so, it returns the index of the column, or returns -1 otherwise.
    /// </summary>
    public static int GetHeaderIndex(Rect baseAreaFull, HeaderColumn[] columns, Vector2 mousePos)
    {
        RectOffset GuiBoxBorder = GUI.skin.box.border;
        Rect baseArea = GuiBoxBorder.Remove(baseAreaFull);

        if (mousePos.x < baseAreaFull.x || mousePos.x > baseAreaFull.xMax || mousePos.y < baseAreaFull.y || mousePos.y > baseAreaFull.yMax)
            return -1;

        float currentX = baseArea.x + Padding;

        for (int column = 0; column < columns.Count(); column++)
        {
            currentX += columns[column].Width;

            if (mousePos.x < currentX)
            {
                return column;
            }
        }

        return -1;

    }


    /// <summary>
    /// Builds lines in a fixed order: XP, Gold, Crystal, then one line per item, each ending with a
    /// newline. Amounts of 0 or less and null arguments are left out, so xp 50, Gold 10 and Crystal
    /// 0 give "50 XP\n10 Gold\n". Stackable items show their base name.
    /// </summary>
    public static string GetTreasureDescription(TownResources resources, List<Item> items, int xp)
    {
        string description = string.Empty;

        if (xp > 0)
        {
            description += xp + " XP\n";
        }

        if (resources != null)
        {
            description += (resources.Gold > 0 ? resources.Gold + " Gold\n" : string.Empty)
                + (resources.Crystal > 0 ? resources.Crystal + " Crystal\n" : string.Empty);
        }

        if (items != null)
        {
            foreach (var item in items)
            {
                description += FormatItemName(item,true) + "\n";
            }
        }

        return description;
    }

    [Flags]
    public enum ButtonStripOptions
    {
        Default= 0x00,
        Spread = 0x01,
    }

    public static void ButtonStrip(Rect baseAreaFull, IEnumerable<ButtonInfo> buttons, Action<ButtonInfo> onClick)
    {
        // Convenience overload that uses the Default options.
        ButtonStrip(baseAreaFull, buttons, onClick, ButtonStripOptions.Default);
    }

    public static void ButtonStrip(Rect baseAreaFull, IEnumerable<ButtonInfo> buttons, Action<ButtonInfo> onClick, ButtonStripOptions options)
    {
        
        RectOffset GuiBoxBorder = GUI.skin.box.border;

        Rect baseArea = GuiBoxBorder.Remove(baseAreaFull);
        GUI.Box(baseAreaFull, string.Empty);

        int buttonCount = buttons.Count();

        // Buttons are packed with ButtonSpacing gaps and centred in the content area. With width
        // 200, three 40 px buttons and 4 px spacing, the total is 128, so the strip starts 36 px
        // in.
        float marginWidth = ((buttonCount - 1) * GameUI.ButtonSpacing);
        float allButtonsWidth = (buttonCount * GameUI.ButtonWidth);
        float leftX = baseArea.x + ((baseArea.width - allButtonsWidth - marginWidth) / 2);
        float topY = baseArea.y + (baseArea.height - GameUI.ButtonHeight) / 2;

        float packedX = GameUI.ButtonWidth + GameUI.ButtonSpacing;

        foreach (var button in buttons)
        {
            if (GameUI.Button(leftX, topY, button))
            {
                // A null onClick is allowed; clicks are then ignored.
                if (onClick != null)
                    onClick(button);
            }

            leftX += packedX;

        }

    }


}
