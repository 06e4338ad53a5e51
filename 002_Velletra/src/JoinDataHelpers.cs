/*
 * Performs one login chosen from values saved in UserSettings, checked in this order: SSO provider
 * with token and email, join code with SSO token, instant-link code with SSO token, SSO token
 * alone, then join code alone. Every SSO path copies the SSO token and clears it from settings
 * before sending the request, then stores the returned session token and switches the session
 * controller into the selection menu. An ErrorInfo thrown by a request is only logged. When
 * several values are set, the earliest branch wins; with a join code, provider, token and email
 * all present, the email login runs and the join code is ignored.
 */
using Velletra.Base.Core;
using Velletra.EngineConnector;
using ZalmeRio.Scripts.Misc;
using Velletra.Comm.Comm.RestApi;

public static class JoinDataHelpers
{
    /// <summary>
    /// Being async void, this cannot be awaited; callers get control back at the first await while
    /// the request is still running.
    /// </summary>
    public static async void HandleJoinCommandLineData()
    {
        //SSO+Email
        if (!string.IsNullOrEmpty(UserSettings.Instance.SSOProvider.Value) && !string.IsNullOrEmpty(UserSettings.Instance.SSOToken.Value) && !string.IsNullOrEmpty(UserSettings.Instance.LastValidUserEmail.Value))
        {
            //clear values so they are not reused
            var method = UserSettings.Instance.SSOProvider.Value;
            // On success this path keeps the new token in both Token and SavedToken, and the email
            // stays in settings; the provider is cleared along with the token.
            var token = UserSettings.Instance.SSOToken.Value;
            UserSettings.Instance.SSOProvider.Value = null;
            UserSettings.Instance.SSOToken.Value = null;
            
            try
            {
                // The email is read again from settings at request time rather than from a copy.
                var loginResult = await RestCommunicationHelpers.UserCommunication.PostSsoAccountLoginAsync(
                    new Velletra.Comm.Comm.RestApi.RestUserCommunication.SsoLoginRequest
                    {
                        email = UserSettings.Instance.LastValidUserEmail.Value,
                        token = token,
                        method = method,
                    }
                );
                        
                UserSettings.Instance.Token.Value = loginResult.token;
                UserSettings.Instance.SavedToken.Value = loginResult.token;
                        
                Singletons.SessionSelectionController().SetInSelectionMenu();
            }
            catch (ErrorInfo e)
            {
                DebugOutput.Error("SSO with Email Login Failed: " + e);
            }

        }
        //JoinCode + SSO
        else if (!string.IsNullOrEmpty(UserSettings.Instance.JoinWithJoinCode.Value) && !string.IsNullOrEmpty(UserSettings.Instance.SSOToken.Value))
        {
            //clear values so they are not reused
            var token = UserSettings.Instance.SSOToken.Value;
            UserSettings.Instance.SSOToken.Value = null;
            // Both stored tokens are cleared before a guest login, so a failed request does not
            // leave the earlier login in place; on success only Token is set, and SavedToken stays
            // empty.
            UserSettings.Instance.Token.Value = null;
            UserSettings.Instance.SavedToken.Value = null;
            
            try
            {
                var loginResult = await RestCommunicationHelpers.UserCommunication.PostGuestAccountLoginAsync(UserSettings.Instance.JoinWithJoinCode.Value, new Velletra.Comm.Comm.RestApi.RestUserCommunication.GuestLoginRequest
                {
                    ssoToken = token,
                }
                );
                        
                UserSettings.Instance.Token.Value = loginResult.token;
                // The room id returned with the login is saved to LoadSessionFromFile so that
                // session can be opened next.
                UserSettings.Instance.LoadSessionFromFile.Value = loginResult.room.id;
                        
                Singletons.SessionSelectionController().SetInSelectionMenu();
            }
            catch (ErrorInfo e)
            {
                DebugOutput.Error("SSO with Join Code Login Failed: " + e);
            }
        }
        //Instant Link Code + SSO
        else if (!string.IsNullOrEmpty(UserSettings.Instance.JoinWithInstantLinkCode.Value) && !string.IsNullOrEmpty(UserSettings.Instance.SSOToken.Value))
        {
            //clear values so they are not reused
            var token = UserSettings.Instance.SSOToken.Value;
            UserSettings.Instance.SSOToken.Value = null;
            UserSettings.Instance.Token.Value = null;
            UserSettings.Instance.SavedToken.Value = null;
            
            try
            {
                // Same flow as the join-code path, but the code is sent to the instant-link login
                // endpoint.
                var loginResult = await RestCommunicationHelpers.UserCommunication.PostInstantLinkLoginAsync(UserSettings.Instance.JoinWithInstantLinkCode.Value, new Velletra.Comm.Comm.RestApi.RestUserCommunication.GuestLoginRequest
                    {
                        ssoToken = token,
                    }
                );
                        
                UserSettings.Instance.Token.Value = loginResult.token;
                UserSettings.Instance.LoadSessionFromFile.Value = loginResult.room.id;
                        
                Singletons.SessionSelectionController().SetInSelectionMenu();
            }
            catch (ErrorInfo e)
            {
                DebugOutput.Error("SSO with Join Code Login Failed: " + e);
            }
        }
        //SSO Token
        else if (!string.IsNullOrEmpty(UserSettings.Instance.SSOToken.Value))
        {
            var token = UserSettings.Instance.SSOToken.Value;
            UserSettings.Instance.SSOToken.Value = null;
            
            try
            {
                // Only the token is sent here; no email or provider goes with it, and the result
                // is kept in both Token and SavedToken.
                var loginResult = await RestCommunicationHelpers.UserCommunication.PostSsoTokenAccountLoginAsync(token);
                        
                UserSettings.Instance.Token.Value = loginResult.token;
                UserSettings.Instance.SavedToken.Value = loginResult.token;
                        
                Singletons.SessionSelectionController().SetInSelectionMenu();
            }
            catch (ErrorInfo e)
            {
                DebugOutput.Error("SSO Login Failed: " + e);
            }
        }
        //Join Code 
        else if (!string.IsNullOrEmpty(UserSettings.Instance.JoinWithJoinCode.Value))
        {
            // Without an SSO token no request is made: both tokens are cleared, the join code
            // itself stays set, and the selection menu is not entered here.
            UserSettings.Instance.SavedToken.Value = null;
            UserSettings.Instance.Token.Value = null;
        }
    }
}
