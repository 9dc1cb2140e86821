/*
 * User control that shows the refs containing a commit, with a loading icon visible while they are
 * fetched.
 */
using System.Threading.Tasks;

using Avalonia.Controls;
using Avalonia.Markup.Xaml;

using TalvaLio.ViewModels;

namespace TalvaLio.Views
{
    public partial class CommitRelationTracking : UserControl
    {
        public CommitRelationTracking()
        {
            InitializeComponent();
        }

        public async Task SetDataAsync(CommitDetail detail)
        {
            LoadingIcon.IsVisible = true;
            var decorators = await detail.GetRefsContainsThisCommitAsync();
            Container.ItemsSource = decorators;
            // Hidden only after the items are assigned, so the icon stays up for the whole wait.
            LoadingIcon.IsVisible = false;
        }
    }
}
