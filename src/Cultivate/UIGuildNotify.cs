/*
 * Targets are registered per type, id and step, and Show puts one shared hint object under the
 * matching target and listens for its click. Only one guide is active at a time; a request for
 * another target is refused until Cancel or a click clears the current one. Finished marks live in
 * PlayerPrefs under type and id without the step, so finishing any step finishes the whole guide.
 */
using System.Collections.Generic;
using UnityEngine;

namespace Cultivate
{
    // The guide hints: one at a time, on a registered target; tapping the target finishes that
    // guide (kept in PlayerPrefs). Recycle guides never finish.
    public class UIGuildNotify
    {
        public enum Type { Start, Once, Recycle }

        private static UIGuildNotify _instance;
        public static UIGuildNotify Instance
        {
            get
            {
                if (_instance == null)
                {
                    _instance = new UIGuildNotify();
                }
                return _instance;
            }
        }

        private Dictionary<string, Transform> targets = new Dictionary<string, Transform>();
        /// <summary>
        /// Made on the first Show and then moved from target to target.
        /// </summary>
        private GameObject hint;
        private Transform current;
        private string currentKey;

        public void SetTarget(Type type, int id, int step, Transform target)
        {
            // For example, Once with id 3 and step 1 gives the key Once_3_1; a later call with the
            // same key replaces the target.
            targets[type + "_" + id + "_" + step] = target;
        }

        public bool IsFinished(Type type, int id)
        {
            // A missing key reads as 0, so a guide stays unfinished until its mark is set to 1.
            return PlayerPrefs.GetInt("Guild_" + type + "_" + id) == 1;
        }

        public void Check_Start(int step)
        {
            Show(Type.Start, 0, step);
        }

        public bool Check_Once(int id, int step)
        {
            // True when the guide is already done or its hint is showing now on this target.
            return IsFinished(Type.Once, id) || Show(Type.Once, id, step);
        }

        public void Check_Recycle(int id, int step)
        {
            Show(Type.Recycle, id, step);
        }

        private bool Show(Type type, int id, int step)
        {
            Transform target;
            // A destroyed target compares equal to null and is skipped like a missing one;
            // likewise a destroyed current target below lets a new guide take over.
            if ((type != Type.Recycle && IsFinished(type, id)) || !targets.TryGetValue(type + "_" + id + "_" + step, out target) || target == null)
            {
                return false;
            }
            if (current != null)
            {
                // Asking again for the target already shown reports true without subscribing a
                // second time.
                return current == target;
            }
            current = target;
            // Recycle guides keep no key, so clicking them saves nothing.
            currentKey = type == Type.Recycle ? null : "Guild_" + type + "_" + id;
            if (hint == null)
            {
                hint = new GameObject("GuildHint");
            }
            hint.transform.SetParent(target);
            hint.SetActive(true);
            // Added here and removed in Cancel, which keeps one handler per shown hint.
            UIEventListener.Get(target.gameObject).onClick += OnTargetClick;
            return true;
        }

        private void OnTargetClick(GameObject go)
        {
            if (currentKey != null)
            {
                PlayerPrefs.SetInt(currentKey, 1);
            }
            Cancel();
            UIDecorateSystem.Instance.isAnimating = false;
        }

        public void Cancel()
        {
            if (current != null)
            {
                UIEventListener.Get(current.gameObject).onClick -= OnTargetClick;
            }
            current = null;
            DeActivate();
        }

        /// <summary>
        /// Hides the hint but keeps the current target, so Activate can show it again; only Cancel
        /// releases the target.
        /// </summary>
        public void DeActivate()
        {
            if (hint != null)
            {
                hint.SetActive(false);
            }
        }

        public void Activate()
        {
            if (hint != null)
            {
                hint.SetActive(current != null);
            }
        }
    }
}
