/*
 * Holds the person's settings as a lazily loaded singleton that is serialized to one JSON file as
 * a whole. Load falls back to defaults when the file is missing or unreadable, and makes sure one
 * workspace exists and is active. The repository tree is nested nodes that are searched and edited
 * recursively. FindOrAddRepository saves at once when it adds a node; other changes are written
 * only when Save is called.
 */
using System;
using System.IO;
using System.Linq;
using System.Text.Json;
using System.Text.Json.Serialization;

using Avalonia.Collections;

using CommunityToolkit.Mvvm.ComponentModel;

namespace TalvaLio.ViewModels
{
    /// <summary>
    /// The person's settings, kept as JSON in the application data folder.
    /// </summary>
    public class Preferences : ObservableObject
    {
        public static Preferences Instance => _instance ??= Load();

        public double EditorFontSize { get; set; } = 13;

        public int DefaultTabWidth { get; set; } = 4;

        public bool UseSystemWindowFrame { get; set; }

        public AvaloniaList<Workspace> Workspaces { get; set; } = new();

        public AvaloniaList<RepositoryNode> RepositoryNodes { get; set; } = new();

        [JsonIgnore]
        public Workspace ActiveWorkspace => Workspaces.FirstOrDefault(x => x.IsActive);

        /// <summary>
        /// The repository node of a path; a folder node may hold the same path.
        /// </summary>
        public RepositoryNode FindNode(string id, AvaloniaList<RepositoryNode> nodes = null)
        {
            // The search is depth-first, so a node's whole subtree is searched before its next
            // sibling. Only nodes marked as repositories match, so a folder node with the same Id
            // is passed over.
            foreach (var node in nodes ?? RepositoryNodes)
            {
                if (node.Id == id && node.IsRepository)
                    return node;
                if (FindNode(id, node.SubNodes) is { } found)
                    return found;
            }
            return null;
        }

        /// <summary>
        /// The tree's node of a repository, added at the root the first time.
        /// </summary>
        public RepositoryNode FindOrAddRepository(string path)
        {
            var node = FindNode(path);
            if (node == null)
            {
                node = new RepositoryNode() { Id = path, Name = Path.GetFileName(path), IsRepository = true };
                RepositoryNodes.Add(node);
                Save();
            }
            return node;
        }

        public void RemoveNode(RepositoryNode target, AvaloniaList<RepositoryNode> nodes = null)
        {
            nodes ??= RepositoryNodes;
            // Tries this level first. Only if the node is not here is each child list searched in
            // turn. Finding nothing anywhere is silent.
            if (!nodes.Remove(target))
            {
                foreach (var node in nodes)
                    RemoveNode(target, node.SubNodes);
            }
        }

        public void Save()
        {
            // Overwrites the whole file with every public property except ActiveWorkspace. The
            // folder is created first, since it may not exist yet.
            Directory.CreateDirectory(Path.GetDirectoryName(FilePath)!);
            File.WriteAllText(FilePath, JsonSerializer.Serialize(this, Options));
        }

        private static Preferences Load()
        {
            Preferences pref = null;
            try
            {
                if (File.Exists(FilePath))
                    pref = JsonSerializer.Deserialize<Preferences>(File.ReadAllText(FilePath), Options);
            }
            catch
            {
                // A broken file starts the person afresh rather than stopping the program.
            }

            pref ??= new Preferences();
            // After loading, ActiveWorkspace is never null: an empty list gains a "Default"
            // workspace, and if none is active, the first one becomes active.
            if (pref.Workspaces.Count == 0)
                pref.Workspaces.Add(new Workspace() { Name = "Default" });
            if (pref.ActiveWorkspace == null)
                pref.Workspaces[0].IsActive = true;
            return pref;
        }

        /// <summary>
        /// DoNotVerify returns the path even when the folder does not exist yet; Save creates it.
        /// </summary>
        private static string FilePath => Path.Combine(Environment.GetFolderPath(Environment.SpecialFolder.ApplicationData, Environment.SpecialFolderOption.DoNotVerify), "TalvaLio", "preference.json");

        private static readonly JsonSerializerOptions Options = new() { WriteIndented = true };
        private static Preferences _instance;
    }
}
