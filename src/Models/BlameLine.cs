namespace TalvaLio.Models
{
    /// <summary>
    /// One line of a blamed file and the commit that last changed it.
    /// </summary>
    public class BlameLine
    {
        public string SHA { get; set; }
        public string Author { get; set; }
        public string Time { get; set; }
        public string Content { get; set; }
    }
}
