/*
 * A file picker dialog. Start loads the files in FilePath that match FileFilter, and OnGUI draws
 * the title, a message, the file list and Cancel/OK buttons. The selection is kept as an index
 * into Files, which SelectedFile reads. Using a list entry or pressing OK calls OnDone, and Cancel
 * calls OnCancel; each then destroys the dialog.
 */
using System;
using System.IO;
using System.Linq;
using System.Collections.Generic;
using UnityEngine;


public class FileListUI : UIDialog
{
    public Rect TitleRect;
    public Rect ListRect;
    public Rect MessageRect;
    public Rect ButtonRect;
    public string Title;
    public string Message;
    public List<string> Files;
    public string FilePath;
    public string FileFilter = "*.*";

    private HeaderColumn[] m_columns;
    private int m_firstFile;
    /// <summary>
    /// -1 means nothing is selected, and SelectedFile then returns an empty string.
    /// </summary>
    private int m_selectedFile = -1;

    public string SelectedFile
    {
        get
        {
            return (m_selectedFile == -1) ? string.Empty : Files[m_selectedFile];
        }
    }

    protected void Start()
    {
        // A single column as wide as the list, with its header hidden. ListRect must be set before
        // Start runs, because its width is copied here.
        m_columns = new HeaderColumn[]
        {
            new HeaderColumn
            {
                Name = "File",
                HideName = true,
                Width = ListRect.width
            }
        };

        // Directory.GetFiles returns full paths, and the list shows only the file names through
        // Path.GetFileName.
        Files = Directory.GetFiles(FilePath, FileFilter).ToList();
    }

    protected virtual void OnGUI()
    {
        GUI.depth = -5;

        GameUI.Setup();

        GUI.Box(TitleRect, string.Empty);
        GameUI.Label(TitleRect.x + TitleRect.width * 0.5f, TitleRect.y + 2f, Title, TextAlignment.Center);

        GUI.Box(MessageRect, string.Empty);
        GameUI.Label(MessageRect.x + MessageRect.width * 0.5f, MessageRect.y + 2f, Message, TextAlignment.Center);

        GameUIEx.DrawList(GameUIEx.ListOptions.Default, ListRect, m_columns, (column, file) =>
            {
                return Path.GetFileName(file);
            }, null, Files, ref m_firstFile, m_selectedFile, null, (selected) =>
                {
                    m_selectedFile = selected;
                }, (file) => { return true; }, (used) =>
                {
                    // Maps the used entry back to its index, so SelectedFile already returns it
                    // when OnDone runs.
                    m_selectedFile = Files.IndexOf(used);
                    if (null != OnDone)
                    {
                        OnDone();
                    }
                    Destroy(gameObject);
                }
        );
        
        GUI.Box(ButtonRect, string.Empty);
        float x = ButtonRect.x + ButtonRect.width / 2f;
        // Centres the Cancel/OK pair by subtracting half their combined size. With a button width
        // of 80 and a spacing of 8, that is 84.
        x -= (2f * GameUI.ButtonWidth + GameUI.ButtonSpacing) / 2f;
        float y = ButtonRect.y + (ButtonRect.height - GameUI.ButtonHeight) * 0.5f;

        if (GameUI.Button(x, y, GameUI.CancelButton))
        {
            if (null != OnCancel)
            {
                OnCancel();
            }
            Destroy(gameObject);
            return;
        }

        x += GameUI.ButtonWidth + GameUI.ButtonSpacing;
        if (GameUI.Button(x, y, GameUI.OkButton))
        {
            if (null != OnDone)
            {
                OnDone();
            }
            Destroy(gameObject);
            return;
        }
    }

}
