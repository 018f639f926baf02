// Stand-in for the AutoCAD .NET API (Autodesk.AutoCAD.ApplicationServices and .Core), which
// can't be had here: documents, the document manager, system variables, the idle event, the
// profile settings in memory and the menus.
using System.IO;
using System.Collections;
using Autodesk.AutoCAD.DatabaseServices;
using Autodesk.AutoCAD.EditorInput;
using Autodesk.AutoCAD.Windows;

namespace Autodesk.AutoCAD.ApplicationServices.Core
{
    public static class Application
    {
        private static readonly Dictionary<string, object> Variables = new(StringComparer.OrdinalIgnoreCase);

        /// <summary>Set-up: a new session starts with a new document manager.</summary>
        public static DocumentCollection DocumentManager { get; set; } = new();

        public static event EventHandler? Idle;

        public static event SystemVariableChangedEventHandler? SystemVariableChanged;

        public static object GetSystemVariable(string name) =>
            Variables.TryGetValue(name, out var value) ? value : throw new ArgumentException("eInvalidInput", nameof(name));

        public static void SetSystemVariable(string name, object value)
        {
            Variables[name] = value;
            SystemVariableChanged?.Invoke(typeof(Application), new SystemVariableChangedEventArgs(name));
        }

        /// <summary>
        /// Set-up: what the host does whenever it has nothing else to do; true while a handler
        /// still listens.
        /// </summary>
        public static bool RaiseIdle()
        {
            Idle?.Invoke(null, EventArgs.Empty);
            return Idle is not null;
        }
    }
}

namespace Autodesk.AutoCAD.ApplicationServices
{
    public delegate void SystemVariableChangedEventHandler(object sender, SystemVariableChangedEventArgs e);

    public delegate void DocumentCollectionEventHandler(object sender, DocumentCollectionEventArgs e);

    public delegate void ExecuteInApplicationContextCallback(object userData);

    public sealed class SystemVariableChangedEventArgs(string name) : EventArgs
    {
        public string Name { get; } = name;
    }

    public sealed class DocumentCollectionEventArgs(Document? document) : EventArgs
    {
        public Document? Document { get; } = document;
    }

    public static class Application
    {
        public static DocumentCollection DocumentManager => Core.Application.DocumentManager;

        /// <summary>Set-up: a new session starts with a new profile.</summary>
        public static UserConfigurationManager UserConfigurationManager { get; set; } = new();

        /// <summary>How often the menus were reloaded.</summary>
        public static int MenuReloads { get; private set; }

        public static void ReloadAllMenus() => MenuReloads++;

        public static DialogResult ShowModalDialog(IModalDialog dialog) => dialog.ShowDialog();
    }

    /// <summary>A drawing open in the editor.</summary>
    public sealed class Document
    {
        public Document(Database database)
        {
            Database = database;
            Editor = new Editor();
        }

        public string Name => Database.Filename;

        public Database Database { get; }

        public Editor Editor { get; }

        public DocumentLock LockDocument() => new();

        /// <summary>The string lands on the command line's list of what was sent to execute.</summary>
        public void SendStringToExecute(string command, bool activate, bool wrapUpInactiveDoc, bool echoCommand) =>
            Editor.SentToExecute.Add(command);
    }

    public sealed class DocumentLock : IDisposable
    {
        public void Dispose()
        {
        }
    }

    public sealed class DocumentCollection : IEnumerable
    {
        private readonly List<Document> documents = [];
        private Document? active;

        public event DocumentCollectionEventHandler? DocumentActivated;

        /// <summary>Setting a document makes it open and active.</summary>
        public Document? MdiActiveDocument
        {
            get => active;
            set
            {
                if (value is not null && !documents.Contains(value))
                {
                    documents.Add(value);
                }

                active = value;
                DocumentActivated?.Invoke(this, new DocumentCollectionEventArgs(value));
            }
        }

        /// <summary>Opens the drawing file and makes it the active document.</summary>
        public Document Open(string fileName, bool forReadOnly)
        {
            if (!File.Exists(fileName))
            {
                throw new FileNotFoundException("eFileNotFound", fileName);
            }

            var document = new Document(Database.Read(fileName));
            MdiActiveDocument = document;
            return document;
        }

        public void ExecuteInApplicationContext(ExecuteInApplicationContextCallback callback, object? userData) =>
            callback(userData!);

        public IEnumerator GetEnumerator() => documents.GetEnumerator();
    }

    /// <summary>The profile settings, held in memory.</summary>
    public sealed class UserConfigurationManager
    {
        private readonly ConfigurationSection profile = new();

        public IConfigurationSection OpenCurrentProfile() => profile;
    }

    public interface IConfigurationSection : IDisposable
    {
        bool ContainsSubsection(string name);

        IConfigurationSection OpenSubsection(string name);

        IConfigurationSection CreateSubsection(string name);

        object? ReadProperty(string name, object? defaultValue);

        void WriteProperty(string name, object value);
    }

    internal sealed class ConfigurationSection : IConfigurationSection
    {
        private readonly Dictionary<string, ConfigurationSection> subsections = new(StringComparer.OrdinalIgnoreCase);
        private readonly Dictionary<string, object> properties = new(StringComparer.OrdinalIgnoreCase);

        public bool ContainsSubsection(string name) => subsections.ContainsKey(name);

        public IConfigurationSection OpenSubsection(string name) => subsections[name];

        public IConfigurationSection CreateSubsection(string name) => subsections[name] = new ConfigurationSection();

        public object? ReadProperty(string name, object? defaultValue) =>
            properties.TryGetValue(name, out var value) ? value : defaultValue;

        public void WriteProperty(string name, object value) => properties[name] = value;

        public void Dispose()
        {
        }
    }
}

namespace Autodesk.AutoCAD.EditorInput
{
    /// <summary>The command line and the view of one document.</summary>
    public sealed class Editor
    {
        private readonly System.Text.StringBuilder written = new();
        private ViewTableRecord view = new();

        /// <summary>All that was written to the command line.</summary>
        public string CommandLine => written.ToString();

        /// <summary>All that was sent to the command line to execute.</summary>
        public List<string> SentToExecute { get; } = [];

        public ObjectId[] ImpliedSelection { get; private set; } = [];

        public void WriteMessage(string message) => written.Append(message);

        public void SetImpliedSelection(ObjectId[] selectedObjects) => ImpliedSelection = selectedObjects;

        public void UpdateScreen()
        {
        }

        public ViewTableRecord GetCurrentView() => view.Copy();

        public void SetCurrentView(ViewTableRecord value) => view = value.Copy();
    }
}
