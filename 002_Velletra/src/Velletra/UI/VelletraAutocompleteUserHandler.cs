/*
 * Drives user autocomplete for an input field. When the field is selected or its text changes,
 * every user is ranked against the text and up to eight options are handed to a shared
 * screen-space or world-space dropdown, chosen by the parent canvas's render mode. Picking an
 * option adds the user to SelectedUsers and raises OnUserSelected. Each frame, while the field is
 * selected, Update routes arrow, Return and Tab keys to the dropdown bindings. It closes the
 * dropdown when focus leaves both the field and the dropdown, and calls a subclass hook when typed
 * text finds no real matches. AllUsers must be set through Setup or SetupViaNotify before typing,
 * because ranking reads it.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using Velletra.Base.Settings;
using Velletra.Comm.Comm.NotifyApi;
using Velletra.EngineConnector;
using Velletra.UI.Content;
using TMPro;
using UnityEngine;
using UnityEngine.EventSystems;
using UnityEngine.UI;

namespace Velletra.UI
{
    /// <summary>
    /// Subclasses may override the hooks and UserSelected. An Awake override that skips base.Awake
    /// leaves the field without listeners and the generator unset.
    /// </summary>
    public abstract class VelletraAutocompleteUserHandler : MenuBindingsAttachment
    {
        //Current selected
        public NotifyList<INotifyDataUser> SelectedUsers = new();

        //Ui element
        [SerializeField] protected VelletraInputField InputField;
        /// <summary>
        /// If left unset, Awake falls back to the input field's own RectTransform. It is passed to
        /// the dropdown on every show.
        /// </summary>
        [SerializeField] private RectTransform targetRectTransform;
        
        //Users
        protected IReadonlyNotifyList<INotifyDataUser> AllUsers;
        
        // Autocomplete fields
        private List<AutocompleteUserOption> options = new();
        /// <summary>
        /// Assigned in Awake to AutocompleteUsersFunc. It maps the current text to the option list.
        /// </summary>
        private Func<string, List<AutocompleteUserOption>> autofillGenerator;
        /// <summary>
        /// Reassigned on every show from whichever dropdown singleton is active. It stays null
        /// until the first show, and the keyboard path only reaches it once options exist.
        /// </summary>
        private AutoCompleteUsersDropdownBindings DropdownBindings { get; set; }
        /// <summary>
        /// Copied into the dropdown's header each time the dropdown is shown.
        /// </summary>
        public Setting<string> AutocompleteOptionalHeader = new();
        /// <summary>
        /// True unless the nearest parent canvas renders in WorldSpace. It picks which dropdown
        /// singleton is used.
        /// </summary>
        protected bool IsScreen;
        /// <summary>
        /// Kept alongside the DisposeOnDestroy registration made in SetupViaNotify.
        /// </summary>
        private IDisposable notifyMapper;
        /// <summary>
        /// Set on select and cleared on deselect. It gates the keyboard handling in
        /// HandleAutocompleteOptionsOnlyActions.
        /// </summary>
        private bool selected;

        //Called by menu bindings
        public void Setup(IReadonlyNotifyList<INotifyDataUser> allUsers)
        {
            AllUsers = allUsers;
        }

        public void SetupViaNotify()
        {
            // Builds a list view of the users dictionary, taking each value and sorting by display
            // name with the culture-sensitive string.Compare.
            var notifyMapper = new NotifyDictionaryListMapper<string, INotifyDataUser, INotifyDataUser>(
                Singletons.NotifyController().Notify.UsersSystem.UsersInfo,
                (k, v) => v,
                (a, b) => string.Compare(a.ResolveDisplayName(), b.ResolveDisplayName()));

            this.notifyMapper = notifyMapper;
            notifyMapper.DisposeOnDestroy(this);

            // AllUsers follows the mapper's live result, so users added later become searchable.
            AllUsers = notifyMapper.Result;
        }

        /// <summary>
        /// Remove a user from the selection
        /// </summary>
        /// <param name="user">user to remove from selection</param>
        public void RemoveUserFromSelection(INotifyDataUser user)
        {
            // Once removed, the user can be suggested again, because the generator only excludes
            // selected users by Id.
            SelectedUsers.Remove(user);
        }

        protected virtual void Awake()
        {
            autofillGenerator = AutocompleteUsersFunc;
            // Only a WorldSpace canvas counts as spatial; overlay and camera canvases both count
            // as screen.
            IsScreen = !(gameObject.GetComponentInAllParents<Canvas>().renderMode == RenderMode.WorldSpace);

            if (targetRectTransform == null)
            {
                targetRectTransform = InputField.transform as RectTransform;
            }

            //Define an event to just rebuild the autocompletes if we click on it later
            InputField.onSelect.AddListener(OnSelect);
            InputField.onDeselect.AddListener(OnDeselect);
            // Every edit regenerates and reshows the options.
            InputField.onValueChanged.AddListener(HandleTextValueChanged);
        }

        private void Update()
        {
            // Text with no matches goes to the subclass hook. The "no match" row is still an open
            // dropdown, so it keeps the dropdown handling below.
            bool noMatches = options != null && options.Count == 1 && options[0].User == null;
            // Example: text "zz" with no match yields one null-user row, so the hook runs and the
            // code falls through to the dropdown handling. Text yielding an empty list runs the
            // hook and returns. Empty text skips the hook.
            if (!string.IsNullOrEmpty(InputField.text) && (options == null || options.Count == 0 || noMatches))
            {
                HandleInputFieldOnlyActions();
                if (!noMatches)
                    return;
            }
            
            if (options != null && options.Count > 0)
            {
                HandleAutocompleteOptionsOnlyActions();
            }
        }

        private void OnDestroy()
        {
            base.OnDestroy();
            // Closes the shared dropdown if this handler ever opened one.
            DropdownBindings?.CloseAutocompleteDropdown();
        }

        protected virtual void UserSelected(INotifyDataUser user)
        {
            // The no-match row carries a null user, so picking it selects nothing.
            if (user == null)
                return;

            var containsUser = SelectedUsers.Contains(user);
            
            SelectedUsers.Add(user);

            // Listeners run after the user is already in SelectedUsers.
            OnUserSelected?.Invoke(user);
        }
        
        /// <summary>
        /// Called in the update function only when there are no results found in the Autocomplete Dropdown
        /// </summary>
        protected virtual void HandleInputFieldOnlyActions()
        {
           //to be overriden as needed 
        }
        
        protected virtual void HandleAutocompleteOptionsOnlyActions()
        {
            //To make sure we close the dropdown, we should check if the EventSystem is selecting one of the items in 
            //the dropdown or the original Input field, if not close the Autocomplete's Dropdown
            var eventSystemSelectedObject = EventSystem.current.currentSelectedGameObject?.gameObject;

            // Asks the singleton matching IsScreen whether the focused object sits inside its
            // menu.
            var isUiUserAutoComplete = IsScreen?
                ScreenUi_AutocompleteDropdown.Instance.IsChildOfAutocompleteMenu(eventSystemSelectedObject):
                SpatialUi_AutocompleteDropdown.Instance.IsChildOfAutocompleteMenu(eventSystemSelectedObject);
            
            // Focus on the field itself or inside the dropdown keeps it open; anything else,
            // including no selection, closes it.
            if (eventSystemSelectedObject != this.InputField.gameObject && !isUiUserAutoComplete)
                DropdownBindings?.CloseAutocompleteDropdown();

            //flag to know if this element was selected
            if (selected)
            {
                if (Input.GetKeyDown(KeyCode.DownArrow))
                    HandleAutocompleteInput(KeyCode.DownArrow);

                if (Input.GetKeyDown(KeyCode.UpArrow))
                    HandleAutocompleteInput(KeyCode.UpArrow);

                // Tab is treated the same as Return.
                if (Input.GetKeyDown(KeyCode.Return) || Input.GetKeyDown(KeyCode.Tab))
                    HandleAutocompleteInput(KeyCode.Return);
            }
        }

        /// <summary>
        /// Arrow keys move through the options. Any other key is passed on as Return.
        /// </summary>
        private void HandleAutocompleteInput(KeyCode key)
        {
            if (key == KeyCode.DownArrow)
            {
                DropdownBindings.HandleArrowDown();
            }
            else if (key == KeyCode.UpArrow)
            {
                DropdownBindings.HandleArrowUp();
            }
            else
            {
                DropdownBindings.HandleReturn();
            }
        }

        private void OnSelect(string text)
        {
            selected = true;
            // Selecting the field reopens the dropdown for the text already typed.
            ShowAutocomplete(text);
        }

        private void HandleTextValueChanged(string text)
        {
            ShowAutocomplete(text);
        }

        private void OnDeselect(string text)
        {
            // Deselecting only clears the flag; the focus check in Update does the closing.
            selected = false;
        }

        private void ShowAutocomplete(string currText)
        {
            options = autofillGenerator(currText);
            // The generator keeps up to 10; only the top 8 by rank are shown.
            options = options.Take(8).ToList();

            if (IsScreen)
            {
                ScreenUi_AutocompleteDropdown.Instance.CreateUsersDropdown(targetRectTransform, options, InputField, UserSelected);
                DropdownBindings = ScreenUi_AutocompleteDropdown.Instance.AutocompleteDropdownUserBindings;
                DropdownBindings.OptionalHeaderString.Value = AutocompleteOptionalHeader.Value;
            }
            else
            {
                // The world-space dropdown also gets this object's rotation as euler angles.
                SpatialUi_AutocompleteDropdown.Instance.CreateUsersDropdown(targetRectTransform, transform.eulerAngles, options, InputField, UserSelected);
                DropdownBindings = SpatialUi_AutocompleteDropdown.Instance.AutocompleteDropdownUserBindings;
                DropdownBindings.OptionalHeaderString.Value = AutocompleteOptionalHeader.Value;
            }
        }

        private List<AutocompleteUserOption> AutocompleteUsersFunc(string searchString)
        {
            List<AutocompleteUserOption> autocompleteItems = new();
            // Empty text yields no options at all, not even the no-match row.
            if (searchString.Length == 0)
                return autocompleteItems;

            // Excludes users already selected, scores the rest, drops zero scores, sorts by
            // descending score and keeps 10. OrderByDescending is stable, so equal scores keep
            // AllUsers order.
            var filteredResults = AllUsers
                .Where(u => SelectedUsers.All(u2 => u.Id != u2.Id)) //Exclude those already selected
                .Select(u => new { User = u, Rank = RankUser(u, searchString) })
                .Where(r => r.Rank > 0)
                .OrderByDescending(r => r.Rank)
                .Select(r => r.User)
                .Take(10)
                .ToList();

            foreach (var u in filteredResults)
            {
                autocompleteItems.Add(new(u));
            }

            // The no-match row depends on the field's current text, not on searchString.
            if (filteredResults.Count == 0 && !string.IsNullOrEmpty(InputField.text))
            {
                autocompleteItems.Add(new(null));
            }

            return autocompleteItems;
        }

        /// <summary>
        /// Scores case-insensitively: 3 for a substring match and 10 for a prefix match per field.
        /// Example: input "an" against display name "Anna Berg" with first name "Anna" and last
        /// name "Berg" scores 3+10+10+10+3 = 36, before any email match.
        /// </summary>
        private static int RankUser(INotifyDataUser user, string inputString)
        {
            if (string.IsNullOrEmpty(inputString))
                return 0;

            inputString = inputString.ToLowerInvariant();

            int rank = 0;
            
            if(AppInfo.useScreenNameAsUserIdent) { // Project setting for associating users with usernames
                // A prefix is also a substring, so a prefix match scores 13 in this mode.
                if (user.ResolvePublicIdentifier().ToLowerInvariant().Contains(inputString)) rank += 3;
                if (user.ResolvePublicIdentifier().ToLowerInvariant().StartsWith(inputString)) rank += 10;
            } else { // Otherwise
                if (user.ResolveDisplayName().ToLowerInvariant().Contains(inputString)) rank += 3;
                if (user.ResolveDisplayName().ToLowerInvariant().StartsWith(inputString)) rank += 10;
                if (user.FirstName.Value.ToLowerInvariant().StartsWith(inputString)) rank += 10;
                if (($"{user.FirstName} {user.LastName}").ToLowerInvariant().StartsWith(inputString)) rank += 10;
                if (($"{user.FirstName} {user.LastName}").ToLowerInvariant().Contains(inputString)) rank += 3;
                // An email substring scores 10, as much as a prefix match elsewhere.
                if (user.Email.ToLowerInvariant().Contains(inputString)) rank += 10;
            }

            return rank;
        }
        
        public bool HasSelectedUsers => SelectedUsers.Count > 0;
        
        public event Action<INotifyDataUser> OnUserSelected; 
    }
}
