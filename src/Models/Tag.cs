/*
 * A git tag, known here only by its name.
 */
namespace TalvaLio.Models
{
    public class Tag
    {
        public string Name { get; set; }
    }
}
