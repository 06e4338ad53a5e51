namespace Assets.ObjectControllers
{
    /// <summary>
    /// A component of loaded content that finishes its own setup once the content is built, and
    /// tears it down again before the content is unloaded.
    /// </summary>
    public interface IContentPostLoadSetup
    {
        void ContentPostLoadSetup();

        void Shutdown();
    }
}
