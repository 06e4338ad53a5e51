using Velletra.Comm.Comm.NotifyApi;

namespace Velletra.UI
{
    /// <summary>
    /// One user suggested for a user field.
    /// </summary>
    public class AutocompleteUserOption
    {
        public INotifyDataUser User;

        /// <summary>
        /// Position in the dropdown list, set when the list is shown.
        /// </summary>
        public int Index;

        public AutocompleteUserOption(INotifyDataUser user)
        {
            User = user;
        }
    }
}
