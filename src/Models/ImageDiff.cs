using Avalonia.Media.Imaging;

namespace TalvaLio.Models
{
    /// <summary>
    /// An image before and after a commit; either is null where the file didn't exist.
    /// </summary>
    public class ImageDiff
    {
        public Bitmap Old { get; set; }
        public Bitmap New { get; set; }

        public string OldSize => Size(Old);
        public string NewSize => Size(New);

        private static string Size(Bitmap image)
        {
            return image == null ? string.Empty : $"{image.PixelSize.Width} × {image.PixelSize.Height}";
        }
    }
}
