namespace Velletra.Comm.Prop.Gen
{
    /// <summary>A generator that adds something (such as the time its assignment was made) around another one.</summary>
    public interface IWrappedGenerator : IGenerator
    {
        IGenerator InternalGenerator { get; }
    }
}
