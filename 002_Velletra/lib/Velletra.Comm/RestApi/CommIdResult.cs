namespace Velletra.Comm.Comm.RestApi
{
    /// <summary>The id of something the server made (room, object, asset).</summary>
    public class CommIdResult
    {
        public string _id;
    }
}
