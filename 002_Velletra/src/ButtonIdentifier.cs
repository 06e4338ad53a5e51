/*
 * Identifies an input source as a pressable button, a voice action, a Unity KeyCode or a typed
 * character, each tagged with a ButtonCategory. Each subclass builds Equals and GetHashCode from
 * its identifying value alone. So identifiers that differ only in Category compare equal and share
 * a dictionary slot. The IsKey overloads test the subclass and the value in one call without
 * casting.
 */
using Velletra.Base.Settings;
using System;
using UnityEngine;

public abstract class ButtonIdentifier
{
    public enum ButtonCategory { Execute, SecondaryExecute, Other, None }

    public Boolean IsKeyCode              => this is KeyCodeIdentifier;
    public Boolean IsCharPress            => this is CharPressIdentifier;

    public bool IsCategory(ButtonCategory category)
    {
        return Category == category;
    }

    /// <summary>
    /// Returns false rather than throwing when this identifier belongs to another subclass; the
    /// same holds for every IsKey overload.
    /// </summary>
    public bool IsKey(ButtonPressIdentifier.PressableButtons butt)
    {
        return this is ButtonPressIdentifier && ((ButtonPressIdentifier)this).PressButton == butt;
    }

    public bool IsKey(KeyCode key)
    {
        return this is KeyCodeIdentifier && ((KeyCodeIdentifier)this).PressKey == key;
    }

    public bool IsKey(VoiceExecuteIdentifier.VoiceActions key)
    {
        return this is VoiceExecuteIdentifier && ((VoiceExecuteIdentifier)this).ExecutedVoiceCommand == key;
    }
    public bool IsKey(Char c)
    {
        return this is CharPressIdentifier && ((CharPressIdentifier)this).Char == c;
    }

    /// <summary>
    /// Public and mutable, and set by the subclass constructors. CharPressIdentifier never sets it,
    /// so its Category is Execute, the enum's first member and default value.
    /// </summary>
    public ButtonCategory Category;
}

public class ButtonPressIdentifier : ButtonIdentifier
{
    public enum PressableButtons { Trigger, AppMenu, DPadPress, DPadTouch, LeftMouse, LeftDoubleClick, RightMouse, MiddleMouse, MouseScroll, Jerk, SnapDown,
        OneFingerTouch, OneFingerDoubleTap, OneFingerTripleTap, OneFingerLongTap, TwoFingerTouch, ThreeFingerTouch, FourFingerTouch, PenTap, Grip }
    
    public readonly PressableButtons         PressButton;

    public ButtonPressIdentifier(PressableButtons butt, ButtonCategory cat = ButtonCategory.Other)
    {
        PressButton = butt;
        Category = cat;
    }

    /// <summary>
    /// Category is ignored, so OneFingerTouch tagged Execute equals OneFingerTouch tagged Other.
    /// The exact GetType check keeps derived or other identifier types unequal.
    /// </summary>
    public override bool Equals(object obj)
    {
        if (obj == null || this.GetType() != obj.GetType())
        {
            return false;
        }
        else
        {
            return ((ButtonPressIdentifier)obj).PressButton == PressButton;
        }
    }

    public override int GetHashCode()
    {
        int hash = 27;
        // Example: a button whose int value is 3 hashes to 13 * 27 + 3 = 354, since an int-backed
        // enum hashes to its value.
        hash = 13 * hash + PressButton.GetHashCode();
        return hash;
    }

    /// <summary>
    /// Prints only the button, without the category the KeyCode and char identifiers include.
    /// </summary>
    public override string ToString() => String.Format("{0}", PressButton);
}

public class VoiceExecuteIdentifier : ButtonIdentifier
{
    public enum VoiceActions { VoiceUndo, VoiceRedo, VoiceBlack, VoiceRed, VoiceBlue, VoiceCyan, VoiceYellow, VoiceOrange, VoicePurple, VoiceGreen, VoiceGray, VoiceFuchsia, VoiceCoral, VoiceMagenta,  
    VoiceSmall, VoiceMedium, VoiceLarge, VoiceJumbo, VoiceRectangle,  VoiceLine, VoiceOval, VoiceDiamond, VoiceArrow, Voice3Ddraw, VoiceDraw, VoiceGrid,   VoiceEraser,  VoiceWhiteboard,  VoicePaintRack, VoiceCuttingPlane,  VoiceStreamBoard,
    VoiceUsersBoard,  ExitToDefaultMode,  VoiceExecAnimation, VoiceClearObject, VoiceResetParts, VoiceResetMaterials, VoiceScaleUp, VoiceScaleDown, VoiceRotateX, VoiceRotateY, VoiceRotateZ,
    VoiceNextPage, VoicePrevPage, VoicePlay, VoicePause, VoiceTurnOnFrame, VoiceTurnOffFrame, PingTarget }
    
    public readonly VoiceActions         ExecutedVoiceCommand;

    public VoiceExecuteIdentifier(VoiceActions butt, ButtonCategory cat = ButtonCategory.Other)
    {
        ExecutedVoiceCommand = butt;
        Category = cat;       
    }

    public override bool Equals(object obj)
    {
        if (obj == null || this.GetType() != obj.GetType())
        {            
            return false;
        }
        else
        {
            // Like ButtonPressIdentifier, only the voice action counts; Category plays no part in
            // equality or hashing.
            return ((VoiceExecuteIdentifier)obj).ExecutedVoiceCommand == ExecutedVoiceCommand;
        }
    }

    public override int GetHashCode()
    {
        int hash = 27;
        hash = 13 * hash + ExecutedVoiceCommand.GetHashCode();
        return hash;
    }

    public override string ToString() => String.Format("{0}", ExecutedVoiceCommand);
}

public class KeyCodeIdentifier : ButtonIdentifier
{
    public readonly KeyCode               PressKey;

    public KeyCodeIdentifier(KeyCode key, ButtonCategory cat = ButtonCategory.Other)
    {
        PressKey = key;
        Category = cat;
    }

    public override bool Equals(object obj)
    {
        if (obj == null || this.GetType() != obj.GetType())
        {
            return false;
        }
        else
        {
            return ((KeyCodeIdentifier)obj).PressKey == PressKey;
        }
    }

    public override int GetHashCode()
    {
        int hash = 27;
        hash = 13 * hash + PressKey.GetHashCode();
        return hash;
    }

    public override string ToString() => string.Format("KeyCode: {0}, {1}", PressKey, Category);
}

public class CharPressIdentifier : ButtonIdentifier
{
    public readonly Char               Char;

    public CharPressIdentifier(Char c) { Char = c; }

    /// <summary>
    /// Uses an is pattern rather than an exact type check, so a subclass instance with the same
    /// character would compare equal.
    /// </summary>
    public override bool Equals(object obj) { return obj is CharPressIdentifier o && Char == o.Char; }
    public override int GetHashCode() { return 1659141317 + Char.GetHashCode(); }
    public override string ToString() => string.Format("CharPress: {0}, {1}", Char, Category);
}
