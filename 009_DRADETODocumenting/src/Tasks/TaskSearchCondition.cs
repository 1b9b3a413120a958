using System;

namespace DRADETO.Documenting.Tasks
{
    /// <summary>
    /// What the task list is filtered by; with SearchAll set, or a field null or empty, that
    /// field does not filter. Texts match as parts of the name.
    /// </summary>
    public class TaskSearchCondition
    {
        public bool SearchAll { get; set; }

        public string Name { get; set; }

        public string DeviceName { get; set; }

        public string DeviceSN { get; set; }

        public bool? IsExecuted { get; set; }

        public DateTime? CreateStartTime { get; set; }

        public DateTime? CreateEndTime { get; set; }

        public DateTime? UpdateStartTime { get; set; }

        public DateTime? UpdateEndTime { get; set; }

        public TaskSearchCondition()
        {
            SearchAll = true;
        }
    }
}
