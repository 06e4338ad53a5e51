using System;

namespace Velletra.Comm.Comm.LocalTypes
{
    /// <summary>
    /// The id the server gave a journal entry; equal ids name the same entry.
    /// </summary>
    public sealed class OperationIdLive : IEquatable<OperationIdLive>
    {
        public OperationIdLive(string id)
        {
            Id = id;
        }

        public string Id { get; }

        public bool Equals(OperationIdLive other) => other != null && other.Id == Id;

        public override bool Equals(object obj) => Equals(obj as OperationIdLive);

        public override int GetHashCode() => Id?.GetHashCode() ?? 0;

        public override string ToString() => Id;
    }
}
