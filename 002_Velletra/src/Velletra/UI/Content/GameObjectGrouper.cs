/*
 * Keeps named parent GameObjects in the scene hierarchy and reparents objects under them, creating
 * each parent on first use. Canvas groups are named after a CanvasGroupEnum value and sit under
 * one shared root object, while other groups are created at the scene root. Both methods share one
 * name-keyed dictionary, so a string group that matches an enum name reuses the same parent.
 */
using System.Collections.Generic;
using UnityEngine;

namespace Velletra.UI.Content
{
    public static class GameObjectGrouper
    {
        private static GameObject canvasGroupsParent;

        public static void AddCanvasToGroup(GameObject canvas, CanvasGroupEnum group)
        {
            // The shared root is made on the first canvas call and made again if it was destroyed,
            // because Unity's null check treats destroyed objects as null.
            if (canvasGroupsParent == null)
                canvasGroupsParent = new GameObject("-------Canvases-------");

            GameObject groupObj;
            if (GameObjectGroups.ContainsKey(group.ToString()) && GameObjectGroups[group.ToString()] != null)
            {
                groupObj = GameObjectGroups[group.ToString()];
            }
            else
            {
                groupObj = new GameObject(group.ToString());
                groupObj.transform.SetParent(canvasGroupsParent.transform);
                GameObjectGroups[group.ToString()] = groupObj;
            }

            //Send canvas to this parent go
            canvas.transform.SetParent(groupObj.transform);
        }
        
        public static void AddGameObjectToGroup(GameObject go, string group)
        {
            GameObject groupObj;
            if (GameObjectGroups.TryGetValue(group, out var obj) && obj != null)
                groupObj = obj;
            else
            {
                groupObj = new GameObject(group);
                GameObjectGroups[group] = groupObj;
            }

            go.transform.SetParent(groupObj.transform);
        }
        
        public enum CanvasGroupEnum
        {
            ScreenSpaceCanvases,
            SpatialCanvases,
            WorldSpaceCanvases,
        }
        
        /// <summary>
        /// Static entries are kept even after a group object is destroyed; the next use of that
        /// name makes a new group object.
        /// </summary>
        private static readonly Dictionary<string, GameObject> GameObjectGroups = new();
    }
}
