/*
 * Save record for level 06N made of three one-way flags for collected things. Each Get method sets
 * its flag to true and saves all records at once through the ClientData service. A flag only
 * returns to false when the record is rebuilt, either by a failed load or when ClientData.Reset
 * creates a new record.
 */
using System.Collections.Generic;
using SybeVo;
using SybeVo.Data;
using SybeVo.Json;

namespace GuiltyGate.Data
{
    public class LevelData_06N : SavableData
    {
        public class Level_06N
        {
            public bool HasMacaroon;
            public bool HasOrangeBook;
            public bool HasOrangeNote;

            /// <summary>
            /// Defaults are set in this constructor, so Reset only needs to create a new object.
            /// </summary>
            public Level_06N()
            {
                HasMacaroon = false;
                HasOrangeBook = false;
                HasOrangeNote = false;
            }
        }

        private Level_06N m_data = null;

        public LevelData_06N()
        {
            Reset();
        }

        public Level_06N Data
        {
            get { return m_data; }
        }

        private void Reset()
        {
            m_data = new Level_06N();
        }

        public void GetMacaroon()
        {
            m_data.HasMacaroon = true;
            // Saves even if the flag was already true.
            Services.Get<ClientData>().Save();
        }

        public void GetOrangeBook()
        {
            m_data.HasOrangeBook = true;
            Services.Get<ClientData>().Save();
        }

        public void GetOrangeNote()
        {
            m_data.HasOrangeNote = true;
            Services.Get<ClientData>().Save();
        }

        public override string Name
        {
            get { return "LevelData_06N"; }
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
                m_data = JsonConverter.Deserialize<Level_06N>((string)data[Name]);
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
