/*
 * Save record for level 05 that tracks whether the key is held and the current unlock value. Both
 * setters save all records at once through the ClientData service. A corrupt entry falls back to
 * defaults.
 */
using System.Collections.Generic;
using SybeVo;
using SybeVo.Data;
using SybeVo.Json;

namespace GuiltyGate.Data
{
    public class LevelData_05 : SavableData
    {
        public class Level_05
        {
            public bool hasKey;
            public int curUnlock;
        }

        private Level_05 m_data = null;

        public LevelData_05()
        {
            Reset();
        }

        public Level_05 Data
        {
            get { return m_data; }
        }

        private void Reset()
        {
            m_data = new Level_05();
            m_data.hasKey = false;
            // -1 is the starting value before any unlock has been set.
            m_data.curUnlock = -1;
        }

        public void SetHasKey()
        {
            m_data.hasKey = true;
            Services.Get<ClientData>().Save();
        }

        /// <summary>
        /// Stores any value as given, with no range check, and saves immediately.
        /// </summary>
        public void SetCurUnlock(int value)
        {
            m_data.curUnlock = value;
            Services.Get<ClientData>().Save();
        }

        public override string Name
        {
            get { return "LevelData_05"; }
        }

        public override void Load(Dictionary<string, object> data)
        {
            if (!data.ContainsKey(Name))
            {
                return;
            }

            try
            {
                m_data = JsonConverter.Deserialize<Level_05>((string)data[Name]);
            }
            catch
            {
                Reset();
            }
        }

        public override void Save(ref Dictionary<string, object> data)
        {
            data[Name] = JsonConverter.Serialize(m_data);
        }
    }
}
