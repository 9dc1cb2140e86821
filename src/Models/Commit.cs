/*
 * Holds one commit's data, parsed elsewhere, plus values derived for display: whether a head
 * decorator marks it, and its two times as local date strings.
 */
using System;
using System.Collections.Generic;

namespace TalvaLio.Models
{
    public class Commit
    {
        public string SHA { get; set; }
        public List<string> Parents { get; set; } = new();
        public string Author { get; set; }
        public string AuthorEmail { get; set; }
        public ulong AuthorTime { get; set; }
        public string Subject { get; set; }
        public string Committer { get; set; }
        public string CommitterEmail { get; set; }
        public ulong CommitterTime { get; set; }
        public string Message { get; set; }
        public List<Decorator> Decorators { get; set; } = new();

        public bool IsHead => Decorators.Exists(x => x.Type == DecoratorType.CurrentBranchHead || x.Type == DecoratorType.Head);
        /// <summary>
        /// Times are Unix seconds: 0 gives 1970/01/01 00:00:00 in UTC, which is then shifted to the
        /// local zone before formatting.
        /// </summary>
        public string AuthorTimeStr => DateTimeOffset.FromUnixTimeSeconds((long)AuthorTime).ToLocalTime().ToString("yyyy/MM/dd HH:mm:ss");
        public string CommitterTimeStr => DateTimeOffset.FromUnixTimeSeconds((long)CommitterTime).ToLocalTime().ToString("yyyy/MM/dd HH:mm:ss");
    }
}
