/*
 * A named git remote and the URL it points to.
 */
namespace TalvaLio.Models
{
    public class Remote
    {
        public string Name { get; set; }
        public string URL { get; set; }
    }
}
