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
Console.WriteLine("Loaded dictionary: " + string.Join(", ", scores.Select(kvp => $"{kvp.Key}: {kvp.Value}")));
