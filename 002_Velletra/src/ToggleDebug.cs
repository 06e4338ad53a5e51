/*
 * In dev or stage builds, or with verbose logging on, lets a four-finger tap or F7 switch an
 * on-screen log console. The console is a ReporterGUI added to or destroyed on this object.
 */
using Velletra.Base.Core;
using Velletra.EngineConnector;
using UnityEngine;

public class ToggleDebug : MonoBehaviour
{
    private int count;
    // Update is called once per frame
    void Update()
    {
        if (AppInfo.DevOrStageBuild || SystemSettings.EnableVerboseLogging)
        {
            if (IsValid4FingerTouch())
            {
                // Taps step through a three-stage cycle. The first hides the screen-space menus,
                // the second opens the console, and the third closes it, restores the menus and
                // resets count to 0.
                switch (count)
                {
                    case 0:
                        SetMenusVisibility(false);
                        count++;
                        break;
                    case 1:
                        ToggleConsole();
                        count++;
                        break;
                    case 2:
                        ToggleConsole();
                        SetMenusVisibility(true);
                        count = 0;
                        break;
                    default:
                        break;
                }
            }
            else if (IsValidFunctionKey())
            {
                // F7 toggles the console only and leaves count unchanged.
                ToggleConsole();
            }
        }
    }

    private static void SetMenusVisibility(bool state)
    {
        // Outside a room the menu setting is left as it is.
        if (Singletons.GlobalDataContainer().Get<SessionStateData>().InRoom)
        {
            UserSettings.Instance.ScreenspaceMenusVisible.Value = state;
        }
    }

    private void ToggleConsole()
    {
        if (gameObject.GetComponent<ReporterGUI>() == null)
        {
            gameObject.AddComponent<ReporterGUI>();
        }
        else
        {
            Destroy(gameObject.GetComponent<ReporterGUI>());
        }
    }

    private static bool IsValidFunctionKey()
    {
        return Input.GetKeyDown(KeyCode.F7);
    }

    private static bool IsValid4FingerTouch()
    {
        // True only on the frame when the fourth of exactly four touches begins.
        return Input.touches.Length == 4 && Input.touches[3].phase == TouchPhase.Began;
    }
}
