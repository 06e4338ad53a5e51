using System;
using Velletra.Base.Settings;
using Velletra.Comm.Prop;
using Velletra.Comm.Prop.JournalInterop;
using Velletra.Comm.Prop.TransformProp;

namespace Velletra.LiveRoomSystem
{
    /// <summary>
    /// The values a room (a script, another user) may set to steer the local user: where the user's view,
    /// body and head are and the body's animation state. They are the properties of the local user's
    /// "control" node (/users/{connection}/control/...); while none is assigned they hold an error.
    /// </summary>
    public class UserControlValuesHelper
    {
        public const string ControlPart = "control";

        public UserControlValuesHelper(PropertySetManager root, IReadonlySetting<string> localConnectionId)
        {
            ControlledView = Transform(root, localConnectionId, "view");
            ControlledBody = Transform(root, localConnectionId, "body");
            ControlledHead = Transform(root, localConnectionId, "head");
            ControlledAnimationState = new SubSettingReadonly<string, Maybe<string>>(localConnectionId,
                conn => string.IsNullOrEmpty(conn) ? null : root.SearchForStringProperty(Id(conn, "animationState")).Current,
                NotConnected<string>());
        }

        public IReadonlySetting<Maybe<TransformComplete>> ControlledView { get; }

        public IReadonlySetting<Maybe<TransformComplete>> ControlledBody { get; }

        public IReadonlySetting<Maybe<TransformComplete>> ControlledHead { get; }

        public IReadonlySetting<Maybe<string>> ControlledAnimationState { get; }

        private static PropertyId Id(string connectionId, string name)
        {
            return PropertyDefs.UserProperty(connectionId, ControlPart).Push(name);
        }

        private static IReadonlySetting<Maybe<TransformComplete>> Transform(PropertySetManager root, IReadonlySetting<string> localConnectionId, string name)
        {
            return new SubSettingReadonly<string, Maybe<TransformComplete>>(localConnectionId,
                conn => string.IsNullOrEmpty(conn) ? null : root.SearchForTransformProperty(Id(conn, name)).Current,
                NotConnected<TransformComplete>());
        }

        private static Maybe<T> NotConnected<T>()
        {
            return Maybes.Fail<T>(new InvalidOperationException("Not connected to a room"));
        }
    }
}
