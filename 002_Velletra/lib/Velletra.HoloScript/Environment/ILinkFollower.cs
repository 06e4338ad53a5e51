namespace Velletra.HoloScript.Environment
{
    /// <summary>
    /// Follows the links a script opens: web pages, and other spaces (after asking the user).
    /// </summary>
    public interface ILinkFollower
    {
        void OpenSystemUrl(string url);

        /// <summary>Offers to move to space <paramref name="spaceId"/>; "{name}" in the prompt becomes the space's name.</summary>
        void ChangeOpenedSpace(string spaceId, string promptMsg);
    }
}
