using System;
using System.Collections.Generic;
using System.Linq;
using System.Text;

namespace Velletra.Comm.Prop
{
    /// <summary>
    /// A path into the property tree, such as "/objects/abc/transform" (absolute, from the room root)
    /// or "../importTransform" (relative to the container that holds the reference). Immutable.
    /// </summary>
    public sealed class PropertyId : IEquatable<PropertyId>
    {
        public const char Separator = '/';
        public const string ParentSegment = "..";

        /// <summary>The id that points at nothing (an unset link).</summary>
        public static readonly PropertyId Empty = new PropertyId(false, Array.Empty<string>());

        /// <summary>The root of the room's property tree ("/").</summary>
        public static readonly PropertyId Root = new PropertyId(true, Array.Empty<string>());

        private readonly string[] segments;
        private readonly string text;
        private readonly bool isSelf;

        public PropertyId(string path)
        {
            path = path ?? "";
            isSelf = path == ".";
            IsAbsolute = path.StartsWith("/", StringComparison.Ordinal);
            segments = Normalize(path.Split(Separator).Where(s => s.Length > 0 && s != "."), IsAbsolute);
            text = Compose();
        }

        private PropertyId(bool absolute, IEnumerable<string> segs)
        {
            IsAbsolute = absolute;
            segments = Normalize(segs, absolute);
            text = Compose();
        }

        /// <summary>True for paths that start at the room root.</summary>
        public bool IsAbsolute { get; }

        /// <summary>True when the id names nothing: no segments and not the root.</summary>
        public bool IsEmpty => segments.Length == 0 && !IsAbsolute && !isSelf;

        /// <summary>The path's segments, parent first.</summary>
        public IReadOnlyList<string> Segments => segments;

        /// <summary>The id of a child of this path.</summary>
        public PropertyId Push(string child)
        {
            return new PropertyId(IsAbsolute, segments.Concat(new PropertyId(child ?? "").segments));
        }

        /// <summary>This path followed by a relative path (an absolute one replaces it).</summary>
        public PropertyId Push(PropertyId child)
        {
            return Resolve(this, child);
        }

        /// <summary>The parent path (the last segment removed).</summary>
        public PropertyId Pop()
        {
            if (segments.Length == 0 || segments[segments.Length - 1] == ParentSegment)
                return new PropertyId(IsAbsolute, segments.Concat(new[] { ParentSegment }));
            return new PropertyId(IsAbsolute, segments.Take(segments.Length - 1));
        }

        /// <summary>The last segment: the name of the node or property this id points at.</summary>
        public string MainId()
        {
            return segments.Length == 0 ? "" : segments[segments.Length - 1];
        }

        /// <summary>Resolves <paramref name="relative"/> against <paramref name="basePath"/>; an absolute id is returned unchanged.</summary>
        public static PropertyId Resolve(PropertyId basePath, PropertyId relative)
        {
            if (relative == null || (relative.segments.Length == 0 && !relative.IsAbsolute))
                return basePath ?? Empty;
            if (relative.IsAbsolute || basePath == null)
                return relative;
            return new PropertyId(basePath.IsAbsolute, basePath.segments.Concat(relative.segments));
        }

        /// <summary>True when <paramref name="child"/> is <paramref name="parent"/> or lies below it.</summary>
        public static bool IsChildOfOrEqual(PropertyId child, PropertyId parent)
        {
            if (child == null || parent == null || child.IsAbsolute != parent.IsAbsolute)
                return false;
            if (child.segments.Length < parent.segments.Length)
                return false;
            for (int i = 0; i < parent.segments.Length; i++)
            {
                if (child.segments[i] != parent.segments[i])
                    return false;
            }
            return true;
        }

        /// <summary>The relative path that leads from <paramref name="from"/> to <paramref name="to"/> (both absolute).</summary>
        public static PropertyId RelativeFromTo(PropertyId from, PropertyId to)
        {
            if (!from.IsAbsolute || !to.IsAbsolute)
                throw new ArgumentException($"RelativeFromTo needs absolute ids, got '{from}' and '{to}'");
            int common = 0;
            while (common < from.segments.Length && common < to.segments.Length && from.segments[common] == to.segments[common])
                common++;
            var segs = Enumerable.Repeat(ParentSegment, from.segments.Length - common).Concat(to.segments.Skip(common)).ToArray();
            return segs.Length == 0 ? new PropertyId(".") : new PropertyId(false, segs);
        }

        /// <summary>
        /// If <paramref name="absoluteTarget"/> lies inside <paramref name="rootId"/>'s tree, the path to it relative to
        /// <paramref name="fromContainer"/>; otherwise the absolute target unchanged.
        /// </summary>
        public static PropertyId MakeRelativeOrLeaveAbsoluteIfAChildOf(PropertyId rootId, PropertyId fromContainer, PropertyId absoluteTarget)
        {
            if (absoluteTarget.IsAbsolute && IsChildOfOrEqual(absoluteTarget, rootId))
                return RelativeFromTo(fromContainer, absoluteTarget);
            return absoluteTarget;
        }

        /// <summary>Turns a free text name (a shader property name, a file name) into a single path segment.</summary>
        public static string SanitizePropertyPathName(string name)
        {
            if (string.IsNullOrEmpty(name))
                return "_";
            var sb = new StringBuilder(name.Length);
            foreach (var c in name)
                sb.Append(c == Separator || c == '\\' || char.IsControl(c) ? '_' : c);
            var s = sb.ToString();
            return s == "." || s == ParentSegment ? s.Replace('.', '_') : s;
        }

        /// <summary>A form of the id that is safe inside file names and url query values.</summary>
        public string ToEncodedString()
        {
            return Uri.EscapeDataString(text);
        }

        public static PropertyId FromEncodedString(string encoded)
        {
            return new PropertyId(Uri.UnescapeDataString(encoded ?? ""));
        }

        public override string ToString()
        {
            return text;
        }

        public bool Equals(PropertyId other)
        {
            return !ReferenceEquals(other, null) && other.text == text;
        }

        public override bool Equals(object obj)
        {
            return Equals(obj as PropertyId);
        }

        public override int GetHashCode()
        {
            return text.GetHashCode();
        }

        public static bool operator ==(PropertyId a, PropertyId b)
        {
            return ReferenceEquals(a, null) ? ReferenceEquals(b, null) : a.Equals(b);
        }

        public static bool operator !=(PropertyId a, PropertyId b)
        {
            return !(a == b);
        }

        private string Compose()
        {
            var joined = string.Join(Separator.ToString(), segments);
            return IsAbsolute ? "/" + joined : (isSelf && joined.Length == 0 ? "." : joined);
        }

        private static string[] Normalize(IEnumerable<string> segs, bool absolute)
        {
            var list = new List<string>();
            foreach (var s in segs)
            {
                if (s == ParentSegment && list.Count > 0 && list[list.Count - 1] != ParentSegment)
                    list.RemoveAt(list.Count - 1);
                else if (s == ParentSegment && absolute)
                    continue; // above the root stays at the root
                else
                    list.Add(s);
            }
            return list.ToArray();
        }
    }
}
