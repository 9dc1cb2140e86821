/*
 * Describes the commit types of the Conventional Commits convention, each with a display name, the
 * type keyword, an emoji and a one-line description. Supported holds the fixed set in the order
 * given, and an entry can't change after it is constructed.
 */
using System.Collections.Generic;

namespace TalvaLio.Models
{
    public class ConventionalCommitType
    {
        public string Name { get; }
        /// <summary>
        /// The keyword that begins a conventional message, as "fix" begins "fix: handle empty
        /// input".
        /// </summary>
        public string Type { get; }
        public string Emoji { get; }
        public string Description { get; }

        /// <summary>
        /// The usual types of the Conventional Commits convention.
        /// </summary>
        public static readonly List<ConventionalCommitType> Supported =
        [
            new("Features", "feat", "✨", "Adds a new feature"),
            new("Bug Fixes", "fix", "🐛", "Fixes a bug"),
            new("Documentation", "docs", "📝", "Changes documentation only"),
            new("Styles", "style", "🎨", "Formatting that doesn't change the meaning of the code"),
            new("Code Refactoring", "refactor", "♻️", "Restructures code without fixing or adding anything"),
            new("Performance", "perf", "⚡", "Makes the code faster"),
            new("Tests", "test", "✅", "Adds or corrects tests"),
            new("Builds", "build", "📦", "Changes the build or its dependencies"),
            new("Continuous Integration", "ci", "👷", "Changes the CI configuration or scripts"),
            new("Chores", "chore", "🔧", "Other changes that don't touch sources or tests"),
            new("Reverts", "revert", "⏪", "Reverts an earlier commit"),
        ];

        /// <summary>
        /// All four values are set only here, because the properties have getters alone.
        /// </summary>
        public ConventionalCommitType(string name, string type, string emoji, string description)
        {
            Name = name;
            Type = type;
            Emoji = emoji;
            Description = description;
        }
    }
}
