/*
 * Holds one studio's name, id and games, and builds string arrays of studio or game names for a
 * selection list, with "-" as an empty first choice.
 */
using System.Collections.Generic;
using UnityEngine;

namespace GameAnalyticsSDK
{
    public class Studio
    {
        public Studio(string name, string id, List<Game> games)
        {
            this.Name = name;
            this.ID = id;
            this.Games = games;
        }

        public string Name { get; private set; }
        public string ID { get; private set; }
        public List<Game> Games { get; private set; }

        /// <summary>
        /// Returns just "-" when studios is null; with addFirstEmpty it puts "-" first. Each later
        /// name gets one more trailing space than the one before, so two studios named "A" come out
        /// as "A" and "A ", keeping equal names distinct as strings.
        /// </summary>
        public static string[] GetStudioNames(List<Studio> studios, bool addFirstEmpty = true)
        {
            if (studios == null)
            {
                return new string[] {"-"};
            }

            if (addFirstEmpty)
            {
                var names = new string[studios.Count + 1];
                names[0] = "-";
                var tmp = string.Empty;
                for (int i = 0; i < studios.Count; i++)
                {
                    names[i+1] = studios[i].Name + tmp;
                    tmp += " ";
                }

                return names;
            }
            else
            {
                var names = new string[studios.Count];
                var tmp = string.Empty;
                for (int i = 0; i < studios.Count; i++)
                {
                    names[i] = studios[i].Name + tmp;
                    tmp += " ";
                }

                return names;
            }
        }

        /// <summary>
        /// Index must be valid for studios, or the list lookup throws. Returns "-" alone when the
        /// list is null or that studio has no games; otherwise "-" comes first, then the game names
        /// with the same growing trailing spaces.
        /// </summary>
        public static string[] GetGameNames(int index, List<Studio> studios)
        {
            if (studios == null || studios[index].Games == null)
            {
                return new string[] {"-"};
            }
            var names = new string[studios[index].Games.Count + 1];
            names[0] = "-";
            var tmp = string.Empty;
            for (int i = 0; i < studios[index].Games.Count; i++)
            {
                names[i+1] = studios[index].Games[i].Name + tmp;
                tmp += " ";
            }

            return names;
        }
    }
}
