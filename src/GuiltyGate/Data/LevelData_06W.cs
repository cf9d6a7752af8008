/*
 * Save record for level 06W made of three one-way flags. Each setter turns its flag on and saves
 * all records at once through the ClientData service. There is no setter that clears a flag, so
 * the flags stay true until the record is rebuilt by a failed load or by ClientData.Reset.
 */
using System.Collections.Generic;
using SybeVo;
using SybeVo.Data;
using SybeVo.Json;

namespace GuiltyGate.Data
{
    public class LevelData_06W : SavableData
    {
        public class Level_06W
        {
            public bool FirstNotation;
            public bool NotationUnlock;
            public bool FirstPiano;

            /// <summary>
            /// Defaults are set in this constructor, so Reset only needs to create a new object.
            /// </summary>
            public Level_06W()
            {
                FirstNotation = false;
                NotationUnlock = false;
                FirstPiano = false;
            }
        }

        private Level_06W m_data = null;

        public LevelData_06W()
        {
            Reset();
        }

        public Level_06W Data
        {
            get { return m_data; }
        }

        private void Reset()
        {
            m_data = new Level_06W();
        }

        public void SetFirstNotation()
        {
            m_data.FirstNotation = true;
            // Saves even when the flag was already set.
            Services.Get<ClientData>().Save();
        }

        public void SetNotationUnlock()
        {
            m_data.NotationUnlock = true;
            Services.Get<ClientData>().Save();
        }

        public void SetFirstPiano()
        {
            m_data.FirstPiano = true;
            Services.Get<ClientData>().Save();
        }

        public override string Name
        {
            get { return "LevelData_06W"; }
        }

        public override void Load(Dictionary<string, object> data)
        {
            if (!data.ContainsKey(Name))
            {
                return;
            }

            try
            {
                // A bad entry resets all three flags to false.
                m_data = JsonConverter.Deserialize<Level_06W>((string)data[Name]);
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
