/*
 * Tests drive the dictionary the way Unity would, calling its save and load callbacks and then
 * checking both the pair list and the dictionary contents. Save and Load act as the engine, and
 * Errors captures what a load or save logs. The tests cover each constructor, how the list is
 * rebuilt or left alone, validation under the dictionary's comparer, invalid lists, pull requests,
 * and custom pair types.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using Sirenix.OdinInspector;
using UnityEngine;
using Xunit;
using Dict = Rentetor.Tools.Generic.SerializedDictionary<string, int>;

// Loads log through Console.Error, which the tests capture: they must not run side by side.
[assembly: CollectionBehavior(DisableTestParallelization = true)]

namespace Rentetor.Tools.Tests
{
    public class SerializedDictionaryTests
    {
        /// <summary>
        /// A pair type derived from Pair, used to check that the dictionary builds and reads pairs
        /// of a type given as its third type argument.
        /// </summary>
        public class NamedPair : Pair<string, int> { }

        /// <summary>
        /// A value that is its own pair: Value returns the item itself, so the list holds the items
        /// and each load takes the key from Key.
        /// </summary>
        public class Item : IPair<string, Item>
        {
            public string Key { get; set; }
            public Item Value => this;
        }

        /// <summary>
        /// Takes the interface so each call goes through the same callback that Unity calls.
        /// </summary>
        private static void Save(ISerializationCallbackReceiver dictionary) => dictionary.OnBeforeSerialize();

        private static void Load(ISerializationCallbackReceiver dictionary) => dictionary.OnAfterDeserialize();

        private static SPair<string, int> P(string key, int value) => new SPair<string, int> { Key = key, Value = value };

        private static IEnumerable<(string, int)> Items(IEnumerable<SPair<string, int>> pairs) =>
            pairs.Select(p => (p.Key, p.Value));

        /// <summary>
        /// Runs the action with standard error sent to a StringWriter and returns what was written;
        /// the finally block restores the old writer even if the action throws, so later output is
        /// not captured.
        /// </summary>
        private static string Errors(Action action)
        {
            TextWriter standardError = Console.Error;
            var errors = new StringWriter();
            Console.SetError(errors);
            try
            {
                action();
            }
            finally
            {
                Console.SetError(standardError);
            }

            return errors.ToString();
        }

        [Fact]
        public void ReadyDictionary_IsCreatedFromEachSource_AndUsedAsADictionary()
        {
            var source = new Dictionary<string, int> { ["a"] = 1 };
            Assert.Empty(new Dict());
            Assert.Empty(new Dict(4));
            Assert.Equal(source, new Dict(source));
            Assert.Equal(source, new Dict(new[] { ("a", 1) }));

            // The comparer governs the keys: "a" finds the entry stored as "A", so one entry with
            // value 2 remains.
            var ignoringCase = new Dict(StringComparer.OrdinalIgnoreCase) { ["A"] = 1 };
            ignoringCase["a"] = 2;
            Assert.Equal(2, Assert.Single(ignoringCase).Value);
            Assert.True(ignoringCase.Remove("a"));
        }

        [Fact]
        public void TupleSources_NullOrEmptyGiveAnEmptyDictionary_ARepeatedKeyThrows()
        {
            Assert.Empty(new Dict((IEnumerable<(string, int)>)null));
            Assert.Empty(new Dict(Array.Empty<(string, int)>(), StringComparer.Ordinal));
            // The second source repeats a key only under the comparer: "A" equals "a" when case is
            // ignored.
            Assert.Throws<ArgumentException>(() => new Dict(new[] { ("a", 1), ("a", 2) }));
            Assert.Throws<ArgumentException>(() => new Dict(new[] { ("a", 1), ("A", 2) }, StringComparer.OrdinalIgnoreCase));
        }

        [Fact]
        public void Save_RebuildsTheListInDictionaryOrder_AndLeavesAnAgreeingListAlone()
        {
            var d = new Dict { ["b"] = 2, ["a"] = 1 };
            // The stray "z" pair is not in the dictionary, so the save rebuilds the list as b, a
            // and drops it.
            d.Pairs.Add(P("z", 9));
            Save(d);
            Assert.Equal(new[] { ("b", 2), ("a", 1) }, Items(d.Pairs));

            // The reversed list holds the same pairs, and the save keeps its a, b order instead of
            // rewriting it.
            d.Pairs.Reverse();
            Save(d);
            Assert.Equal(new[] { ("a", 1), ("b", 2) }, Items(d.Pairs));
        }

        [Fact]
        public void Load_MakesTheListsPairsTheContents()
        {
            var d = new Dict { ["x"] = 5 };
            // After the load, "x" is gone, because the list replaces the whole contents.
            d.Pairs.AddRange(new[] { P("a", 1), P("b", 2) });
            Load(d);
            Assert.Equal(new Dictionary<string, int> { ["a"] = 1, ["b"] = 2 }, d);
        }

        [Fact]
        public void ValidateList_RejectsANullOrRepeatedKey_UnderTheComparer()
        {
            var d = new Dict(StringComparer.OrdinalIgnoreCase);
            string message = string.Empty;
            // The type starts as None so the first assert shows that a valid list leaves it
            // untouched.
            InfoMessageType? type = InfoMessageType.None;
            Assert.True(d.ValidateList(new List<SPair<string, int>> { P("a", 1), P("b", 2) }, ref message, ref type));
            Assert.Equal(InfoMessageType.None, type);

            Assert.False(d.ValidateList(new List<SPair<string, int>> { P("a", 1), P(null, 2) }, ref message, ref type));
            Assert.Contains("index 1 is null", message);
            Assert.Equal(InfoMessageType.Error, type);

            type = InfoMessageType.None;
            Assert.False(d.ValidateList(new List<SPair<string, int>> { P("a", 1), P("b", 2), P("A", 3) }, ref message, ref type));
            Assert.Contains("key A at index 2", message);
            Assert.Contains("index 0", message);
            Assert.Equal(InfoMessageType.Error, type);
        }

        [Fact]
        public void InvalidList_IsLoggedOnLoad_LoadedInPart_AndPatchedOnSave()
        {
            var d = new Dict();
            // Trace: the null at index 1 is logged, and the other pairs still load in order, with
            // the later "a" winning, which gives a=2 and b=3.
            d.Pairs.AddRange(new[] { P("a", 1), P(null, 5), P("a", 2), P("b", 3) });
            Assert.Contains("index 1 is null", Errors(() => Load(d)));
            Assert.Equal(new Dictionary<string, int> { ["a"] = 2, ["b"] = 3 }, d);

            d["a"] = 4;
            d["c"] = 6;
            // The invalid list is patched rather than rebuilt: the first "a" pair takes 4, the
            // null and repeated pairs stay, and "c" is appended.
            Save(d);
            Assert.Equal(new (string, int)[] { ("a", 4), (null, 5), ("a", 2), ("b", 3), ("c", 6) }, Items(d.Pairs));
        }

        [Fact]
        public void ListWithAKeyTwice_IsNotInSync_SoLoadLogsItAndKeepsOnlyTheListsKeys()
        {
            var d = new Dict { ["a"] = 1, ["b"] = 2 };
            // The list repeats "a", so the load logs index 1 and keeps only the list's keys, which
            // drops "b".
            d.Pairs.AddRange(new[] { P("a", 1), P("a", 1) });
            Assert.Contains("key a at index 1", Errors(() => Load(d)));
            Assert.Equal(new Dictionary<string, int> { ["a"] = 1 }, d);
        }

        [Fact]
        public void RequestedPull_TakesAValidEditIn_AndWaitsWhileTheEditIsInvalid()
        {
            var d = new Dict { ["a"] = 1 };
            Save(d);
            d.Pairs[0] = P("a", 2);
            d.RequestPull();
            Save(d);
            Assert.Equal(2, d["a"]);

            // A repeated key makes the pulled list invalid, so this save logs the problem and
            // leaves both the list and the dictionary as they were.
            d.Pairs.Add(P("a", 3));
            d.RequestPull();
            Errors(() => Save(d));
            Assert.Equal(new[] { ("a", 2), ("a", 3) }, Items(d.Pairs));

            // No new RequestPull is made here, yet this save still pulls the fixed list, because
            // the earlier request waits until the list is valid.
            d.Pairs[1] = P("b", 3);
            Save(d);
            Assert.Equal(new Dictionary<string, int> { ["a"] = 2, ["b"] = 3 }, d);
        }

        [Fact]
        public void OnDeserialization_PushesTheDictionaryIntoADisagreeingList_ThenPullsItBack()
        {
            var d = new Dict { ["a"] = 1 };
            d.Pairs.AddRange(new[] { P("b", 2), P("b", 3) });
            // Trace: "a" is pushed onto the end of the list, then the list is pulled back, so the
            // later "b" (3) wins.
            Errors(() => d.OnDeserialization(null));
            Assert.Equal(new[] { ("b", 2), ("b", 3), ("a", 1) }, Items(d.Pairs));
            Assert.Equal(new Dictionary<string, int> { ["b"] = 3, ["a"] = 1 }, d);
        }

        [Fact]
        public void CustomPairClass_IsSavedAsNewPairs_AndLoadedFrom()
        {
            var d = new SerializedDictionary<string, int, NamedPair> { ["a"] = 1 };
            Save(d);
            NamedPair saved = Assert.Single(d.Pairs);
            Assert.Equal(("a", 1), (saved.Key, saved.Value));

            d.Pairs.Add(new NamedPair { Key = "b", Value = 2 });
            Load(d);
            Assert.Equal(new Dictionary<string, int> { ["a"] = 1, ["b"] = 2 }, d);
        }

        [Fact]
        public void ValuesThatCarryTheirKey_AreSavedThemselves_AndKeyedByItOnLoad()
        {
            var sword = new Item { Key = "sword" };
            var d = new SerializedDictionary<string, Item> { ["sword"] = sword };
            Save(d);
            // The saved pair is the item itself, not a copy.
            Assert.Same(sword, Assert.Single(d.Pairs));

            var shield = new Item { Key = "shield" };
            d.Pairs.Add(shield);
            Load(d);
            Assert.Same(shield, d["shield"]);
            Assert.Equal(2, d.Count);
        }
    }
}
