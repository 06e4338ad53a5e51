using System;
using System.Linq;
using Velletra.Base.Collections;
using Velletra.Base.Settings;
using Velletra.Comm.Comm.LiveTypes;

namespace Velletra.Comm.Comm.NotifyApi
{
    /// <summary>Reading a role's level and display order, and the level a set of roles gives.</summary>
    public static class RoleHelpers
    {
        public const string LevelTag = "level", UiOrderTag = "uiOrder";

        private static int Tag(Role role, string key, int fallback) =>
            int.TryParse(role?.Tags.FirstOrDefault(t => t.Key == key)?.Value, out var v) ? v : fallback;

        /// <summary>The role's level; 0 when it has none.</summary>
        public static int PermissionLevel(this Role role) => Tag(role, LevelTag, 0);

        /// <summary>Where the role is listed; unordered roles last.</summary>
        public static int UiOrder(this Role role) => Tag(role, UiOrderTag, 100000);

        /// <summary>
        /// The highest level among the roles held, kept current as roles change; 0 for none. The
        /// second value stops the updating.
        /// </summary>
        public static Pair<IReadonlySetting<int>, IDisposable> ResolvePermissionLevelOfHash(RoleHash hash)
        {
            var level = new Setting<int>();
            var roles = hash?.Source;
            void Refresh() => level.Value = hash == null || roles == null ? 0
                : hash.RolesHash.Keys.Select(r => roles.GetIfExists(r)).Where(r => r != null).Select(PermissionLevel).DefaultIfEmpty(0).Max();
            DictionaryItemAddedDelegate<string, Role> added = (k, v) => Refresh();
            DictionaryItemChangedDelegate<string, Role> changed = (k, v, p) => Refresh();
            DictionaryItemRemovedDelegate<string, Role> removed = (k, v) => Refresh();
            if (roles != null)
            {
                roles.Info.ItemAddedEvent += added;
                roles.Info.ItemChangedEvent += changed;
                roles.Info.ItemRemovedEvent += removed;
            }
            Refresh();
            return new Pair<IReadonlySetting<int>, IDisposable>(level, new ActionOnDispose(() =>
            {
                if (roles == null)
                    return;
                roles.Info.ItemAddedEvent -= added;
                roles.Info.ItemChangedEvent -= changed;
                roles.Info.ItemRemovedEvent -= removed;
            }));
        }

        private class ActionOnDispose : IDisposable
        {
            private Action action;

            public ActionOnDispose(Action action)
            {
                this.action = action;
            }

            public void Dispose()
            {
                action?.Invoke();
                action = null;
            }
        }
    }
}
