namespace TalvaLio.Models
{
    public enum DecoratorType
    {
        None,
        CurrentBranchHead,
        LocalBranchHead,
        RemoteBranchHead,
        Head,
        Tag,
    }

    /// <summary>
    /// A ref that points at a commit.
    /// </summary>
    public class Decorator
    {
        public DecoratorType Type { get; set; }
        public string Name { get; set; }
        public bool IsTag => Type == DecoratorType.Tag;
    }
}
