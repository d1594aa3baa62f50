/*
 * A base dialog component that holds the callbacks for completion and cancel.
 */
using System;
using UnityEngine;

public class UIDialog : MonoBehaviour
{
    public Action OnDone;
    public Action OnCancel;
}
