/*
 * Turns typed text into selected users, either by autocomplete or by a comma or semicolon
 * separated list sent with Return or AddUserButton. Each entry is lower-cased and matched against
 * the public identifiers of users not yet selected; entries with no match that contain "@" become
 * new guest users. Input with no usable entry shows a warning, which any later typing hides, and
 * HasText follows whether the field holds text.
 */
using System.Linq;
using System.Text.RegularExpressions;
using Velletra.Base.Settings;
using Velletra.Comm.Comm.NotifyApi;
using Velletra.EngineConnector;
using UnityEngine;
using UnityEngine.EventSystems;
using UnityEngine.Events;
using ZalmeRio.Scripts.Misc;

namespace Velletra.UI.Content
{
    public class MultiEmailTextAutocompleteHandler : VelletraAutocompleteUserHandler
    {
        private readonly Setting<bool> hasText = new Setting<bool>(false);
        
        private readonly Setting<bool> showInputFieldWarning = new Setting<bool>();
        private readonly Setting<string> warningMessage = new Setting<string>("");

        private Regex removeWhitespace;
        
        protected override void Awake()
        {
            base.Awake();

            bools["HasText"] = hasText;

            bools["ShowInputFieldWarning"] = showInputFieldWarning;
            strings["WarningMessage"] = warningMessage;

            InputField.onValueChanged.AddListener(InputFieldUpdated);
          
            this.ExecOnDestroy(()=> InputField.onValueChanged.RemoveListener(InputFieldUpdated));

            // Matches any run of whitespace; with an empty replacement it removes all whitespace.
            removeWhitespace = new Regex(@"\s+");
        }

        public string ReplaceWhitespace(string input, string replacement)
        {
            return removeWhitespace.Replace(input, replacement);
        }

        /// <summary>
        /// Return adds the typed entries only while the input field has focus.
        /// </summary>
        protected override void HandleInputFieldOnlyActions()
        {
            base.HandleInputFieldOnlyActions();
            
            if (Input.GetKeyDown(KeyCode.Return))
            {
                AddUserButton();
            }
        }

        public void ShowWarningMessage(string msg)
        {
            warningMessage.Value = msg;
            showInputFieldWarning.Value = true;
        }
        
        public void HideWarningMessage()
        {
            warningMessage.Value = "";
            showInputFieldWarning.Value = false;
        }

        private void InputFieldUpdated(string s)
        {
            // Typing clears the warning but keeps its message; an empty field leaves the warning
            // as it is.
            if (s.Length > 0)
            {
                showInputFieldWarning.Value = false;
            }
            
            hasText.Value = s.Length > 0;
        }
        
        protected override void UserSelected(INotifyDataUser user)
        {
            base.UserSelected(user);
            
            InputField.text = "";
            EventSystem.current.SetSelectedGameObject(null);
        }

        public void AddUserButton()
        {
            ParseUserIdentifiers();
        }

        private void ParseUserIdentifiers()
        {
            // Whitespace is removed before splitting, so " a , b " gives the same entries as
            // "a,b".
            var whitespaceless = ReplaceWhitespace(InputField.text, "");

            // Empty parts are dropped and the rest lower-cased; for example "Ab, ;cd" becomes
            // "Ab,;cd", splits into "Ab", "" and "cd", and ends as "ab" and "cd".
            var idents = whitespaceless.Split(',', ';').Where(ident => !string.IsNullOrWhiteSpace(ident.Trim().ToLowerInvariant())).Select(ident => ident.Trim().ToLowerInvariant()).ToList();

            if (idents.Count == 0)
            {
                ShowWarningMessage("Invalid user identifier.");
                return;
            }
            
            // Users already chosen are left out, so known users are never added twice.
            var nonDupeAlls = AllUsers.Where(u => SelectedUsers.All(u2 => u.Id != u2.Id));
            
            // Matching is against the public identifier, compared ignoring case since the
            // input is lower-cased.
            var nonDupeAllsFiltered = nonDupeAlls.Where(u => idents.Any(au => string.Equals(au, u.ResolvePublicIdentifier(), System.StringComparison.OrdinalIgnoreCase))).ToList();
            
            // Entries that match no known user and contain "@" become guest users with the entry
            // as both first arguments; other unmatched entries are dropped without a warning.
            var relevantEmails = idents.Where(s => nonDupeAllsFiltered.All(up => !string.Equals(s, up.ResolvePublicIdentifier(), System.StringComparison.OrdinalIgnoreCase))).Where(ident => ident.Contains("@")).Select(email => new NotifyDataUser(email, email, true, "guest")).ToList();

            // Known users are added before guest emails, and each addition raises OnUserSelected
            // and clears the input.
            foreach (var dpUser in nonDupeAllsFiltered)
            {
                UserSelected(dpUser);
            }

            foreach (var emailDpUser in relevantEmails)
            {
                UserSelected(emailDpUser);
            }
            
        }
    }
}
