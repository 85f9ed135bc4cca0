using System;
using UnityEngine;

namespace SelectableEntity
{
    // A task, achievement or side mission; its progress is saved in GameDataInfo by id.
    [Serializable]
    public class TaskInfo
    {
        public int id;
        public string description;
        public TaskTarget target;
        public int amount;

        public int progress
        {
            get
            {
                int value;
                GameDataInfo.Instance.taskProgress.TryGetValue(id, out value);
                return value;
            }
            set { GameDataInfo.Instance.taskProgress[id] = Mathf.Min(value, amount); }
        }
    }
}
