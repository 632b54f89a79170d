// Stand-in for the RaldaZo web server's gift codes: read from a file at start, uses kept in memory.
using System;
using System.Collections.Generic;
using System.Globalization;

namespace RaldaZoServer
{
    /// <summary>
    /// Gift codes, one a line in the file: CODE;REWARDS;EXPIRY(yyyy-MM-dd, last valid day);USE_LIMIT,
    /// e.g. "WELCOME;[gold:100][car:3];2030-12-31;100". Empty lines and lines starting with # are skipped.
    /// </summary>
    public class GiftCodeStore
    {
        private class Code
        {
            public string rewards;
            public DateTime expiry;
            public int limit;
            public HashSet<string> users = new HashSet<string>();
        }

        private readonly Dictionary<string, Code> _codes = new Dictionary<string, Code>();

        public GiftCodeStore(string[] lines)
        {
            foreach (string line in lines)
            {
                if (line.Trim().Length == 0 || line.StartsWith("#"))
                {
                    continue;
                }
                string[] parts = line.Split(';');
                _codes[parts[0].Trim()] = new Code
                {
                    rewards = parts[1].Trim(),
                    expiry = DateTime.ParseExact(parts[2].Trim(), "yyyy-MM-dd", CultureInfo.InvariantCulture),
                    limit = int.Parse(parts[3].Trim()),
                };
            }
        }

        /// <summary>
        /// Uses a code for a user and gives its status: "0" done (data holds the rewards),
        /// "1" unknown, "5" expired, "6" already used by this user, "7" use limit reached.
        /// </summary>
        public string Use(string code, string userId, DateTime today, out string data)
        {
            data = string.Empty;
            Code entry;
            if (!_codes.TryGetValue(code, out entry))
            {
                return "1";
            }
            if (today > entry.expiry)
            {
                return "5";
            }
            if (entry.users.Contains(userId))
            {
                return "6";
            }
            if (entry.users.Count >= entry.limit)
            {
                return "7";
            }
            entry.users.Add(userId);
            data = entry.rewards;
            return "0";
        }
    }
}
