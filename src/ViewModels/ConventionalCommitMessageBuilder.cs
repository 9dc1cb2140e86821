/*
 * Builds a conventional-commit message from a type, an optional scope, a short description, an
 * optional body, and optional breaking-change and closed-issue footers, then writes it into the
 * repository's commit message. The fields are plain properties with no change notification, and
 * nothing reaches the repository until Apply is called.
 */
using System.Collections.Generic;
using System.Text;

namespace TalvaLio.ViewModels
{
    public class ConventionalCommitMessageBuilder
    {
        public List<Models.ConventionalCommitType> Types => Models.ConventionalCommitType.Supported;

        public Models.ConventionalCommitType SelectedType { get; set; } = Models.ConventionalCommitType.Supported[0];

        public string Scope { get; set; }

        public string ShortDescription { get; set; }

        public string Detail { get; set; }

        public string BreakingChanges { get; set; }

        public string ClosedIssue { get; set; }

        public ConventionalCommitMessageBuilder(Repository repo)
        {
            _repo = repo;
        }

        /// <summary>
        /// Writes `type(scope): description`, the detail and the footers into the commit message box;
        /// false, and nothing written, without a type or a short description.
        /// </summary>
        public bool Apply()
        {
            if (SelectedType == null || string.IsNullOrWhiteSpace(ShortDescription))
                return false;

            // Every part is trimmed first. For example, type "feat", scope " ui ", description
            // "add tabs" and issue "#12" give "feat(ui): add tabs", then a blank line, then
            // "Closes #12". When there are two footers, they go on consecutive lines.
            var msg = new StringBuilder(SelectedType.Type);
            if (!string.IsNullOrWhiteSpace(Scope))
                msg.Append('(').Append(Scope.Trim()).Append(')');
            msg.Append(": ").Append(ShortDescription.Trim());

            if (!string.IsNullOrWhiteSpace(Detail))
                msg.Append("\n\n").Append(Detail.Trim());

            // The footers make one last paragraph.
            var footers = new List<string>();
            if (!string.IsNullOrWhiteSpace(BreakingChanges))
                footers.Add("BREAKING CHANGE: " + BreakingChanges.Trim());
            if (!string.IsNullOrWhiteSpace(ClosedIssue))
                footers.Add("Closes " + ClosedIssue.Trim());
            if (footers.Count > 0)
                msg.Append("\n\n").AppendJoin('\n', footers);

            _repo.CommitMessage = msg.ToString();
            return true;
        }

        private readonly Repository _repo;
    }
}
