/*
 * Show builds the Alert view inactive, sets its text and callback, then pushes it. OnClickOk pops
 * the popup before calling onClose, so the callback runs after the popup is destroyed.
 */
using UnityEngine;
using System;

/// <summary>
/// A message with an Ok button.
/// </summary>
public class Alert : Popup
{
    public enum Type
    {
        Ok
    }

    public UILabel text;
    private Action onClose;

    public static void Show(string text, Type type, Action onClose = null)
    {
        Alert alert = MonoSingleton<PopupSystem>.instance.CreatePopup<Alert>("Alert");
        alert.text.text = text;
        alert.onClose = onClose;
        MonoSingleton<PopupSystem>.instance.Push(alert);
    }

    private void OnClickOk()
    {
        DoBack();
        if (onClose != null)
        {
            onClose();
        }
    }
}
