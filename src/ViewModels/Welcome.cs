namespace TalvaLio.ViewModels
{
    /// <summary>
    /// The Welcome page: the tree of repositories and folders from the preferences.
    /// </summary>
    public class Welcome
    {
        public Welcome(Launcher launcher, LauncherPage page)
        {
            _launcher = launcher;
            _page = page;
        }

        private readonly Launcher _launcher;
        private readonly LauncherPage _page;
    }
}
