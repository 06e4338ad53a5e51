/*
 * Serializable UI element entry holding an id, display text and a hide flag, shown by default.
 */
using System;
using Velletra.Base.Collections;

[Serializable]
public class UiElementDisplayInfo {
    public string Id;
    public string Text;
    public bool Hide = false;
}
