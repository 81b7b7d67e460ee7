using System;
using System.IO;

using IOU;

namespace VELRALIX{

    /// <summary>
    /// Quest variant of the data parser that adds [bracketed] sub-headers and calls onQuestEnd on
    /// each closing brace.
    /// </summary>
    public static class QuestParser {

        private static readonly Type[] EnumTypes = new Type[] { };

        /// <summary>
        /// onSubPropertyEnter and onSubPropertyExit are never called here, and "{" raises no
        /// callback.
        /// </summary>
        public static void ParseDataFile(string path, Action<string> onHeader, Action<string> onSubHeader, Action<String> onSubPropertyEnter,
                                        Action onSubPropertyExit, Action onQuestEnd, Action<string, GameData> setPropertyValue){

            string[] fileContents = File.ReadAllLines(path);

            bool insideBlock = false;
            for (int i = 0; i < fileContents.Length; ++i) {
                string line = (fileContents[i]).Trim();
                if (string.IsNullOrEmpty(line) || line.StartsWith("//"))
                    continue;

                if (line[0] == '{') {
                    insideBlock = true;
                }
                else if (line[0] == '}') {
                    insideBlock = false;
                    onQuestEnd();
                }
                else if (line[0] == '[') {
                    //header
                    onSubHeader(line.Replace("[", string.Empty).Replace("]", string.Empty));
                }
                else if (insideBlock) {
                    ParseDataBlock(line, setPropertyValue);
                }
                else {
                    onHeader(line);
                }
            }

        }

        
        /// <summary>
        /// Same conversion order as PCParser: int, float, bool, enum, then raw string. A piece
        /// without '=' throws.
        /// </summary>
        public static void ParseDataBlock(string line, Action<string, GameData> setValue) {
            string[] assignments = line.Split(new char[] { ',' }, StringSplitOptions.RemoveEmptyEntries);

            for (int i = 0; i < assignments.Length; ++i) {
                int index = assignments[i].IndexOf('=');
                string varName = assignments[i].Substring(0, index).Trim();
                string value = assignments[i].Substring(index + 1).Trim();

                // if value contains multiple, return between-bits and add them all together?
                if (value.Contains("|")) {
                    string[] subValues = value.Split('|');
                    int newEnumValue = 0;
                    for (int j = 0; j < subValues.Length; ++j) {
                        string enumString = subValues[j].Trim();
                        int newValue = 0;
                        if (TryParseEnum(enumString, out newValue)) {
                            newEnumValue |= newValue;
                        }
                    }
                    setValue(varName, newEnumValue);
                }
                else {
                    int intValue = 0;
                    if (int.TryParse(value, out intValue)) {
                        setValue(varName, intValue);
                    }
                    else {
                        float floatValue = 0;
                        if (float.TryParse(value, System.Globalization.NumberStyles.Float, System.Globalization.CultureInfo.InvariantCulture, out floatValue)) {
                            setValue(varName, floatValue);
                        }
                        else {
                            bool boolValue = false;
                            if (bool.TryParse(value, out boolValue)) {
                                setValue(varName, boolValue);
                            }

                            // Check enums
                            else {
                                int enumValue = 0;
                                if (TryParseEnum(value, out enumValue)) {
                                    setValue(varName, enumValue);
                                }
                                else {
                                    setValue(varName, value);
                                }
                            }
                        }
                    }
                }
            }
        }


        /// <summary>
        /// Returns the first enum type that parses case-insensitively; with no types listed it
        /// always fails with -1.
        /// </summary>
        private static bool TryParseEnum(string value, out int result) {
            for (int i = 0; i < EnumTypes.Length; ++i) {
                Type enumType = EnumTypes[i];

                try {
                    result = (int)Enum.Parse(enumType, value, true);
                    return true;
                }
                catch { }
            }

            result = -1;
            return false;
        }


    }
}
