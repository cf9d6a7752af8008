/*
 * Game-wide save record. It holds the current chapter, the last dialog and facing direction, the
 * dialogs shown in this chapter, two level flags, the collected items and the time spent in the
 * level. The level flags and new items save everything at once through the ClientData service.
 * Changes to the chapter, dialog, direction, shown dialogs and time stay in memory until some
 * other save writes them. Changing the chapter also clears per-chapter state and reloads every
 * DataManager table, because the dialog and option tables choose their file by LastChapter.
 */
using GuiltyGate.UI;
using System.Collections.Generic;
using SybeVo;
using SybeVo.Data;
using SybeVo.Json;

namespace GuiltyGate.Data
{
    public class GameData : SavableData
    {
        public class GameSaveData
        {
            public string LastDialog { get; set; }
            public string LastChapter { get; set; }
            public Direction LastDirection { get; set; }
            public List<string> ShowDialogs { get; set; }
            public bool CurrentLevelClear { get; set; }
            public bool CurrentLevelOption { get; set; }
            public List<string> KeyItem { get; set; }
            public List<string> NormalItem { get; set; }
            public float LevelTime { get; set; }

            public GameSaveData()
            {
                // A new save starts at dialog "1" in chapter "0". The chapter string feeds the
                // table paths, which gives the "_000" files.
                LastDialog = "1";
                LastChapter = "0";
                LastDirection = Direction.W;
                ShowDialogs = new List<string>();
                CurrentLevelClear = false;
                CurrentLevelOption = false;
                KeyItem = new List<string>();
                NormalItem = new List<string>();
                LevelTime = 0f;
            }
        }

        private GameSaveData m_data = null;

        public GameData()
        {
            Reset();
        }

        public GameSaveData Data
        {
            get { return m_data; }
        }

        private void Reset()
        {
            m_data = new GameSaveData();
        }

        public void SetLastChapter(string chapter)
        {
            m_data.LastChapter = chapter;
            // Shown dialogs and level time belong to one chapter, so they are cleared here.
            m_data.ShowDialogs.Clear();
            m_data.LevelTime = 0f;
            // This must follow the assignment above, because the reload reads LastChapter to
            // choose the new dialog and option files.
            Services.Get<DataManager>().Load();
        }

        public void SetLastDialog(string dialogKey)
        {
            m_data.LastDialog = dialogKey;
        }

        public void SetLastDirection(Direction direction)
        {
            m_data.LastDirection = direction;
        }

        public void SetShowDialog(string dialogKey)
        {
            // Duplicates are ignored, so each key is listed at most once.
            if (!m_data.ShowDialogs.Contains(dialogKey))
            {
                m_data.ShowDialogs.Add(dialogKey);
            }
        }

        public void SetCurrentLevelClear(bool value)
        {
            m_data.CurrentLevelClear = value;
            // Writes every record, not only this one.
            Services.Get<ClientData>().Save();
        }

        public void SetCurrentLevelOption(bool value)
        {
            m_data.CurrentLevelOption = value;
            Services.Get<ClientData>().Save();
        }

        public void AddKeyItem(string key)
        {
            // Only a new key is added and saved. A key already held causes no change and no save.
            if (!m_data.KeyItem.Contains(key))
            {
                m_data.KeyItem.Add(key);
                Services.Get<ClientData>().Save();
            }
        }

        public void AddNormalItem(string key)
        {
            if (!m_data.NormalItem.Contains(key))
            {
                m_data.NormalItem.Add(key);
                Services.Get<ClientData>().Save();
            }
        }

        public void UpdateLevelTime(float deltaTime)
        {
            // The total only grows in memory. It is written when anything else saves, and
            // SetLastChapter sets it back to 0.
            m_data.LevelTime += deltaTime;
        }

        public override string Name
        {
            get { return "GameData"; }
        }

        public override void Load(Dictionary<string, object> data)
        {
            if (!data.ContainsKey(Name))
            {
                return;
            }

            try
            {
                m_data = JsonConverter.Deserialize<GameSaveData>((string)data[Name]);
            }
            catch
            {
                // A bad entry replaces the whole record with defaults, including the chapter and
                // items.
                Reset();
            }
        }

        public override void Save(ref Dictionary<string, object> data)
        {
            data[Name] = JsonConverter.Serialize(m_data);
        }
    }
}
