// Stand-in for the RaldaZo web server's score store: the reported bests of each user, in memory.
using System;
using System.Collections.Generic;
using System.Collections.Specialized;
using System.Linq;
using System.Xml;

namespace RaldaZoServer
{
    /// <summary>
    /// Keeps each user's nickname and five values, and writes the rank lists the game reads.
    /// </summary>
    public class RankStore
    {
        /// <summary>
        /// List element, user element and the report query key of each mode, in the game's order
        /// (endless, destroy, collection, occupy time, total stars).
        /// </summary>
        private static readonly string[][] Modes =
        {
            new[] { "eRank", "eUserRank", "eScore" },
            new[] { "dRank", "dUserRank", "dScore" },
            new[] { "cRank", "cUserRank", "cScore" },
            new[] { "oRank", "oUserRank", "oTime" },
            new[] { "mRank", "mUserRank", "mStar" },
        };
        private const int OccupyMode = 3;
        private const int ListLength = 50;

        private class User
        {
            public string nickname;
            public int[] values = new int[5];
        }

        private readonly Dictionary<string, User> _users = new Dictionary<string, User>();

        /// <summary>
        /// Stores a report; false when the user id, nickname or a value is missing or not a number.
        /// </summary>
        public bool Report(NameValueCollection query)
        {
            string userId = query["userId"];
            string nickname = query["userName"];
            if (string.IsNullOrEmpty(userId) || string.IsNullOrEmpty(nickname))
            {
                return false;
            }
            User user = new User { nickname = nickname };
            for (int i = 0; i < Modes.Length; i++)
            {
                if (!int.TryParse(query[Modes[i][2]], out user.values[i]))
                {
                    return false;
                }
            }
            _users[userId] = user;
            return true;
        }

        /// <summary>
        /// Writes each mode's list (best first; occupy time lowest first; users without a value, or
        /// with the unset occupy time 9999, left out) and the asking user's place in it if the user has reported.
        /// </summary>
        public void WriteRanklist(XmlElement root, string userId)
        {
            for (int i = 0; i < Modes.Length; i++)
            {
                int mode = i;
                List<KeyValuePair<string, User>> ordered = _users
                    .Where(u => u.Value.values[mode] > 0 && (mode != OccupyMode || u.Value.values[mode] < 9999))
                    .OrderBy(u => mode == OccupyMode ? u.Value.values[mode] : -u.Value.values[mode])
                    .ThenBy(u => u.Key, StringComparer.Ordinal)
                    .ToList();

                XmlElement list = root.OwnerDocument.CreateElement(Modes[i][0]);
                root.AppendChild(list);
                for (int r = 0; r < ordered.Count && r < ListLength; r++)
                {
                    Program.AddText(list, "rank", ordered[r].Value.nickname).SetAttribute("value", ordered[r].Value.values[mode].ToString());
                }

                // A user who reported but has no value in this mode gets the rank "-".
                if (_users.ContainsKey(userId))
                {
                    int place = ordered.FindIndex(u => u.Key == userId);
                    XmlElement userRank = root.OwnerDocument.CreateElement(Modes[i][1]);
                    root.AppendChild(userRank);
                    Program.AddText(userRank, "rank", _users[userId].nickname).SetAttribute("value", place >= 0 ? (place + 1).ToString() : "-");
                }
            }
        }
    }
}
