/*
 * Turns a list of studios, or one studio's games, into arrays of display names with a "-"
 * placeholder that can be left out for studios. Each name after the first gets one more trailing
 * space than the one before, so repeated names still come out as distinct strings.
 */
using System.Collections.Generic;

namespace GameAnalyticsSDK
{
    public class Studio
    {
        public Studio(string name, string id, List<Game> games)
        {
            Name = name;
            ID = id;
            Games = games;
        }

        public string Name { get; private set; }

        public string ID { get; private set; }

        public List<Game> Games { get; private set; }

        /// <summary>
        /// A null list gives just {"-"}. With addFirstEmpty, two studios both named "A" give {"-",
        /// "A", "A "}; without it they give {"A", "A "}.
        /// </summary>
        public static string[] GetStudioNames(List<Studio> studios, bool addFirstEmpty = true)
        {
            if (studios == null)
            {
                return new string[] { "-" };
            }
            if (addFirstEmpty)
            {
                string[] data = new string[studios.Count + 1];
                data[0] = "-";
                string append = string.Empty;
                for (int i = 0; i < studios.Count; i++)
                {
                    data[i + 1] = studios[i].Name + append;
                    append += " ";
                }
                return data;
            }
            else
            {
                string[] data = new string[studios.Count];
                string append = string.Empty;
                for (int i = 0; i < studios.Count; i++)
                {
                    data[i] = studios[i].Name + append;
                    append += " ";
                }
                return data;
            }
        }

        /// <summary>
        /// index must be a valid position in studios. A null studio list or a null Games list gives
        /// {"-"}. Otherwise "-" comes first and the games follow with the same growing space
        /// suffix.
        /// </summary>
        public static string[] GetGameNames(int index, List<Studio> studios)
        {
            if (studios == null || studios[index].Games == null)
            {
                return new string[] { "-" };
            }
            string[] data = new string[studios[index].Games.Count + 1];
            data [0] = "-";
            string append = string.Empty;
            for (int i = 0; i < studios[index].Games.Count; i++)
            {
                data[i + 1] = studios[index].Games[i].Name + append;
                append += " ";
            }
            return data;
        }
    }
}
