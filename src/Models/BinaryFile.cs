namespace TalvaLio.Models
{
    /// <summary>
    /// A file's bytes as git stores them.
    /// </summary>
    public class BinaryFile
    {
        public byte[] Data { get; set; }
        public long Size => Data.Length;
    }
}
