using Velletra.Comm;
using Velletra.Comm.Comm.NotifyApi;
using Velletra.Comm.LiveJournal;
using Velletra.Comm.Prop;
using Velletra.EngineConnector;
using System;
using System.Threading.Tasks;
using Velletra.Comm.Comm.LocalTypes;

/// <summary>
/// Helpers to evaluate role and permission policies for the local user
/// </summary>
public static class RoleAndPermissionHelpers
{
    /// <summary>
    /// Roles for the "client" context; with no connected user the id passed is null, and the
    /// existing comment relies on that granting no roles.
    /// </summary>
    private static RoleHash GetLocalUserRoles()
    {
        // local user id is null when not logged in, so never grant any roles, it's likely the lobby
        return Singletons.NotifyController().Notify.ContextualRoles.GetRolesForContext(Singletons.NotifyController().Notify.UsersSystem.ConnectedUser.Value?.Id, "client");
    }

    /// <summary>
    /// Roles for a space context; defaults to the current session id, and returns null rather than
    /// querying when there is no session.
    /// </summary>
    private static RoleHash GetLocalRoomRoles(string roomId = null)
    {
        roomId = roomId ?? UserSettings.Instance.SessionId.Value;
        if (String.IsNullOrEmpty(roomId))
            return null;

        return Singletons.NotifyController().Notify.ContextualRoles.GetRolesForContext(Singletons.NotifyController().Notify.UsersSystem.ConnectedUser.Value?.Id,roomId);
    }

    public static bool QuickEvaluateClientPolicy(string policy)
    {
        // Client policies still carry the current space roles when a session is active, so a space
        // role can affect a client check.
        var ctx = new PolicyContext(GetLocalUserRoles(), GetLocalRoomRoles());

        return QuickEval(policy, ctx);
    }

    public static IEvaluatedPolicyHandle EvaluateClientPolicy(string policy)
    {
        var ctx = new PolicyContext(GetLocalUserRoles(), GetLocalRoomRoles());

        return Eval(policy, new Velletra.Base.Settings.Setting<PolicyContext>(ctx));
    }

    /// <summary>
    /// With no explicit room and no active session this falls back to a client-only evaluation, so
    /// no space context or ownership is supplied.
    /// </summary>
    public static IEvaluatedPolicyHandle EvaluateRoomPolicy(string policy, string roomId = null)
    {
        if (roomId == null)
        {
            if (String.IsNullOrEmpty(UserSettings.Instance.SessionId.Value))
            {
                return EvaluateClientPolicy(policy);
            }
            else
            {
                roomId = UserSettings.Instance.SessionId.Value;
            }
        }

        // Ownership stays false when the room is not yet in RoomsInfo, so owner-only policies fail
        // until room info arrives.
        var isOwner = false;
        if (Singletons.NotifyController().Notify.RoomsSystem.RoomsInfo.ContainsKey(roomId))
            isOwner = (Singletons.NotifyController().Notify.RoomsSystem.RoomsInfo[roomId].OwnerId == Singletons.NotifyController().Notify.UsersSystem.ConnectedUser.Value?.Id);

        var ctx=new PolicyContext(GetLocalUserRoles(), GetLocalRoomRoles(roomId))
        {
            SpaceContext=new PolicyEvalSpaceContext()
            {
                OwnedByLocalUser = isOwner
            }
        };

        return Eval(policy, new Velletra.Base.Settings.Setting<PolicyContext>(ctx));
    }

    /// <summary>
    /// Same resolution as EvaluateRoomPolicy but resolved once to a bool instead of a live handle.
    /// </summary>
    public static bool QuickEvaluateRoomPolicy(string policy, string roomId = null)
    {
        if(roomId == null)
        {
            if (String.IsNullOrEmpty(UserSettings.Instance.SessionId.Value))
            {
                return QuickEvaluateClientPolicy(policy);
            }
            else
            {
                roomId = UserSettings.Instance.SessionId.Value;
            }
        }
        var isOwner = false;
        if (Singletons.NotifyController().Notify.RoomsSystem.RoomsInfo.ContainsKey(roomId))
            isOwner = (Singletons.NotifyController().Notify.RoomsSystem.RoomsInfo[roomId].OwnerId == Singletons.NotifyController().Notify.UsersSystem.ConnectedUser.Value?.Id);
        var ctx = new PolicyContext(GetLocalUserRoles(), GetLocalRoomRoles(roomId))
        {
            SpaceContext = new PolicyEvalSpaceContext()
            {
                OwnedByLocalUser = isOwner
            }
        };

        return QuickEval(policy, ctx);
    }

