/*
 * Declares closed, non-generic SerializableDictionary subclasses with string keys and string, int,
 * float, bool or GameEvent values, each marked [Serializable] so it can be used as a field type.
 */
using System;
using IOU;
using Newtonsoft.Json;
using UnityEngine;

// Wrapper for using serill with unity

namespace VELRALIX.Collections
{
    [System.Serializable]
public class DictStrings : SerializableDictionary<string, string>
{
    
}
[Serializable]
public class DictInt : SerializableDictionary<string, Int32> { }
[Serializable]
public class DictFloat : SerializableDictionary<string, Single> { }
[Serializable]
public class DictBool : SerializableDictionary<string, Boolean> { }
[Serializable]
public class EventDict : SerializableDictionary<string, GameEvent> { }


}
