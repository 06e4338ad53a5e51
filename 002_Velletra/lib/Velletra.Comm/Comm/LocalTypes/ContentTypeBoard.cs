namespace Velletra.Comm.Comm.LocalTypes
{
    /// <summary>
    /// A board: a flat surface that holds no library content of its own.
    /// </summary>
    public abstract class ContentTypeBoard : ContentTypeLive
    {
    }
}
