using System.Collections.Generic;

using CommunityToolkit.Mvvm.ComponentModel;

namespace TalvaLio.ViewModels
{
    /// <summary>
    /// A menu item's content: whether the history shows only (filtered) or leaves out (excluded) a ref.
    /// </summary>
    public class FilterModeInGraph : ObservableObject
    {
        public bool IsFiltered
        {
            get => _repo.FilteredRefs.Contains(_ref);
            set => Set(_repo.FilteredRefs, _repo.ExcludedRefs, value);
        }

        public bool IsExcluded
        {
            get => _repo.ExcludedRefs.Contains(_ref);
            set => Set(_repo.ExcludedRefs, _repo.FilteredRefs, value);
        }

        public FilterModeInGraph(Repository repo, string fullRefName)
        {
            _repo = repo;
            _ref = fullRefName;
        }

        private void Set(HashSet<string> set, HashSet<string> other, bool value)
        {
            if (value ? !set.Add(_ref) : !set.Remove(_ref))
                return;

            // A ref is filtered or excluded, never both.
            other.Remove(_ref);
            OnPropertyChanged(nameof(IsFiltered));
            OnPropertyChanged(nameof(IsExcluded));
            _ = _repo.RefreshAsync();
        }

        private readonly Repository _repo;
        private readonly string _ref;
    }
}
