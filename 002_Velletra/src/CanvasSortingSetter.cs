/*
 * Shared canvas sort-order numbers: a selected dropdown sits one above its default level, and
 * context menus sit just below the highest.
 */
using UnityEngine;

public static class CanvasSortingSetter
{
    public static int DefaultDropdownLevelVr = 100;
    public static int SelectedDropdownSortLevelVr = DefaultDropdownLevelVr + 1;

    public static int DefaultDropdownLevelDesktop = 0;
    public static int SelectedDropdownSortLevelDesktop = DefaultDropdownLevelDesktop + 1;

    public static int BottomLeftContainerLevel = 9997;

    public static int ContextMenuLevel = 9999;

    public static int HighestLevel = 10000;
}
