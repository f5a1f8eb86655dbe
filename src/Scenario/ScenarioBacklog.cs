/*
 * Keeps the story backlog in a per-chapter text file so it can be rebuilt into Utage after a
 * reload. Lines are stored as character::content. AppendText collects them in a static buffer and
 * Text exposes it, while SaveText or SaveChoice append to the file and empty the buffer. LoadText
 * replays each stored pair into the engine's page and backlog, and it remembers the last pair for
 * CompareText.
 */
using Game.DownloadPlugin.Download.Manager;
using System;
using System.Collections.Generic;
using System.Text;
using UnityEngine;
using Utage;

namespace Game.Scenario
{
    /// <summary>
    /// バックログ保持したい
    /// </summary>
    public class ScenarioBacklog
    {
        private const string SPLITTER = "::";
        private static StringBuilder stringBuilder;

        private static string lastContent;
        private static string lastCharacter;

        static ScenarioBacklog()
        {
            stringBuilder = new StringBuilder();
        }

        private static void ClearStringBuilder()
        {
            stringBuilder.Length = 0;
        }

        public static void AppendText(string character, string content)
        {
            stringBuilder.AppendLine(character + SPLITTER + content);
        }

        public static void SaveText(string str)
        {
            // The file is ScenarioText/<chapter group id>_<Utage file name>, for example
            // ScenarioText/12_ch01. It is appended to and never overwritten.
            FileManager.AppendAllText(FileManager.PathFormat(Scenario.SCENARIO_TEXT_PATH + ScenarioData.CurrentChapterGroupID + "_" + ScenarioData.UtageFileName), str);
            ClearStringBuilder();
        }

        public static void SaveChoice(string title, string str)
        {
            FileManager.AppendAllText(FileManager.PathFormat(Scenario.SCENARIO_TEXT_PATH + ScenarioData.CurrentChapterGroupID + "_" + ScenarioData.UtageFileName), title + SPLITTER + str);
            ClearStringBuilder();
        }

        public static void ClearText()
        {
            if (FileManager.DirectoryExists(FileManager.PathFormat(Scenario.SCENARIO_TEXT_PATH)))
            {
                // Deletes the whole ScenarioText folder, so every chapter's saved backlog goes,
                // not just the current one.
                FileManager.DeleteFolder(FileManager.PathFormat(Scenario.SCENARIO_TEXT_PATH));
            }
        }

        public static void LoadText(string fileName, AdvEngine advEngine)
        {
            if (FileManager.Exists(fileName))
            {
                List<string> list = FileManager.ReadLines(FileManager.PathFormat(fileName));

                foreach (var content in list)
                {
                    // Splitting "A::b::c" gives three parts, of which only "A" and "b" are used;
                    // lines without the separator are skipped.
                    string[] strs = content.Split(new string[] { SPLITTER }, StringSplitOptions.None);
                    if (strs.Length < 2)
                    {
                        continue;
                    }
                    SetBacklog(strs[0], strs[1], advEngine);
                }
            }
            else
            {
                ClearText();
            }
        }

        private static void SetBacklog(string character, string content, AdvEngine advEngine)
        {
            advEngine.Page.SetCharacterText(content, character);
            advEngine.BacklogManager.AddLog(content, character, null);

            lastContent = content;
            lastCharacter = character;
        }

        public static string Text
        {
            get { return stringBuilder.ToString(); }
        }

        public static bool CompareText(string character, string content)
        {
            // Both last fields start null, so before any load CompareText(null, null) is true and
            // any non-null pair is false.
            return lastCharacter == character && lastContent == content;
        }
    }
}