    /// <summary>
    /// Evaluates a policy against content metadata.
    /// </summary>
    /// <param name="policy">The policy expression to evaluate.</param>
    /// <param name="obId">The PropertyId of the object to query.</param>
    /// <returns>True if the policy evaluates true and the user has the requested permission, false otherwise.</returns>
    public static bool QuickEvaluateContentPolicy(string policy, PropertyId obId)
    {
        // A null id means there is no object to look up, so only client roles decide.
        if(obId == null)
            return QuickEvaluateClientPolicy(policy);
        else
            return QuickEvaluateContentPolicy(policy,Singletons.SessionController().PropertiesSystem.SearchForContainer(obId));
    }

    /// <summary>
    /// Evaluates a policy against content metadata.
    /// </summary>
    /// <param name="policy">The policy expression to evaluate.</param>
    /// <param name="obId">The PropertyId of the object to query.</param>
    /// <returns>True if the policy evaluates true and the user has the requested permission, false otherwise.</returns>
    public static IEvaluatedPolicyHandle EvaluateContentPolicy(string policy, PropertyId obId)
    {
        if(obId == null)
            return EvaluateClientPolicy(policy);
        else
            return EvaluateContentPolicy(policy,Singletons.SessionController().PropertiesSystem.SearchForContainer(obId));
    }

    /// <summary>
    /// Evaluates a policy against content metadata.
    /// </summary>
    /// <param name="policy">The policy expression to evaluate.</param>
    /// <param name="container">The container of the object, if known.</param>
    /// <returns>True if the policy evaluates true and the user has the requested permission, false otherwise.</returns>
    public static bool QuickEvaluateContentPolicy(string policy, PropertySetManager container)
    {
        // Precedence: a ContentTypeId's content id is tried first, then an asset's own content id;
        // anything else, or a blank id, falls back to the client policy.
        var objId = container?.AbsoluteId;
        if (objId != null)
        {
            // Find the actual source object
            var objc = Singletons.SessionController().CreateObjectController.GetCreateCommandOfId(objId);

            if (objc != null)
            {
                // If this is an object and the object has an associated content id, we want to query the content id
                if (objc.ObjectType is ContentTypeId cnt && !String.IsNullOrWhiteSpace(cnt.ContentId))
                {
                    return QuickEvaluateContentPolicy(policy, cnt.ContentId);
                }
                // If the object itself is a downloadable or image
                if (objc.ObjectType is ContentTypeAsset asset && !String.IsNullOrWhiteSpace(asset.ContentId))
                {
                    return QuickEvaluateContentPolicy(policy, asset.ContentId);
                }
            }
        }

        return QuickEvaluateClientPolicy(policy);
    }

    /// <summary>
    /// Evaluates a policy against content metadata.
    /// </summary>
    /// <param name="policy">The policy expression to evaluate.</param>
    /// <param name="container">The container of the object, if known.</param>
    /// <returns>True if the policy evaluates true and the user has the requested permission, false otherwise.</returns>
    public static IEvaluatedPolicyHandle EvaluateContentPolicy(string policy, PropertySetManager container)
    {
        // Mirrors the bool overload, but returns a handle that can update as metadata arrives.
        var objId = container?.AbsoluteId;
        if (objId != null)
        {
            // Find the actual source object
            var objc = Singletons.SessionController().CreateObjectController.GetCreateCommandOfId(objId);

            if (objc != null)
            {
                // If this is an object and the object has an associated content id, we want to query the content id
                if (objc.ObjectType is ContentTypeId cnt && !String.IsNullOrWhiteSpace(cnt.ContentId))
                {
                    return EvaluateContentPolicy(policy, cnt.ContentId);
                }
                // If the object itself is a downloadable or image
                if (objc.ObjectType is ContentTypeAsset asset && !String.IsNullOrWhiteSpace(asset.ContentId))
                {
                    return EvaluateContentPolicy(policy, asset.ContentId);
                }
            }
        }

        return EvaluateClientPolicy(policy);
    }

