namespace Velletra.Base.ProcessSys
{
    /// <summary>
    /// A queue that runs process tasks a limited number at a time.
    /// </summary>
    public interface IProcessPipeline<T>
    {
    }
}
