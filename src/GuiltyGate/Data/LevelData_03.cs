/*
 * Save record for level 03 that tracks collected coins, the coin balance and bought books. Each
 * new coin adds 10 to the balance and each new book costs 10. Every successful change saves
 * through the ClientData service. A bought book is also added to the game-wide normal items.
 */
using System.Collections.Generic;
using SybeVo;
using SybeVo.Data;
using SybeVo.Json;

namespace GuiltyGate.Data
{
    public class LevelData_03 : SavableData
    {
        /// <summary>
        /// Public fields hold the state. Collecting a coin adds its key to coins, and buying a book
        /// adds its ID to books.
        /// </summary>
        public class Level_03
        {
            public List<string> coins;
            public int leftCoin;
            public List<int> books;
        }

        private Level_03 m_data = null;

        public LevelData_03()
        {
            Reset();
        }

        public Level_03 Data
        {
            get { return m_data; }
        }

        private void Reset()
        {
            m_data = new Level_03();
            m_data.coins = new List<string>();
            m_data.leftCoin = 0;
            m_data.books = new List<int>();
        }

        /// <summary>
        /// A coin key counts once. Collecting the same coin again changes nothing and does not
        /// save.
        /// </summary>
        public void AddCoin(string coin)
        {
            if(!m_data.coins.Contains(coin))
            {
                m_data.leftCoin += 10;
                m_data.coins.Add(coin);
                Services.Get<ClientData>().Save();
            }
        }

        public void BuyBook(int bookId)
        {
            // Only an empty balance blocks a purchase. The balance moves in steps of 10, so with
            // consistent data it is always 0 or at least 10. Example: two coins give 20, book 0
            // leaves 10, book 1 leaves 0, and book 2 returns here.
            if (m_data.leftCoin == 0)
            {
                return;
            }

            // A book already bought is skipped without charging.
            if (!m_data.books.Contains(bookId))
            {
                m_data.leftCoin -= 10;
                m_data.books.Add(bookId);

                var clientData = Services.Get<ClientData>();
                // The item name is one-based, so book ID 0 becomes "Book 1".
                clientData.Game.AddNormalItem("Book " + (bookId + 1));
                // This save also runs when AddNormalItem found the item already listed and did not
                // save, so the balance and book changes are always written.
                clientData.Save();
            }
        }

        public bool ContainBook(int bookId)
        {
            return m_data.books.Contains(bookId);
        }

        public override string Name
        {
            get { return "LevelData_03"; }
        }

        public override void Load(Dictionary<string, object> data)
        {
            if (!data.ContainsKey(Name))
            {
                return;
            }

            try
            {
                m_data = JsonConverter.Deserialize<Level_03>((string)data[Name]);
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
