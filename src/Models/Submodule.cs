namespace TalvaLio.Models
{
    public class Submodule
    {
        public string Path { get; set; }
        public string URL { get; set; }

        /// <summary>
        /// The branch .gitmodules names for it; empty for the remote's default.
        /// </summary>
        public string Branch { get; set; }
    }
}
