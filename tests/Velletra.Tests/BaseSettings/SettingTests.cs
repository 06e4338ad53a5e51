/*
 * Tests for settings: change events fire only on real changes and carry new and old values,
 * derived settings follow their sources until disposed, a sub-setting follows whichever inner
 * setting is selected, and AwaitPredicate completes on a match.
 */
using System.Collections.Generic;
using System.Threading.Tasks;
using Velletra.Base.Settings;
using Xunit;

namespace Velletra.Tests.BaseSettings
{
    public class SettingTests
    {
        [Fact]
        public void SettingRaisesOncePerRealChangeWithNewAndOld()
        {
            var s = new Setting<string>("a");
            var seen = new List<(string, string)>();
            s.ChangedEvent += (n, o) => seen.Add((n, o));

            // Setting the current value raises nothing, so only the change to "b" is recorded.
            s.Value = "a";
            s.Value = "b";

            Assert.Equal(new[] { ("b", "a") }, seen);
        }

        [Fact]
        public void TranslatedSettingFollowsSourceAndSkipsEqualResults()
        {
            var src = new Setting<int>(1);
            var tens = src.Translating(x => x / 10);
            var seen = new List<(int, int)>();
            tens.ChangedEvent += (n, o) => seen.Add((n, o));

            // Under integer division 5 / 10 is 0, equal to the current 0, so there is no event; 25
            // gives 2 and one event (2, 0).
            src.Value = 5;
            src.Value = 25;

            Assert.Equal(2, tens.Value);
            Assert.Equal(new[] { (2, 0) }, seen);
        }

        [Fact]
        public void TwoSourceSettingChangesWhenTheSourceItIgnoresChanges()
        {
            var sort = new Setting<int>(1);
            var flip = new Setting<bool>(false);
            var setting = new MultiTranslatingSetting<int, bool, int>(sort, flip, (s, f) => s);
            var count = 0;
            setting.ChangedEvent += (n, o) => count++;

            // The function returns s, so the value stays 1, yet the change of flip still raises
            // one event.
            flip.Value = true;

            Assert.Equal(1, count);
        }

        [Fact]
        public void DisposedDerivedSettingStopsFollowing()
        {
            var a = new Setting<bool>(true);
            var b = new Setting<bool>(false);
            // true AND NOT false is true; setting b to true below turns it false.
            var both = a.AndSetting(b.Inverse());
            var count = 0;
            both.Bind(v => count++);
            b.Value = true;
            Assert.False(both.Value);

            both.Dispose();
            b.Value = false;

            // The count stays where it was before Dispose, so the change of b back to false is not
            // delivered.
            Assert.Equal(2, count);
        }

        [Fact]
        public void SubSettingFollowsTheSelectedInnerSetting()
        {
            var first = new Setting<string>("x");
            var second = new Setting<string>("y");
            var outer = new Setting<ISetting<string>>(first);
            var sub = outer.SubSettingReadonly(s => s, "none");
            var seen = new List<string>();
            sub.ChangedEvent += (n, o) => seen.Add(n);

            outer.Value = second;
            first.Value = "ignored";
            second.Value = "z";
            // Clearing the outer setting falls back to "none"; the change of first is not reported
            // because first is no longer selected.
            outer.Value = null;

            Assert.Equal(new[] { "y", "z", "none" }, seen);
        }

        [Fact]
        public async Task AwaitPredicateCompletesWhenTheValueMatches()
        {
            var count = new Setting<int>(3);
            var done = count.AwaitPredicate(c => c == 0);
            count.Value = 1;
            Assert.False(done.IsCompleted);

            count.Value = 0;

            // WaitAsync throws if the task has not completed within five seconds, failing the
            // test.
            await done.WaitAsync(System.TimeSpan.FromSeconds(5));
        }
    }
}