    /// <summary>
    /// Evaluates a policy against content metadata.
    /// </summary>
    /// <param name="policy">The policy expression to evaluate.</param>
    /// <param name="contentId">The content ID of the content to query.</param>
    /// <returns>True if the policy evaluates true and the user has the requested permission, false otherwise.</returns>
    public static bool QuickEvaluateContentPolicy(string policy, string contentId)
    {
        // Ensures the INDO is known.
        _=Singletons.NotifyController().Notify.ObjectsSystem.StartListeningSpecificAsync(contentId);

        // Listening is started without waiting, so on a first call the object is usually not known
        // yet and this returns false; later calls can succeed once it has arrived.
        var ndo = Singletons.NotifyController().Notify.ObjectsSystem.GetNdoIfExists(contentId);
        
        // If we don't even know about the object, it might exist if we've issues a fetch, but we don't know it yet, so we can't query it.
        if (ndo == null)
            return false;

        return QuickEvaluateContentPolicy(policy, ndo);
    }

    /// <summary>
    /// Evaluates a policy against content metadata.
    /// </summary>
    /// <param name="policy">The policy expression to evaluate.</param>
    /// <param name="ndo">The data object of the content to query.</param>
    /// <returns>True if the policy evaluates true and the user has the requested permission, false otherwise.</returns>
    public static bool QuickEvaluateContentPolicy(string policy, INotifyDataObject ndo)
    {
        // If we don't even know about the object, it might exist if we've issues a fetch, but we don't know it yet, so we can't query it.
        if (ndo == null)
            return false;

        // Ownership compares the creator with the connected user id; with no user the id is null.
        var contentCtx = new PolicyEvalContentContext()
        {
            ObjectMetadataTags = ndo.Metadata,
            OwnedByLocalUser = ndo.CreatorId == Singletons.NotifyController().Notify.UsersSystem.ConnectedUser.Value?.Id
        };

        var ctx = new PolicyContext(GetLocalUserRoles(), GetLocalRoomRoles())
        {
            ContentContext = contentCtx
        };

        return QuickEval(policy, ctx);
    }

    /// <summary>
    /// Evaluates a policy against content metadata.
    /// </summary>
    /// <param name="policy">The policy expression to evaluate.</param>
    /// <param name="ndo">The data object of the content to query.</param>
    /// <returns>True if the policy evaluates true and the user has the requested permission, false otherwise.</returns>
    public static bool QuickEvaluateRoomAndContentPolicy(string policy, INotifyDataObject ndo)
    {
        // If we don't even know about the object, it might exist if we've issues a fetch, but we don't know it yet, so we can't query it.
        if (ndo == null)
            return false;

        var contentCtx = new PolicyEvalContentContext()
        {
            ObjectMetadataTags = ndo.Metadata,
            OwnedByLocalUser = ndo.CreatorId == Singletons.NotifyController().Notify.UsersSystem.ConnectedUser.Value?.Id
        };

        // Uses the current session id only; a room-specific id cannot be passed here.
        bool isSpaceOwner = false;
        if (Singletons.NotifyController().Notify.RoomsSystem.RoomsInfo.ContainsKey(UserSettings.Instance.SessionId.Value))
            isSpaceOwner = (Singletons.NotifyController().Notify.RoomsSystem.RoomsInfo[UserSettings.Instance.SessionId.Value].OwnerId == Singletons.NotifyController().Notify.UsersSystem.ConnectedUser.Value?.Id);

        var spaceCtx = new PolicyEvalSpaceContext()
        {
            OwnedByLocalUser = isSpaceOwner
        };

        var ctx = new PolicyContext(GetLocalUserRoles(), GetLocalRoomRoles())
        {
            ContentContext = contentCtx,
            SpaceContext = spaceCtx
        };

        return QuickEval(policy, ctx);
    }

