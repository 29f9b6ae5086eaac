// Stand-in for NationalInstruments.SourceModel.Envoys.Project of the maker's source model assembly: the host's project.
using System.IO;

namespace NationalInstruments.SourceModel.Envoys
{
    /// <summary>
    /// The host's project.
    /// </summary>
    public class Project : EnvoyManager
    {
        /// <summary>Constructs a project.</summary>
        public Project()
        {
            StorageManager = new ProjectStorageManager(this);
        }

        /// <summary>Gets whether the project was never saved, so it has no storage path.</summary>
        public bool IsNewAndUnsaved => string.IsNullOrEmpty(StoragePath);

        /// <summary>Gets or sets the definition of the project's system diagram.</summary>
        public Element SystemDiagramDefinition { get; set; }

        /// <summary>Gets the storage manager, which turns paths relative to the project and back.</summary>
        public ProjectStorageManager StorageManager { get; }
    }

    /// <summary>
    /// Turns paths relative to the project's folder and back.
    /// </summary>
    public sealed class ProjectStorageManager
    {
        private readonly Project _project;

        internal ProjectStorageManager(Project project)
        {
            _project = project;
        }

        /// <summary>The absolute form of a path relative to the project's folder; an unsaved project keeps paths as they are.</summary>
        public string GetAbsolutePath(string relativePath) =>
            _project.IsNewAndUnsaved ? Path.GetFullPath(relativePath) : Path.GetFullPath(Path.Combine(ProjectDirectory, relativePath));

        /// <summary>The form of a path relative to the project's folder; an unsaved project keeps paths as they are.</summary>
        public string CreateRelativeStoragePath(string path) =>
            _project.IsNewAndUnsaved ? path : Path.GetRelativePath(ProjectDirectory, path);

        private string ProjectDirectory => Path.GetDirectoryName(Path.GetFullPath(_project.StoragePath));
    }
}
