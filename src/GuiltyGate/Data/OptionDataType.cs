/*
 * Option table for the current chapter. Each entry holds a description and the dialog and chapter
 * it triggers. As with the dialog table, its resource path comes from the saved LastChapter, so
 * the DataManager reload inside GameData.SetLastChapter switches it to the new chapter's file.
 */
using SybeVo;
using SybeVo.Json;
using SybeVo.Resource;
using UnityEngine;

namespace GuiltyGate.Data
{
    public class OptionData
    {
        public string Key;
        public string Description;
        public string TriggerDialog;
        public string TriggerChapter;
    }

    public class OptionDataType : IDataType
    {
        public const uint TYPE_ID = 6;
        public const string DATA_PATH = "Database/Option";

        private OptionData[] m_datas = null;

        public uint TypeID()
        {
            return TYPE_ID;
        }

        public string DataPath()
        {
            // The chapter is padded with zeros to three characters, so "12" gives
            // "Database/Option_012". A chapter string longer than three characters is used
            // unchanged.
            return "Database/Option_" + Services.Get<ClientData>().Game.Data.LastChapter.PadLeft(3, '0');
        }

        public void Load(string value)
        {
            m_datas = JsonConverter.DeserializeClasses<OptionData>(value);
        }

        /// <summary>
        /// Returns the first entry with an exactly matching Key, or null.
        /// </summary>
        public OptionData GetData(string key)
        {
            for (int i = 0; i < m_datas.Length; ++i)
            {
                if (m_datas[i].Key == key)
                {
                    return m_datas[i];
                }
            }

            return null;
        }

        public int GetCount()
        {
            return m_datas.Length;
        }
    }
}
