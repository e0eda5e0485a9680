// Stand-in for the Windows Task Scheduler COM library (taskschd.dll, "TaskScheduler" interop).
// Only the members 016 InstallerTool calls. Plain managed objects, no COM and no task is kept:
// there is no task service here. Marshal.ReleaseComObject refuses these objects (they are not
// COM objects), as it does for any non-COM object.

namespace TaskScheduler
{
    /// <summary>
    /// Each enum here has one member, worth 0. In taskschd.dll TASK_TRIGGER_LOGON is 9,
    /// TASK_RUNLEVEL_HIGHEST is 1, TASK_CREATE_OR_UPDATE is 6 and TASK_LOGON_GROUP is 4, so a cast
    /// such as (int)_TASK_CREATION.TASK_CREATE_OR_UPDATE gives 0 here.
    /// </summary>
    public enum _TASK_TRIGGER_TYPE2 { TASK_TRIGGER_LOGON }
    public enum _TASK_RUNLEVEL { TASK_RUNLEVEL_HIGHEST }
    public enum _TASK_ACTION_TYPE { TASK_ACTION_EXEC }
    public enum _TASK_CREATION { TASK_CREATE_OR_UPDATE }
    public enum _TASK_LOGON_TYPE { TASK_LOGON_GROUP }

    public interface ITaskService
    {
        void Connect(object serverName, object user, object domain, object password);
        ITaskFolder GetFolder(string path);
        ITaskDefinition NewTask(uint flags);
    }

    public interface ITaskFolder
    {
        IRegisteredTask RegisterTaskDefinition(string path, ITaskDefinition definition, int flags, object userId, object password, _TASK_LOGON_TYPE logonType, object sddl);
    }

    public interface IRegisteredTask { }

    public interface ITaskDefinition
    {
        IRegistrationInfo RegistrationInfo { get; }
        ITaskSettings Settings { get; }
        ITriggerCollection Triggers { get; }
        IPrincipal Principal { get; }
        IActionCollection Actions { get; }
    }

    public interface IRegistrationInfo { string Author { get; set; } }
    public interface ITaskSettings { int Priority { get; set; } }
    public interface IPrincipal { _TASK_RUNLEVEL RunLevel { get; set; } }
    public interface ITrigger { }
    public interface ITriggerCollection { ITrigger Create(_TASK_TRIGGER_TYPE2 type); }
    public interface IAction { }
    public interface IExecAction : IAction
    {
        string Path { get; set; }
        string Arguments { get; set; }
        string WorkingDirectory { get; set; }
    }
    public interface IActionCollection { IAction Create(_TASK_ACTION_TYPE type); }

    public class TaskScheduler : ITaskService
    {
        public void Connect(object serverName, object user, object domain, object password) { }
        public ITaskFolder GetFolder(string path) => new Folder();
        public ITaskDefinition NewTask(uint flags) => new Definition();

        private class Folder : ITaskFolder
        {
            /// <summary>
            /// Any path, flags and account register here; the real call throws a COMException when
            /// it refuses them.
            /// </summary>
            public IRegisteredTask RegisterTaskDefinition(string path, ITaskDefinition definition, int flags, object userId, object password, _TASK_LOGON_TYPE logonType, object sddl)
            {
                return new RegisteredTask();
            }
        }

        private class RegisteredTask : IRegisteredTask { }

        private class Definition : ITaskDefinition, IRegistrationInfo, ITaskSettings, IPrincipal, ITriggerCollection, IActionCollection
        {
            public IRegistrationInfo RegistrationInfo => this;
            public ITaskSettings Settings => this;
            public ITriggerCollection Triggers => this;
            public IPrincipal Principal => this;
            public IActionCollection Actions => this;
            public string Author { get; set; }
            public int Priority { get; set; }
            public _TASK_RUNLEVEL RunLevel { get; set; }

            public ITrigger Create(_TASK_TRIGGER_TYPE2 type) => new Trigger();

            public IAction Create(_TASK_ACTION_TYPE type) => new ExecAction();
        }

        private class Trigger : ITrigger { }

        private class ExecAction : IExecAction
        {
            public string Path { get; set; }
            public string Arguments { get; set; }
            public string WorkingDirectory { get; set; }
        }
    }
}
