/*
 * Runs git tag with one option, such as -d, followed by every given tag name.
 */
using System.Collections.Generic;

namespace TalvaLio.Commands
{
    public class Tag : Command
    {
        public Tag(string repo, string option, IEnumerable<string> names)
        {
            WorkingDirectory = repo;
            Args = ["tag", option];
            Args.AddRange(names);
        }
    }
}
