using System.Collections;
using UnityEngine;

namespace Assets.Scripts
{
    ///     Fades (and shows) specific game objects (including materials).
    public class ObjectFader : MonoBehaviour
    {
        /// <summary>
        /// Each FixedUpdate starts new coroutines, so every physics step moves the colour one
        /// FadeSpeed fraction closer to the target.
        /// </summary>
        public bool Fade;

        [Header("Configuration")] public bool FadeThisObject;
        public bool FadeChildObjects;
        public bool OnlyChildren;
        public float FadeSpeed;

        private void FixedUpdate()
        {
            if (Fade)
            {
                //If fade variable is true
                if (FadeChildObjects && OnlyChildren) //And only child objects are to be faded
                    StartCoroutine(FadeChildren()); //Fade all child objects
                else if (FadeThisObject && FadeChildObjects &&
                         !OnlyChildren) //(or) If object and child objects are to be faded
                {
                    StartCoroutine(FadeObject()); //Fade this object
                    StartCoroutine(FadeChildren()); //Fade all child objects
                }
                else if (FadeThisObject && !FadeChildObjects) //Or if only this object is to be faded
                    StartCoroutine(FadeObject());
            }
            else
            {
                //Otherwise the fade variable is false
                if (FadeChildObjects && !OnlyChildren) //If children are to be shown
                {
                    StartCoroutine(ShowObject()); //Show this object
                    StartCoroutine(ShowChildren()); //Show all child objects
                }
                else if (OnlyChildren) //Or if ONLY children are to be shown
                    StartCoroutine(ShowChildren()); //Show only child objects
                else
                    StartCoroutine(ShowObject()); //Otherwise show only this object
            }
        }

        private IEnumerator FadeObject()
        {
            // sharedMaterial is changed in place, so every renderer using this material fades with
            // it.
            Material mat = GetComponent<Renderer>().sharedMaterial; //Pull the material from the object
            mat.color = Color.Lerp(mat.color, new Color(1f, 1f, 1f, 0f), FadeSpeed); //Lerp throuh color changes
            // The blend mode switches half a second after the colour change; a fade that starts
            // opaque first moves alpha without transparency showing.
            yield return new WaitForSeconds(0.5f); //Lerp delay
            StandardShaderUtils.ChangeRenderMode(mat,
                StandardShaderUtils.BlendMode.Transparent); //change the render-mode of the material FROM opaque TO transparent
        }

        private IEnumerator ShowObject()
        {
            Material mat = GetComponent<Renderer>().sharedMaterial; //Pull the material from the object
            mat.color = Color.Lerp(mat.color, Color.white, FadeSpeed); //Lerp throuh color changes back to initial color
            yield return null;
            // Returns to opaque only once alpha is nearly 1, so a partly faded object keeps
            // blending.
            if (mat.color.a > 0.99)
                StandardShaderUtils.ChangeRenderMode(mat,
                    StandardShaderUtils.BlendMode
                        .Opaque); //change the rendermode of the material BACK to opaque to save resources
        }

        private IEnumerator FadeChildren()
        {
            foreach (Transform child in transform) //foreach child object
            {
                // Every child must have a Renderer, or GetComponent returns null and this throws.
                Material mat =
                    child.GetComponent<Renderer>()
                        .sharedMaterial; //Pull the material from every single child that has a material
                StandardShaderUtils.ChangeRenderMode(mat,
                    StandardShaderUtils.BlendMode
                        .Transparent); //change the render-mode of the material FROM opaque TO transparent
                mat.color = Color.Lerp(mat.color, new Color(1f, 1f, 1f, 0f), FadeSpeed); //Lerp throuh color changes
                yield return
                    null; //no delay is made, to create a walking color change from the first child to the last.
            }
        }

        private IEnumerator ShowChildren()
        {
            foreach (Transform child in transform) //foreach child object
            {
                Material mat =
                    child.GetComponent<Renderer>()
                        .sharedMaterial; //Pull the material from every single child that has a material
                mat.color = Color.Lerp(mat.color, Color.white,
                    FadeSpeed); //Lerp throuh color changes back to initial color

                // A child still below the alpha threshold does not yield, so the next child is
                // processed in the same frame.
                if (mat.color.a > 0.99) //Alpha value maximum minus margin of error
                {
                    StandardShaderUtils.ChangeRenderMode(mat,
                        StandardShaderUtils.BlendMode
                            .Opaque); //change the rendermode of the material BACK to opaque to save resources
                    yield return null; //no delay is made, to create a walking color change from the first child to the last.
                }
            }
        }
    }
}
