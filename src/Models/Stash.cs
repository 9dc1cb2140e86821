namespace TalvaLio.Models
{
    public class Stash
    {
        /// <summary>
        /// Its reflog name, such as stash@{0}.
        /// </summary>
        public string Name { get; set; }
        public string Message { get; set; }
    }
}
