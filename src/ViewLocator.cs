/*
 * Maps a view model to its view by swapping the ViewModels namespace for Views, so templated
 * content can show any view model that has a matching control. Build expects Match to have
 * returned true for the same data.
 */
using System;

using Avalonia.Controls;
using Avalonia.Controls.Templates;

namespace TalvaLio
{
    /// <summary>
    /// Finds the view of a view model by name: TalvaLio.ViewModels.X shows as TalvaLio.Views.X.
    /// </summary>
    public class ViewLocator : IDataTemplate
    {
        public Control Build(object data)
        {
            return (Control)Activator.CreateInstance(FindViewType(data));
        }

        public bool Match(object data)
        {
            return FindViewType(data) != null;
        }

        private static Type FindViewType(object data)
        {
            var name = data?.GetType().FullName;
            if (name == null || !name.StartsWith("TalvaLio.ViewModels.", StringComparison.Ordinal))
                return null;

            // Type.GetType with a bare type name searches only this assembly and the core library.
            var type = Type.GetType(name.Replace(".ViewModels.", ".Views.", StringComparison.Ordinal));
            // Windows are left out because they can't be placed inside other content.
            return type != null && typeof(Control).IsAssignableFrom(type) && !typeof(Window).IsAssignableFrom(type) ? type : null;
        }
    }
}
