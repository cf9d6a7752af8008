/*
 * Read-only table of item display entries, each holding an image, a title and a description per
 * key, loaded from a JSON text asset at a fixed path. DataManager fills it through Load, and
 * GetData then scans the entries linearly.
 */
using SybeVo;
using SybeVo.Json;
using SybeVo.Resource;
using UnityEngine;

namespace GuiltyGate.Data
{
    public class ItemUIData
    {
        public string Key;
        public string Image;
        public string Title;
        public string Description;
    }

    public class ItemUIDataType : IDataType
    {
        public const uint TYPE_ID = 4;
        public const string DATA_PATH = "Database/ItemUI";

        private ItemUIData[] m_datas = null;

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
            m_datas = JsonConverter.DeserializeClasses<ItemUIData>(value);
        }

        /// <summary>
        /// Returns the first entry whose Key matches exactly, or null. Load must have run, since
        /// the array starts out null.
        /// </summary>
        public ItemUIData GetData(string key)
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