    /// <summary>
    /// Evaluates a policy against content metadata.
    /// </summary>
    /// <param name="policy">The policy expression to evaluate.</param>
    /// <param name="contentId">The content ID of the content to query.</param>
    /// <returns>True if the policy evaluates true and the user has the requested permission, false otherwise.</returns>
    public static IEvaluatedPolicyHandle EvaluateContentPolicy(string policy, string contentId)
    {
        // We don't yet know if we have the INDO, so we can't set it yet.
        var contextSetting = new Velletra.Base.Settings.Setting<PolicyContext>(null);

        // Fire and forget: the handle is evaluated against a null context until the fetch fills it
        // in, and stays that way if the fetch throws.
        _ = FetchMetadataAndUpdatePolicyAsync(contentId, contextSetting);

        return Eval(policy, contextSetting);
    }

    /// <summary>
    /// Fills the shared setting once the object is known, so handles from Eval can re-evaluate with
    /// content metadata.
    /// </summary>
    private static async Task FetchMetadataAndUpdatePolicyAsync(string contentId, Velletra.Base.Settings.ISetting<PolicyContext> context)
    {
        try
        {
            // Ensures the INDO is known.
            var ndo = await Singletons.NotifyController().Notify.ObjectsSystem.StartListeningSpecificAsync(contentId);

            var contentCtx = new PolicyEvalContentContext()
            {
                ObjectMetadataTags = ndo.Metadata,
                OwnedByLocalUser = ndo.CreatorId == Singletons.NotifyController().Notify.UsersSystem.ConnectedUser.Value?.Id
            };
            // Roles are read at completion time, not at call time, so they reflect any login or
            // session change during the fetch.
            context.Value = new PolicyContext(GetLocalUserRoles(), GetLocalRoomRoles())
            {
                ContentContext = contentCtx
            };
        }
        catch(Exception)
        {
            // We ignore the exception, because it represents fetching an object which doesn't exist.
        }
    }

    /// <summary>
    /// Evaluates a policy against object metadata.
    /// </summary>
    /// <param name="policy">The policy expression to evaluate.</param>
    /// <param name="container">The container of the object, if known.</param>
    /// <returns>True if the policy evaluates true and the user has the requested permission, false otherwise.</returns>
    public static IEvaluatedPolicyHandle EvaluateObjectPolicy(string policy, PropertySetManager container)
    {
        var objId = container?.AbsoluteId;
        if (objId == null)
        {
            // This is all in the context of the space, so just query the space itself instead.
            return EvaluateRoomPolicy(policy);
        }

        // Find the actual source object
        var objc = Singletons.SessionController().CreateObjectController.GetCreateOpInfoOfId(objId);

        bool ownedByUser = false;
        // With no create record for the id the object counts as owned by the local user, so
        // owner-only policies pass.
        if (objc == null)
        {
            // This is likely the lobby, so allow it.
            ownedByUser = true;
        }
        else
        {
            ownedByUser = objc.Op.CreatorId == Singletons.NotifyController().Notify.UsersSystem.ConnectedUser.Value?.Id;
        }

        PolicyEvalContentContext contentContext = null;
        // Content metadata is only attached for ContentTypeId objects; if the object is not known
        // yet, tags are null and ownership false.
        if(objc?.Op?.ObjectType is ContentTypeId cnt)
        {
            // Not awaited; it only starts the fetch so a later evaluation can see the object.
            Singletons.NotifyController().Notify.ObjectsSystem.StartListeningSpecificAsync(cnt.ContentId);
            var ndo = Singletons.NotifyController().Notify.ObjectsSystem.GetNdoIfExists(cnt.ContentId);
            contentContext = new PolicyEvalContentContext()
            {
                ObjectMetadataTags = ndo?.Metadata,
                OwnedByLocalUser = ndo != null && ndo.CreatorId == Singletons.NotifyController().Notify.UsersSystem.ConnectedUser.Value?.Id
            };
        }

        var objectContext = new PolicyEvalObjectContext()
        {
            ObjectContainer = container,
            OwnedByLocalUser = ownedByUser
        };

        var ctx = new PolicyContext(GetLocalUserRoles(), GetLocalRoomRoles())
        {
            ObjectContext = objectContext,
            ContentContext= contentContext
        };

        return Eval(policy, new Velletra.Base.Settings.Setting<PolicyContext>(ctx));
    }

