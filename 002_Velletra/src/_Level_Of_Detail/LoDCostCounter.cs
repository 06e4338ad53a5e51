using System.Collections.Generic;
using Assets.Scripts.ObjectsSystem;
using Velletra.Base.Settings;

namespace _Level_Of_Detail
{
    /// <summary>
    /// Adds up the estimated cost of the levels of detail presented: each object counts its
    /// instance cost, and a source asset shared by several objects counts its cost once.
    /// </summary>
    public class LoDCostCounter
    {
        public IReadonlySetting<long> TotalCost => totalCost;

        private readonly Setting<long> totalCost = new Setting<long>(0);
        private readonly Dictionary<string, int> sourceUsers = new Dictionary<string, int>();

        public void Present(LoDCapability cap)
        {
            if (cap == null)
                return;
            long delta = cap.InstanceCost;
            var key = cap.SourceKey ?? string.Empty;
            sourceUsers.TryGetValue(key, out var users);
            if (users == 0)
                delta += cap.SourceCost;
            sourceUsers[key] = users + 1;
            totalCost.Value += delta;
        }

        public void Unpresent(LoDCapability cap)
        {
            if (cap == null)
                return;
            var key = cap.SourceKey ?? string.Empty;
            if (!sourceUsers.TryGetValue(key, out var users) || users == 0)
                return;
            long delta = cap.InstanceCost;
            if (users == 1)
            {
                sourceUsers.Remove(key);
                delta += cap.SourceCost;
            }
            else
            {
                sourceUsers[key] = users - 1;
            }
            totalCost.Value -= delta;
        }
    }
}
