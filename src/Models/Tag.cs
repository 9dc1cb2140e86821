namespace TalvaLio.Models
{
    public class Tag
    {
        public string Name { get; set; }
        public string SHA { get; set; }
        public string Message { get; set; }
    }
}
