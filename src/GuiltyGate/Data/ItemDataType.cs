/*
 * Read-only item table loaded from a JSON text asset at a fixed path. Each entry names what it
 * triggers, which resource it uses, its animations and a key item. DataManager parses it once at
 * startup and again on every reload, and GetData scans for a key.
 */
using SybeVo;
using SybeVo.Json;
using SybeVo.Resource;
using UnityEngine;

namespace GuiltyGate.Data
{
    public class ItemData
    {
        public string Key;
        public string TriggerDialog;
        public string TriggerItem;
        public string Resource;
        public string KeyItem;
        public string StartAnimation;
        public string EndAnimation;
    }

    public class ItemDataType : IDataType
    {
        public const uint TYPE_ID = 3;
        public const string DATA_PATH = "Database/Item";

        /// <summary>
        /// Null until Load has run, so lookups depend on DataManager having loaded the table.
        /// </summary>
        private ItemData[] m_datas = null;

        public uint TypeID()
        {
            return TYPE_ID;
        }

        public string DataPath()
        {
            return DATA_PATH;
        }

        public void Load(string value)
        {
            m_datas = JsonConverter.DeserializeClasses<ItemData>(value);
        }

        /// <summary>
        /// Returns the first entry with an exactly matching Key, or null when none matches.
        /// </summary>
        public ItemData GetData(string key)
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
