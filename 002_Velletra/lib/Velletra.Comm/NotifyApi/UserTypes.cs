namespace Velletra.Comm.Comm.NotifyApi
{
    /// <summary>What kind of account a user is.</summary>
    public enum UserTypes
    {
        User_Member = 0,
        User_Guest,
        /// <summary>A program (bot, transcriber...) acting as a user.</summary>
        User_Extension,
    }
}
