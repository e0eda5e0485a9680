// Stand-in for the Windows Task Scheduler COM library (taskschd.dll, "TaskScheduler" interop).
// Only the members 016 InstallerTool calls. Plain managed objects, no COM: registered tasks are
// kept in TaskScheduler.Registered for this process. Marshal.ReleaseComObject refuses these
// objects (they are not COM objects), as it does for any non-COM object.
using System.Collections.Generic;

namespace TaskScheduler
{
    public enum _TASK_TRIGGER_TYPE2 { TASK_TRIGGER_LOGON = 9 }
    public enum _TASK_RUNLEVEL { TASK_RUNLEVEL_LUA = 0, TASK_RUNLEVEL_HIGHEST = 1 }
    public enum _TASK_ACTION_TYPE { TASK_ACTION_EXEC = 0 }
    public enum _TASK_CREATION { TASK_CREATE = 2, TASK_UPDATE = 4, TASK_CREATE_OR_UPDATE = 6 }
    public enum _TASK_LOGON_TYPE { TASK_LOGON_GROUP = 4 }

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

    public interface IRegisteredTask
    {
        string Path { get; }
        ITaskDefinition Definition { get; }
    }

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
    public interface ITrigger { _TASK_TRIGGER_TYPE2 Type { get; } }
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
        /// <summary>Tasks registered in this process, by path.</summary>
        public static Dictionary<string, IRegisteredTask> Registered { get; } = new Dictionary<string, IRegisteredTask>();

        public void Connect(object serverName, object user, object domain, object password) { }
        public ITaskFolder GetFolder(string path) => new Folder();
        public ITaskDefinition NewTask(uint flags) => new Definition();

        private class Folder : ITaskFolder
        {
            public IRegisteredTask RegisterTaskDefinition(string path, ITaskDefinition definition, int flags, object userId, object password, _TASK_LOGON_TYPE logonType, object sddl)
            {
                var task = new RegisteredTask { Path = path, Definition = definition };
                Registered[path] = task;
                return task;
            }
        }

        private class RegisteredTask : IRegisteredTask
        {
            public string Path { get; set; }
            public ITaskDefinition Definition { get; set; }
        }

        private class Definition : ITaskDefinition, IRegistrationInfo, ITaskSettings, IPrincipal, ITriggerCollection, IActionCollection
        {
            public List<ITrigger> TriggerList { get; } = new List<ITrigger>();
            public List<IAction> ActionList { get; } = new List<IAction>();
            public IRegistrationInfo RegistrationInfo => this;
            public ITaskSettings Settings => this;
            public ITriggerCollection Triggers => this;
            public IPrincipal Principal => this;
            public IActionCollection Actions => this;
            public string Author { get; set; }
            public int Priority { get; set; }
            public _TASK_RUNLEVEL RunLevel { get; set; }

            public ITrigger Create(_TASK_TRIGGER_TYPE2 type)
            {
                var trigger = new Trigger { Type = type };
                TriggerList.Add(trigger);
                return trigger;
            }

            public IAction Create(_TASK_ACTION_TYPE type)
            {
                var action = new ExecAction();
                ActionList.Add(action);
                return action;
            }
        }

        private class Trigger : ITrigger { public _TASK_TRIGGER_TYPE2 Type { get; set; } }

        private class ExecAction : IExecAction
        {
            public string Path { get; set; }
            public string Arguments { get; set; }
            public string WorkingDirectory { get; set; }
        }
    }
}
