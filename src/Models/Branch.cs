namespace TalvaLio.Models
{
    public class Branch
    {
        /// <summary>
        /// The short name: "main" for a local branch, "feature" for origin/feature.
        /// </summary>
        public string Name { get; set; }
        public string FullName { get; set; }
        public bool IsLocal { get; set; }
        public bool IsCurrent { get; set; }
        public string Upstream { get; set; }
        public string Remote { get; set; }
        public int Ahead { get; set; }
        public int Behind { get; set; }

        public string FriendlyName => IsLocal ? Name : $"{Remote}/{Name}";
        public bool IsTrackStatusVisible => Ahead > 0 || Behind > 0;

        /// <summary>
        /// How far ahead (↑) and behind (↓) of its upstream the branch is.
        /// </summary>
        public string TrackStatusDescription => (Ahead > 0 ? $"{Ahead}↑" : "") + (Ahead > 0 && Behind > 0 ? " " : "") + (Behind > 0 ? $"{Behind}↓" : "");
    }
}