    /// <summary>
    /// Evaluates a policy against object metadata.
    /// </summary>
    /// <param name="policy">The policy expression to evaluate.</param>
    /// <param name="objectId">The PropertyId of the object to query.</param>
    /// <returns>True if the policy evaluates true and the user has the requested permission, false otherwise.</returns>
    public static IEvaluatedPolicyHandle EvaluateObjectPolicy(string policy, PropertyId objectId)
    {
        var container = Singletons.SessionController().PropertiesSystem.SearchForContainer(objectId);
        // Ids with no container are treated as space-level and evaluated against the current
        // space.
        if (container == null)
        {
            // This is all in the context of the space, so just query the space itself instead.
            return EvaluateRoomPolicy(policy);
        }
        else
        {
            return EvaluateObjectPolicy(policy, container);
        }
    }

    /// <summary>
    /// Evaluates a policy against object metadata.
    /// </summary>
    /// <param name="policy">The policy expression to evaluate.</param>
    /// <param name="objectId">The PropertyId of the object to query.</param>
    /// <returns>True if the policy evaluates true and the user has the requested permission, false otherwise.</returns>
    public static bool QuickEvaluateObjectPolicy(string policy, PropertyId objectId)
    {
        var container = Singletons.SessionController().PropertiesSystem.SearchForContainer(objectId);
        if (container == null)
        {
            // This is all in the context of the space, so just query the space itself instead.
            return QuickEvaluateRoomPolicy(policy);
        }
        else
        {
            return QuickEvaluateObjectPolicy(policy, container);
        }
    }

    /// <summary>
    /// Evaluates a policy against object metadata.
    /// </summary>
    /// <param name="policy">The policy expression to evaluate.</param>
    /// <param name="container">The container of the object, if known.</param>
    /// <returns>True if the policy evaluates true and the user has the requested permission, false otherwise.</returns>
    public static bool QuickEvaluateObjectPolicy(string policy, PropertySetManager container)
    {
        var objId = container?.AbsoluteId;
        if (objId == null)
        {
            // This is all in the context of the space, so just query the space itself instead.
            return QuickEvaluateRoomPolicy(policy);
        }

        // Find the actual source object
        var objc = Singletons.SessionController().CreateObjectController.GetCreateOpInfoOfId(objId);

        // Same ownership and content rules as the handle overload of EvaluateObjectPolicy.
        bool ownedByUser = false;
        if (objc == null)
        {
            // This is likely the lobby, so allow it.
            ownedByUser = true;
        }
        else
        {
            ownedByUser = objc.Op.CreatorId == Singletons.NotifyController().Notify.UsersSystem.ConnectedUser.Value?.Id;
        }

        PolicyEvalContentContext contentContext = null;
        if(objc?.Op?.ObjectType is ContentTypeId cnt)
        {
            Singletons.NotifyController().Notify.ObjectsSystem.StartListeningSpecificAsync(cnt.ContentId);
            var ndo = Singletons.NotifyController().Notify.ObjectsSystem.GetNdoIfExists(cnt.ContentId);
            contentContext = new PolicyEvalContentContext()
            {
                ObjectMetadataTags = ndo?.Metadata,
                OwnedByLocalUser = ndo != null && ndo.CreatorId == Singletons.NotifyController().Notify.UsersSystem.ConnectedUser.Value?.Id
            };
        }

        var objectContext = new PolicyEvalObjectContext()
        {
            ObjectContainer = container,
            OwnedByLocalUser = ownedByUser
        };

        var ctx = new PolicyContext(GetLocalUserRoles(), GetLocalRoomRoles())
        {
            ObjectContext = objectContext,
            ContentContext= contentContext
        };

        return QuickEval(policy, ctx);
    }

    /// <summary>
    /// Live evaluation bound to a setting, so changing the setting's value can change the result.
    /// </summary>
    private static IEvaluatedPolicyHandle Eval(string policy, Velletra.Base.Settings.ISetting<PolicyContext> context)
    {
        return Singletons.NotifyController().PolicyEvaluator.EvaluatePolicy(policy, context);
    }

    /// <summary>
    /// One-shot evaluation of the policy name as an action against a fixed context.
    /// </summary>
    private static bool QuickEval(string policy, PolicyContext context)
    {
        return Singletons.NotifyController().PolicyEvaluator.ResolveAction(new ActionName(policy), context);
    }
}
