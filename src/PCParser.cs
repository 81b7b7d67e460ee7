/*
 * Reads a line-based data file and reports its structure through callbacks. Lines outside braces
 * are headers, and '{' and '}' open and close a block. Each line inside a block holds
 * comma-separated name=value pairs. ParseDataBlock types each value, trying int, then float, then
 * bool, then enum, and falls back to the raw string before passing it on with its name. All parsed
 * state lives in the caller's callbacks, which fire in file order, e.g. header, open, properties,
 * close.
 */
using System;
using System.IO;

using IOU;

public static class PCParser {

    /// <summary>
    /// Enum types that TryParseEnum tries in order; as declared the array is empty, so no enum
    /// match is found.
    /// </summary>
    private static readonly Type[] EnumTypes = new Type[] { };

    
	public static void ParseDataFile(string path, Action<string> onHeader, 
		Action onOpenBracket, Action onCloseBracket, Action<string, GameData> setPropertyValue) {

        // ISSUE #1: .ToCharArray(0, MAX_FILE_SIZE) was throwing an exception with the error fliename too long
    	// ISSUE #2: ReadToEnd() giving more unity spewing out strings that no longer resemble valid data
    	// https://support.unity3d.com/hc/en-us/articles/206483516-NotSupportedException-The-given-path-s-format-is-not-supported-
	    string[] fileContents = File.ReadAllLines(path);

        // Only one level is tracked: any '}' ends the block, and text after a brace on the same
        // line is ignored.
        bool insideBlock = false;
        for(int i = 0; i < fileContents.Length; ++i) {
            string line = (fileContents[i]).Trim();
            if (string.IsNullOrEmpty(line) || line.StartsWith("//"))
                continue;
            
            if(line[0] == '{') {
                insideBlock = true;
                onOpenBracket();
            }
            else if(line[0] == '}') {
                insideBlock = false;
                onCloseBracket();
            }
            else if(insideBlock) {
           		ParseDataBlock(line, setPropertyValue);
            }
            else {
                onHeader(line);
            }
        }
    }

    
    public static void ParseDataBlock(string line, Action<string, GameData> setValue) {
        // Empty entries from a trailing comma are dropped. Each remaining entry must contain '=',
        // or IndexOf gives -1 and Substring throws, and a value cannot contain a comma. Example:
        // "speed = 2.5, alive = true" sets speed as float 2.5, since int fails, and alive as bool
        // true.
        string[] assignments = line.Split(new char[] { ',' }, StringSplitOptions.RemoveEmptyEntries);

        for(int i = 0; i < assignments.Length; ++i) {
            int index                       = assignments[i].IndexOf('=');
            string varName                  = assignments[i].Substring(0, index).Trim();
            string value                    = assignments[i].Substring(index + 1).Trim();

            // if value contains multiple, return between-bits and add them all together?
            if(value.Contains("|")) {
            	string[] subValues 			= value.Split('|');
            	// Parts are OR-ed together; a part that matches no enum adds nothing, so with no
            	// enum types the value sent is 0.
            	int newEnumValue			= 0;
            	for(int j = 0; j < subValues.Length; ++j) {
            		string enumString		= subValues[j].Trim();
            		int newValue 			= 0;
            		if(TryParseEnum(enumString, out newValue)) {
            			newEnumValue		|= newValue;
            		}
            	}
            	setValue(varName, newEnumValue);
            }
            else {
            	int intValue 				= 0;
            	if(int.TryParse(value, out intValue)) {
            		setValue(varName, intValue);
            	}
            	else {
            		float floatValue 		= 0;
            		// Invariant culture makes "2.5" parse the same on every locale;
            		// NumberStyles.Float also accepts exponents, e.g. "1e3" gives 1000.
            		if(float.TryParse(value, System.Globalization.NumberStyles.Float, System.Globalization.CultureInfo.InvariantCulture, out floatValue)) {
            			setValue(varName, floatValue);
            		}
            		else {
            			bool boolValue 		= false;
            			if(bool.TryParse(value, out boolValue)) {
            				setValue(varName, boolValue);
            			}

            			// Check enums
            			else {
            				int enumValue 		= 0;
            				if(TryParseEnum(value, out enumValue)) {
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
    /// Tries each enum type, ignoring case. Enum.Parse throws on no match, which the empty catch
    /// skips; with no match, result is -1.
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
