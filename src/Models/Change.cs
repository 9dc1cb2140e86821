using System;

namespace TalvaLio.Models
{
    /// <summary>
    /// A file a commit changed, as `git show --name-status` lists it.
    /// </summary>
    public class Change
    {
        /// <summary>
        /// The status letter: A, M, D, R...
        /// </summary>
        public string Status { get; set; }
        public string Path { get; set; }

        public bool IsImage => Array.IndexOf([".png", ".jpg", ".jpeg", ".bmp", ".gif"], System.IO.Path.GetExtension(Path).ToLowerInvariant()) >= 0;
    }
}
