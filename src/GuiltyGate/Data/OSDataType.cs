/*
 * Read-only table of keyed description texts, loaded from a JSON text asset at a fixed path.
 * DataManager registers it by TYPE_ID and fills it through Load, and GetData scans it linearly.
 */
using SybeVo;
using SybeVo.Json;
using SybeVo.Resource;
using UnityEngine;

namespace GuiltyGate.Data
{
    public class OSData
    {
        public string Key;
        public string Description;
    }

    public class OSDataType : IDataType
    {
        /// <summary>
        /// Each table's ID must differ from the others, since DataManager keys its registry by it
        /// and a shared ID would replace the earlier table.
        /// </summary>
        public const uint TYPE_ID = 7;
        public const string DATA_PATH = "Database/OS";

        private OSData[] m_datas = null;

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
            m_datas = JsonConverter.DeserializeClasses<OSData>(value);
        }

        /// <summary>
        /// Returns the first exact Key match, or null. Load must have run first.
        /// </summary>
        public OSData GetData(string key)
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
