// Does Unity's part for the library, as Unity can't run here: it calls the save and load callbacks
// and reads and writes the pair list as Unity's serializer and inspector do.
using System;
using System.Linq;
using Rentetor.Tools;
using UnityEngine;

// A game's script creates and fills the dictionary.
var scores = new Rentetor.Tools.Generic.SerializedDictionary<string, int> { ["alice"] = 3, ["bob"] = 5 };
ISerializationCallbackReceiver unity = scores;

// Unity saves the object: it calls OnBeforeSerialize, then saves the pair list.
unity.OnBeforeSerialize();
Console.WriteLine("Saved pair list: " + string.Join(", ", scores.Pairs.Select(p => $"({p.Key}, {p.Value})")));

// Unity loads the object: it writes the loaded pair list, then calls OnAfterDeserialize.
scores.Pairs.Clear();
scores.Pairs.Add(new SPair<string, int> { Key = "carol", Value = 7 });
scores.Pairs.Add(new SPair<string, int> { Key = "dave", Value = 2 });
unity.OnAfterDeserialize();
Console.WriteLine("Loaded dictionary: " + Show(scores));

// The inspector edits the pair list in place and requests a pull; the next save pulls the edit in.
scores.Pairs[0] = new SPair<string, int> { Key = "carol", Value = 8 };
scores.RequestPull();
unity.OnBeforeSerialize();
Console.WriteLine("Dictionary after an inspector edit and a save: " + Show(scores));

static string Show(SerializedDictionaryBase<string, int, SPair<string, int>> dictionary) =>
    string.Join(", ", dictionary.Select(kvp => $"{kvp.Key}: {kvp.Value}"));
