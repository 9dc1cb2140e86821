/*
 * Parses git config --get-regexp lines of the form 'submodule.<name>.<key> <value>' from
 * .gitmodules. Keys are grouped by submodule name, giving one Models.Submodule per name. Only
 * path, url and branch are stored, but any other key still creates the entry.
 */
using System;
using System.Collections.Generic;

namespace TalvaLio.Commands
{
    /// <summary>
    /// Reads the submodules that .gitmodules declares.
    /// </summary>
    public class QuerySubmodules : Command
    {
        public QuerySubmodules(string repo)
        {
            WorkingDirectory = repo;
            Args = ["config", "--file", ".gitmodules", "--get-regexp", @"^submodule\."];
        }

        public List<Models.Submodule> Result()
        {
            var byName = new Dictionary<string, Models.Submodule>();
            foreach (var line in ReadToEnd().StdOut.Split('\n', StringSplitOptions.RemoveEmptyEntries))
            {
                var space = line.IndexOf(' ');
                var key = space > 0 ? line.Substring(0, space) : line;
                var value = space > 0 ? line.Substring(space + 1) : string.Empty;
                var dot = key.LastIndexOf('.');
                // 10 is the length of 'submodule.' and the name runs up to the last dot, so
                // 'submodule.lib/a.b.url' gives the name 'lib/a.b' and the key 'url'.
                var name = key.Substring(10, dot - 10);
                if (!byName.TryGetValue(name, out var sub))
                    byName.Add(name, sub = new Models.Submodule() { Branch = string.Empty });

                switch (key.Substring(dot + 1))
                {
                    case "path": sub.Path = value; break;
                    case "url": sub.URL = value; break;
                    case "branch": sub.Branch = value; break;
                }
            }
            return new List<Models.Submodule>(byName.Values);
        }
    }
}
