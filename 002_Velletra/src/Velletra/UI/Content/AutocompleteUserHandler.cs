/*
 * Supplies ranked user suggestions for the autocomplete binding and tracks which users have been
 * picked. Awake registers AutocompleteUsersFunc under "Autocomplete" and subscribes UserSelected
 * to the serialized handler's OnUserSelected, unsubscribing when this object is destroyed.
 * Suggestions come from AllUsers (replaced by Setup), minus anyone whose Id is already in
 * SelectedUsers, scored by RankUser and capped at ten. A chosen user is appended to SelectedUsers
 * and then re-raised through OnUserSelected.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using Velletra.Base.Settings;
using Velletra.Comm.Comm.NotifyApi;
using Velletra.EngineConnector;
using UnityEngine;

namespace Velletra.UI.Content
{
    public abstract class AutocompleteUserHandler : MenuBindingsAttachment
    {
        public readonly NotifyList<INotifyDataUser> SelectedUsers = new NotifyList<INotifyDataUser>();
        protected NotifyList<INotifyDataUser> AllUsers = new NotifyList<INotifyDataUser>();

        [SerializeField] protected VelletraAutocompleteUserHandler autocompleteUserHandler;

        /// <summary>
        /// True when the nearest parent Canvas renders in world space; false when there is no such
        /// Canvas.
        /// </summary>
        protected bool isSpatial;

        public bool HasSelectedUsers => SelectedUsers.Count > 0;

        public event Action<INotifyDataUser> OnUserSelected;

        /// <summary>
        /// Stores the caller's list itself rather than a copy, so later changes to that list show
        /// up in suggestions.
        /// </summary>
        public void Setup(NotifyList<INotifyDataUser> allUsers)
        {
            AllUsers = allUsers;
        }

        protected virtual void Awake()
        {
            isSpatial = HelperFunctions.GetComponentInAllParents<Canvas>(gameObject)?.renderMode ==
                        RenderMode.WorldSpace;

            autocompleteUsersFuncs["Autocomplete"] = AutocompleteUsersFunc;
            autocompleteUserHandler.OnUserSelected += UserSelected;

            // Removing the subscription on destroy keeps the serialized handler from calling into
            // a destroyed component.
            this.ExecOnDestroy(() => { autocompleteUserHandler.OnUserSelected -= UserSelected; });
        }

        public void RemoveUserFromSelection(INotifyDataUser user)
        {
            SelectedUsers.Remove(user);
        }

        protected virtual void UserSelected(INotifyDataUser user)
        {
            SelectedUsers.Add(user);
            OnUserSelected?.Invoke(user);
        }

        private List<AutocompleteUserOption> AutocompleteUsersFunc(string searchString)
        {
            var options = new List<AutocompleteUserOption>();

            // An empty search returns no suggestions instead of listing every user.
            if (searchString.Length == 0)
                return options;

            // Users are matched by Id against the selection, so an already chosen user is never
            // offered twice; users scoring 0 are dropped, and the rest are taken best first, at
            // most ten.
            foreach (var oldNotifyDataUser in (from u in AllUsers
                where SelectedUsers.All(u2 => u.Id != u2.Id)
                select new { User = u, Rank = RankUser(u, searchString) }
                into r
                where r.Rank > 0
                orderby r.Rank descending
                select r.User).Take(10).ToList())
            {
                options.Add(new AutocompleteUserOption(oldNotifyDataUser));
            }

            return options;
        }

        /// <summary>
        /// Sums fixed points per match: 10 for a prefix or email hit, 3 for a substring hit. For
        /// example, input "ab" with display name "Ab Cd", first name "Ab", last name "Cd" and an
        /// email without "ab" scores 3+10+10+10+3 = 36.
        /// </summary>
        private static int RankUser(INotifyDataUser user, string inputString)
        {
            if (string.IsNullOrEmpty(inputString))
                return 0;

            inputString = inputString.ToLowerInvariant();

            var rank = 0;

            // With screen names as identifiers, only the public identifier is scored, so its
            // maximum is 13; otherwise display name, first name, full name and email all count.
            if (AppInfo.useScreenNameAsUserIdent)
            {
                if (user.ResolvePublicIdentifier().ToLowerInvariant().Contains(inputString))
                    rank += 3;

                if (user.ResolvePublicIdentifier().ToLowerInvariant().StartsWith(inputString))
                    rank += 10;
            }
            else
            {
                if (user.ResolveDisplayName().ToLowerInvariant().Contains(inputString))
                    rank += 3;

                if (user.ResolveDisplayName().ToLowerInvariant().StartsWith(inputString))
                    rank += 10;

                if (user.FirstName.Value.ToLowerInvariant().StartsWith(inputString))
                    rank += 10;

                if ($"{user.FirstName} {user.LastName}".ToLowerInvariant().StartsWith(inputString))
                    rank += 10;

                if ($"{user.FirstName} {user.LastName}".ToLowerInvariant().Contains(inputString))
                    rank += 3;

                if (user.Email.ToLowerInvariant().Contains(inputString))
                    rank += 10;
            }

            return rank;
        }
    }
}
