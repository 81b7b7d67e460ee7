/*
 * Prepares speech text for display using settings from VELRALIX_Defaults.ii, VELRALIX_Player.ii
 * and VELRALIX_GameOptions.ii. FormatMessage fills in variables for the focused object and the
 * selected inventory item. splitString breaks the text into lines, GetEmotions takes emotion tags
 * off each line's ends, and GetWordsPerSecond turns a line's word count into a display time.
 * Portrait and animator-ID lookups go through the defaults' maps and fall back to null or the
 * enum's value when no entry exists.
 */
using System;
using System.Linq;
using System.Text.RegularExpressions;
using UnityEngine;

namespace VELRALIX {
    /// <summary>
    /// Speech helpers: variable replacement, line splitting, emotion tags and reading time.
    /// </summary>
    public static class Utilities {

        public class ActorEmotionMessage {
            public ActorEmotions prefixEmotion;
            public ActorEmotions suffixEmotion;
            public string formattedMessage;
        }

        /// <summary>
        /// A null username, or one missing from the defaults' map, gives null; the null check also
        /// keeps a null key out of TryGetValue.
        /// </summary>
        public static Sprite GetUserPortrait(string username) {
            Sprite portrait;
            if (username != null && VELRALIX_Defaults.ii.UserPortraits.TryGetValue(username, out portrait)) {
                return portrait;
            }
            return null;
        }

        /// <summary>
        /// Empty variables are skipped; a missing focused object or selected item leaves its
        /// variables in the text.
        /// </summary>
        public static string FormatMessage(string message, InteractiveObject focusedObject) {
            VELRALIX_Defaults defaults = VELRALIX_Defaults.ii;
            if (focusedObject != null) {
                message = Replace(message, defaults.GetFocusedObjectFriendlyNameVariables(), focusedObject.friendlyName);
                message = Replace(message, defaults.GetFocusedObjectNameVariables(), focusedObject.Name);
                message = Replace(message, defaults.GetFocusedObjectArticleVariables(), focusedObject.article);
                // The state is replaced only when the object has an Openable component, and the
                // state's enum name becomes the text.
                if (focusedObject.GetComponent<Openable>() != null) {
                    message = Replace(message, defaults.OpenableState, focusedObject.GetComponent<Openable>().State.ToString());
                }
            }
            // The selected item is read whether or not there is a focused object, so item
            // variables can be filled in on their own.
            VELRALIX_Item selected = VELRALIX_Player.ii.SelectedInventoryObject;
            if (selected != null) {
                message = Replace(message, defaults.GetSelectedObjectFriendlyNameVariables(), selected.getFriendlyName());
                message = Replace(message, defaults.GetSelectedObjectNameVariables(), selected.getName());
            }
            return message;
        }

        static string Replace(string message, string variable, string value) {
            // string.Replace throws on a null or empty search string, so a variable left unset in
            // the defaults leaves the message unchanged instead.
            if (string.IsNullOrEmpty(variable)) return message;
            return message.Replace(variable, value);
        }

        public static string[] splitString(string message) {
            // "\r\n" is listed first so a Windows line break is not split into a line that ends in
            // "\r". StringSplitOptions.None keeps blank lines, so "a\n\nb" gives three entries.
            return message.Split(new[] { "\r\n", "\n" }, StringSplitOptions.None);
        }

        /// <summary>
        /// "[happy] Hi [sad]" gives prefix happy, suffix sad and the text "Hi". A tag that names no
        /// emotion stays in the text.
        /// </summary>
        public static ActorEmotionMessage GetEmotions(string segment) {
            ActorEmotionMessage result = new ActorEmotionMessage();
            result.prefixEmotion = ActorEmotions.normal;
            result.suffixEmotion = ActorEmotions.normal;
            // Only a bracketed word at the start, after optional whitespace, counts. If it names
            // no emotion, TryGetEmotion leaves prefixEmotion at normal and the tag is not removed.
            Match prefix = Regex.Match(segment, @"^\s*\[(\w+)\]");
            if (prefix.Success && TryGetEmotion(prefix.Groups[1].Value, out result.prefixEmotion)) {
                segment = segment.Substring(prefix.Length).Trim();
            }
            // The suffix is searched for after the prefix has been removed. For "[happy] Hi
            // [sad]", removing 7 characters and trimming leaves "Hi [sad]"; the suffix starts at
            // index 3, so the text becomes "Hi".
            Match suffix = Regex.Match(segment, @"\[(\w+)\]\s*$");
            if (suffix.Success && TryGetEmotion(suffix.Groups[1].Value, out result.suffixEmotion)) {
                segment = segment.Substring(0, suffix.Index).Trim();
            }
            result.formattedMessage = segment;
            return result;
        }

        static bool TryGetEmotion(string name, out ActorEmotions emotion) {
            // The match ignores case, so "[HAPPY]" finds happy. Enum.Parse is given the name
            // exactly as declared, taken from GetNames.
            string match = Enum.GetNames(typeof(ActorEmotions)).FirstOrDefault(n => string.Equals(n, name, StringComparison.OrdinalIgnoreCase));
            emotion = match == null ? ActorEmotions.normal : (ActorEmotions)Enum.Parse(typeof(ActorEmotions), match);
            return match != null;
        }

        public static int GetActorEmotionAnimatorID(ActorEmotions emotion) {
            int id;
            if (VELRALIX_Defaults.ii.ActorEmotionAnimatorID.TryGetValue(emotion, out id)) {
                return id;
            }
            // Without an entry in the defaults' map, the enum's value is used: normal 0, happy 1,
            // sad 2, angry 3.
            return (int)emotion;
        }

        /// <summary>
        /// Seconds a segment stays on screen: its words at the readable rate, kept between the
        /// options' minimum and maximum.
        /// </summary>
        public static float GetWordsPerSecond(string segment) {
            VELRALIX_GameOptions options = VELRALIX_GameOptions.ii;
            // Words are separated by spaces and tabs, and empty entries are dropped, so "a  b"
            // counts 2 and an empty segment counts 0.
            int words = segment.Split(new[] { ' ', '\t' }, StringSplitOptions.RemoveEmptyEntries).Length;
            // For example, 6 words at 2 readable words per second gives 3 seconds, which is then
            // held between the options' minimum and maximum.
            return Mathf.Clamp(words / options.ReadableWordsPerSecond, options.WordsPerSecondMin, options.WordsPerSecondMax);
        }
    }
}
