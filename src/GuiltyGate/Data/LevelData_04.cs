/*
 * Save record for level 04 that tracks whether the card was picked up, whether the first panel is
 * showing, and a running gram count. Each setter changes one field and saves all records at once
 * through the ClientData service. A corrupt entry falls back to the defaults set by Reset.
 */
using System.Collections.Generic;
using SybeVo;
using SybeVo.Data;
using SybeVo.Json;

namespace GuiltyGate.Data
{
    public class LevelData_04 : SavableData
    {
        public class Level_04
        {
            public bool pickUpCard;
            public bool firstPanel;
            public int gramCount;
        }

        private Level_04 m_data = null;

        public LevelData_04()
        {
            Reset();
        }

        public Level_04 Data
        {
            get { return m_data; }
        }

        private void Reset()
        {
            m_data = new Level_04();
            m_data.pickUpCard = false;
            // This flag starts true, unlike pickUpCard, so a fresh or reset record reports the
            // first panel.
            m_data.firstPanel = true;
            m_data.gramCount = 0;
        }

        public void PickUpCard()
        {
            // One-way here: nothing in this record sets the flag back to false except Reset.
            m_data.pickUpCard = true;
            Services.Get<ClientData>().Save();
        }

        public void SetFirstPanel(bool value)
        {
            m_data.firstPanel = value;
            Services.Get<ClientData>().Save();
        }

        public void AddGramCount()
        {
            // Grows by one on each call, with no upper bound, and saves each time.
            ++m_data.gramCount;
            Services.Get<ClientData>().Save();
        }

        public override string Name
        {
            get { return "LevelData_04"; }
        }

        public override void Load(Dictionary<string, object> data)
        {
            if (!data.ContainsKey(Name))
            {
                return;
            }

            try
            {
                m_data = JsonConverter.Deserialize<Level_04>((string)data[Name]);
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
