/*
 * Read-only table of code entries, each pairing a key with an answer and a dialog to trigger,
 * loaded from a JSON text asset at a fixed resource path. DataManager registers it under TYPE_ID,
 * reads the asset text and passes it to Load, and GetData then scans the array.
 */
using SybeVo;
using SybeVo.Json;
using SybeVo.Resource;
using UnityEngine;

namespace GuiltyGate.Data
{
    public class CodeData
    {
        public string Key;
        public string Answer;
        public string TriggerDialog;
    }

    public class CodeDataType : IDataType
    {
        public const uint TYPE_ID = 1;
        public const string DATA_PATH = "Database/Code";

        /// <summary>
        /// Stays null until Load runs, so GetData and GetCount need Load to have been called first.
        /// </summary>
        private CodeData[] m_datas = null;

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
            m_datas = JsonConverter.DeserializeClasses<CodeData>(value);
        }

        /// <summary>
        /// Linear scan that returns the first entry whose Key matches exactly, or null if none
        /// matches.
        /// </summary>
        public CodeData GetData(string key)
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
