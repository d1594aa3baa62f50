/*
 * Base class for battle menus that draw their items through GameUIEx.DrawList. Subclasses supply
 * the column text, the icons, which items can be selected and what a header click does. A used
 * item is passed on to OnUsed.
 */
using System;
using System.Collections.Generic;
using UnityEngine;

public abstract class BattleMenuUI<T> : UIDialog
{
    public Creature Executor;
    public HeaderColumn[] Columns;
    public Rect ListRect;
    public int SelectedItem = -1;
    public Action<T> OnUsed;

    protected List<T> m_items = new List<T>();

    /// <summary>
    /// DrawList takes this by ref, so its value carries over between GUI passes.
    /// </summary>
    private int m_firstItem;

    protected void Start()
    {
    }

    protected virtual void OnGUI()
    {
        GameUI.Setup();
        GameUIEx.DrawList<T>(GameUIEx.ListOptions.Default, ListRect, Columns, FormatColumn, GetIcon, m_items, ref m_firstItem,
            SelectedItem, OnColumnSelected, i => SelectedItem = i, CanSelect, ItemUsed);
    }

    protected abstract bool CanSelect(T item);

    protected abstract void OnColumnSelected(HeaderColumn column);

    protected abstract string FormatColumn(HeaderColumn column, T item);

    protected abstract TextureAtlasEntry GetIcon(HeaderColumn column, T item);

    protected void ItemUsed(T item)
    {
        if (OnUsed != null)
        {
            OnUsed(item);
        }
    }
}
