// Stand-in for Utage's engine parts: config (skip, auto, speed), parameters, UI status, the message page,
// the backlog, graphic groups, save data (quick save kept in a file) and the AssetFileManager.
using System.Collections.Generic;
using System.IO;
using Newtonsoft.Json;
using UnityEngine;

namespace Utage
{
    public class AdvConfig
    {
        public bool IsSkip { get; set; }

        public bool IsAutoBrPage { get; set; }

        public float MessageSpeed { get; set; } = 0.5f;

        public float MessageWindowTransparency { get; set; }
    }

    public class AdvParamManager
    {
        private readonly Dictionary<string, object> values = new Dictionary<string, object>();

        /// <summary>
        /// This stub stores any key with any value and always returns true, unlike Utage, whose
        /// TrySetParameter returns false when the key names no defined parameter.
        /// </summary>
        public bool TrySetParameter(string key, object parameter)
        {
            values[key] = parameter;
            return true;
        }

        internal Dictionary<string, object> Save()
        {
            return new Dictionary<string, object>(values);
        }

        internal void Load(Dictionary<string, object> saved)
        {
            if (saved == null)
            {
                return;
            }
            foreach (KeyValuePair<string, object> pair in saved)
            {
                values[pair.Key] = pair.Value;
            }
        }
    }

    public class AdvUiManager
    {
        public enum UiStatus
        {
            Default,
            Backlog,
            HideMessageWindow
        }

        public UiStatus Status { get; set; }
    }

    public class AdvPage
    {
        public string NameText { get; private set; }

        public string TextData { get; private set; }

        public void SetCharacterText(string text, string characterName)
        {
            TextData = text;
            NameText = characterName;
        }

        internal void Clear()
        {
            TextData = null;
            NameText = null;
        }
    }

    public class AdvBacklog
    {
        public AdvBacklog(string text, string name, string voiceFileName)
        {
            Text = text;
            Name = name;
            VoiceFileName = voiceFileName;
        }

        public string Text { get; private set; }

        public string Name { get; private set; }

        public string VoiceFileName { get; private set; }
    }

    public class AdvBacklogManager
    {
        private readonly List<AdvBacklog> backlogs = new List<AdvBacklog>();

        public List<AdvBacklog> Backlogs
        {
            get { return backlogs; }
        }

        public void AddLog(string text, string characterName, string voiceFileName = null)
        {
            backlogs.Add(new AdvBacklog(text, characterName, voiceFileName));
        }

        public void Clear()
        {
            backlogs.Clear();
        }
    }

    public class AdvGraphicGroup
    {
        public AdvGraphicGroup(string name)
        {
            Name = name;
        }

        public string Name { get; private set; }

        public bool IsVisible { get; internal set; }

        /// <summary>
        /// The fade time is ignored and the group is hidden at once in this stub, unlike Utage,
        /// which fades the group's objects out over fadeTime.
        /// </summary>
        public void FadeOutAll(float fadeTime)
        {
            IsVisible = false;
        }
    }

    public class AdvGraphicManager
    {
        public readonly List<AdvGraphicGroup> allGruop = new List<AdvGraphicGroup>
        {
            new AdvGraphicGroup("Bg"),
            new AdvGraphicGroup("Character"),
            new AdvGraphicGroup("Sprite")
        };

        internal void Show()
        {
            foreach (AdvGraphicGroup group in allGruop)
            {
                group.IsVisible = true;
            }
        }
    }

    public class AdvSaveData
    {
        public AdvSaveData(string label, Dictionary<string, object> @params)
        {
            Label = label;
            Params = @params;
        }

        public string Label { get; private set; }

        public Dictionary<string, object> Params { get; private set; }
    }

    public class AdvSaveManager
    {
        public Texture2D CaptureTexture { get; set; }

        public AdvSaveData QuickSaveData
        {
            get
            {
                string path = QuickSavePath;
                return File.Exists(path) ? JsonConvert.DeserializeObject<AdvSaveData>(File.ReadAllText(path)) : null;
            }
        }

        public void ClearCaptureTexture()
        {
            if (CaptureTexture != null)
            {
                Object.Destroy(CaptureTexture);
            }
            CaptureTexture = null;
        }

        internal void WriteQuickSave(AdvSaveData data)
        {
            string path = QuickSavePath;
            Directory.CreateDirectory(Path.GetDirectoryName(path));
            File.WriteAllText(path, JsonConvert.SerializeObject(data));
        }

        private static string QuickSavePath
        {
            get { return Path.Combine(Application.persistentDataPath, "Utage", "QuickSave.json"); }
        }
    }

    public class AssetFileManager
    {
        private static AssetFileManager instance;

        private readonly Dictionary<string, bool> files = new Dictionary<string, bool>();

        static AssetFileManager()
        {
            Engine.Resetting += () => instance = null;
        }

        public static AssetFileManager GetInstance()
        {
            if (instance == null)
            {
                instance = new AssetFileManager();
            }
            return instance;
        }

        public void ClearUnuseFile()
        {
            List<string> unused = new List<string>();
            foreach (KeyValuePair<string, bool> file in files)
            {
                if (!file.Value)
                {
                    unused.Add(file.Key);
                }
            }
            foreach (string path in unused)
            {
                files.Remove(path);
            }
        }

        internal void Use(string path)
        {
            files[path] = true;
        }

        internal void Unuse(string path)
        {
            if (files.ContainsKey(path))
            {
                files[path] = false;
            }
        }
    }
}
