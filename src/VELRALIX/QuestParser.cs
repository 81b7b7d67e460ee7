/*
 * Reads a quest data file line by line like PCParser.ParseDataFile, with its own callbacks. '{'
 * only marks the block, and '}' ends it and calls onQuestEnd. A line starting with '[' becomes a
 * sub-header, while block lines go to PCParser.ParseDataBlock.
 */
using System;
using System.IO;

using IOU;

namespace VELRALIX{

    public static class QuestParser {

        public static void ParseDataFile(string path, Action<string> onHeader, Action<string> onSubHeader, Action<String> onSubPropertyEnter,
                                        Action onSubPropertyExit, Action onQuestEnd, Action<string, GameData> setPropertyValue){

            string[] fileContents = File.ReadAllLines(path);

            bool insideBlock = false;
            for (int i = 0; i < fileContents.Length; ++i) {
                string line = (fileContents[i]).Trim();
                if (string.IsNullOrEmpty(line) || line.StartsWith("//"))
                    continue;

                // '[' is tested before the block flag, so "[Step 1]" is always the sub-header
                // "Step 1", with every bracket removed.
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
                    // Values are typed as in every data file: int, float, bool, enum, then raw string.
                    PCParser.ParseDataBlock(line, setPropertyValue);
                }
                else {
                    onHeader(line);
                }
            }

        }

    }
}
