/*
 * Wraps one scene GameObject as a selection whose object is set only at construction.
 */
using UnityEngine;

namespace Assets.Scripts.Misc
{
    public class GameObjectSelection : ISingularSelection
    {
        public GameObject Object { get; private set; }

        public GameObjectSelection(GameObject ob) => Object = ob;
    }
}
