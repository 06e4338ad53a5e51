/*
 * Tests for the notifying collections: list item events seen through a read-only covariant view, a
 * sorter and translator that follow their source, and a dictionary filter that re-checks an entry
 * when its hook fires.
 */
using System.Collections.Generic;
using Velletra.Base.Settings;
using Xunit;

namespace Velletra.Tests.BaseSettings
{
    public class NotifyListTests
    {
        [Fact]
        public void ItemEventsCarryTheItemAndIndex()
        {
            var list = new NotifyList<string> { "a", "c" };
            // The string list is viewed as a read-only list of object, so every handler below
            // receives items as object.
            IReadonlyNotifyList<object> view = list;
            var seen = new List<string>();
            view.ItemAddedEvent += (l, item, index) => seen.Add($"added {item}@{index}");
            view.ItemRemovingEvent += (l, item, index) => seen.Add($"removing {item}@{index}");
            view.ItemRemovedEvent += (l, item) => seen.Add($"removed {item} count {l.Count}");
            view.ItemChangingEvent += (l, repl, prev, index) => seen.Add($"changing {prev}->{repl}@{index}");
            view.ItemChangedEvent += (l, index) => seen.Add($"changed @{index}");

            list.Insert(1, "b");
            list[2] = "d";
            // Assigning the value the slot already holds raises nothing, so only one
            // changing/changed pair is expected.
            list[2] = "d";
            list.Remove("a");

            // Removal fires twice: removing first, at index 0, then removed, after the count has
            // dropped from 3 (a, b, d) to 2.
            Assert.Equal(new[]
            {
                "added b@1", "changing c->d@2", "changed @2", "removing a@0", "removed a count 2"
            }, seen);
            Assert.Equal(2, list.CountSetting.Value);
        }

        [Fact]
        public void TranslatorAndSorterFollowTheSource()
        {
            var src = new NotifyList<int> { 3, 1 };
            var sorted = new NotifyListSorter<int>(src, new OrderFunc<int>((a, b) => a.CompareTo(b), true));
            var names = new NotifyListTranslator<int, string>(sorted.Result, i => "n" + i);

            src.Add(2);
            src.Remove(3);
            // The translator reorders with the sorter, so source 1, 2 yields n1, n2.
            sorted.ReplaceOrder(new OrderFunc<int>((a, b) => a.CompareTo(b)));

            Assert.Equal(new[] { "n1", "n2" }, names.Result);
        }

        [Fact]
        public void DynamicDictionaryFilterRechecksAnEntryWhenItsHookFires()
        {
            var flags = new NotifyDictionary<string, Setting<bool>>
            {
                { "a", new Setting<bool>(true) }, { "b", new Setting<bool>(false) }
            };
            var shown = new NotifyDictionaryFiltererDynamic<string, Setting<bool>>(flags, (k, v) => v.Value,
                (k, v, recheck) => new[] { v.Hook(recheck) });
            var mapped = new NotifyDictionaryListMapper<string, Setting<bool>, string>(shown.Result, (k, v) => k, string.CompareOrdinal);

            flags["b"].Value = true;
            flags["a"].Value = false;

            Assert.Equal(new[] { "b" }, mapped.Result);
        }
    }
}
