/*
 * Parents UI dialogs into one of six fixed anchor transforms and keeps at most one tracked dialog
 * id per anchor. TryAddToContainer first records the new id for its anchor through
 * HandleNewDialog. HandleNewDialog closes whatever dialog id was already stored there, using the
 * screen dialog system. TryAddToContainer then reparents the object, sets a matching pivot and
 * resets its local scale and position.
 */
using System.Collections.Generic;
using Velletra.EngineConnector;
using UnityEngine;

namespace Velletra.UI.Content
{
    public class CanvasContainers : MonoBehaviour
    {
        [SerializeField] Transform topCenter;
        [SerializeField] Transform topLeft;
        [SerializeField] Transform topRight;
        [SerializeField] Transform bottomCenter;
        [SerializeField] Transform bottomLeft;
        [SerializeField] Transform middleCenter;

        /// <summary>
        /// Helps ensure that there is only one dialog in each container at a time
        /// </summary>
        private readonly Dictionary<ContainerEnum, string> dict = new Dictionary<ContainerEnum, string>();
        
        public enum ContainerEnum
        {
            TopCenter,
            TopLeft,
            TopRight,
            BottomCenter,
            BottomLeft,
            MiddleCenter,
        }
        
        /// <summary>
        /// The id passed here is what a later call for the same container closes, so it must be the
        /// id the screen dialog system knows this dialog by. A container value outside the six
        /// cases leaves the parent and pivot unchanged, but scale and position are still reset.
        /// </summary>
        public void TryAddToContainer(GameObject go, string id, ContainerEnum container)
        {
            // The cast throws if the object's transform is not a RectTransform, so only UI objects
            // can be placed here.
            var rect = (RectTransform)go.transform;
            switch (container)
            {
                case ContainerEnum.TopCenter:
                    HandleNewDialog(id, ContainerEnum.TopCenter);
                    rect.SetParent(topCenter);
                    HelperFunctions.SetPivot(rect, HelperFunctions.PivotEnum.TopCenter);
                    break;
                case ContainerEnum.TopLeft:
                    HandleNewDialog(id, ContainerEnum.TopLeft);
                    rect.SetParent(topLeft);
                    HelperFunctions.SetPivot(rect, HelperFunctions.PivotEnum.TopLeft);
                    break;
                case ContainerEnum.TopRight:
                    HandleNewDialog(id, ContainerEnum.TopRight);
                    rect.SetParent(topRight);
                    HelperFunctions.SetPivot(rect, HelperFunctions.PivotEnum.TopRight);
                    break;
                case ContainerEnum.BottomCenter:
                    HandleNewDialog(id, ContainerEnum.BottomCenter);
                    rect.SetParent(bottomCenter);
                    HelperFunctions.SetPivot(rect, HelperFunctions.PivotEnum.BottomCenter);
                    break;
                case ContainerEnum.BottomLeft:
                    HandleNewDialog(id, ContainerEnum.BottomLeft);
                    rect.SetParent(bottomLeft);
                    HelperFunctions.SetPivot(rect, HelperFunctions.PivotEnum.BottomLeft);
                    break;
                case ContainerEnum.MiddleCenter:
                    HandleNewDialog(id, ContainerEnum.MiddleCenter);
                    rect.SetParent(middleCenter);
                    HelperFunctions.SetPivot(rect, HelperFunctions.PivotEnum.MiddleCenter);
                    break;
            }

            // Reset after reparenting so the dialog sits exactly on the anchor point at unit size,
            // whatever scale and offset it had under its previous parent.
            rect.localScale = Vector3.one;
            rect.localPosition = Vector3.zero;
        }

        private void HandleNewDialog(string newId, ContainerEnum loc)
        {
            if (dict.ContainsKey(loc))
            {
                ScreenUi_Dialogs.Dialogs.CloseDialogById(dict[loc]);
                dict.Remove(loc);
            }
            
            // Dictionary.Add throws ArgumentException on an existing key, which is why any old
            // entry for this anchor is removed first.
            dict.Add(loc, newId);
        }
    }
}
