/*
 * Shows loading progress as text, a fill value and a cube over the loading model. Setup binds the
 * percent and message and follows percent changes into the cube's material. OnDestroy removes that
 * handler, so Setup must run before the object is destroyed. SetBounds places and sizes the cube
 * to a bounding box, and Update adjusts this object's own scale.
 */
using Velletra.Base.Math;
using Velletra.Base.Settings;
using Velletra.EngineConnector;
using UnityEngine;

namespace Velletra.UI.Content
{
    public class ProgressDisplay : MenuBindingsAttachment
    {
        [SerializeField] private GameObject progressCube;

        IReadonlySetting<float> percent;

        /// <param name="percent"> A float value between 0 and 1</param>
        public void Setup(IReadonlySetting<float> percent, IReadonlySetting<string> text)
        {
            this.percent = percent;
            // Formats with no decimals, so 0.456 shows "46%".
            strings["ProgressText"] = percent.Translating(p => string.Format("{0:f0}%", 100f * p));
            strings["CurrMessage"] = text;
            floats["CurrFill"] = percent;
            percent.ChangedEvent += UpdateLoadingCube;
        }

        private void OnDestroy()
        {
            base.OnDestroy();

            // Assumes Setup ran; percent is null until then.
            percent.ChangedEvent -= UpdateLoadingCube;
        }

        private void UpdateLoadingCube(float newValue, float oldValue)
        {
            var cubeRenderer = progressCube.GetComponent<MeshRenderer>();
            
            // Writes the new fill into the shader's "_Fill" property on each change.
            cubeRenderer.material.SetFloat("_Fill", newValue);
            
            // Phones and tablets also hand the renderer to StoreMobileReference on every change.
            if (DeviceInfo.Info.DeviceType == ClientDeviceTypeEnum.Phone || DeviceInfo.Info.DeviceType == ClientDeviceTypeEnum.Tablet)
            {
                StoreMobileReference.AddInProgressDisplay(cubeRenderer);
            }
        }

        private void Update()
        {
            var parentScale = transform.lossyScale;
            
            // When the world x scale is neither 1 nor 0, the local scale is set to one over the
            // parent's local x scale.
            if (!parentScale.x.Equals(1f))
            {
                parentScale = transform.lossyScale;
                if (!parentScale.x.Equals(0f))
                {
                    transform.localScale = Vector3.one / transform.parent.localScale.x;
                }
            }
        }

        public void SetBounds(AxisAlignedBoundingBox bounds)
        {
            // A missing or destroyed cube leaves nothing to place.
            if (progressCube.NullOrDestroyed())
            {
                return;
            }
            
            // Null or inverted bounds hide the cube instead of sizing it.
            if (bounds == null || bounds.IsInverted())
            {
                progressCube.gameObject.SetActive(false);
                return;
            }
            
            progressCube.gameObject.SetActive(true);
            
            // Box size is max minus min, so min (0,0,0) and max (2,1,4) scale the cube to (2,1,4).
            var modelBoundsSize = bounds.max - bounds.min;

            progressCube.transform.localPosition = bounds.GetCenter().ToVec3();
            progressCube.transform.localScale = modelBoundsSize.ToVec3();
        }
    }
}
