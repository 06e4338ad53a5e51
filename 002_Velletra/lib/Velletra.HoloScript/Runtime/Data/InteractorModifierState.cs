namespace Velletra.HoloScript.Runtime.Data
{
    /// <summary>
    /// The modifier keys held during an interaction.
    /// </summary>
    public class InteractorModifierState
    {
        public bool altDown;
        public bool ctrlDown;
        public bool shiftDown;
    }
}
