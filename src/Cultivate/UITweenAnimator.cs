/*
 * Plays a chosen set of child NGUI tweens in one direction and runs the onFinished callbacks once
 * all of them reach that end. Play records the chosen tweens. Update, called by Play and by Unity
 * each frame, fires the callbacks once no recorded tween is still moving. The list is emptied as
 * it fires, so each added callback runs once.
 */
using System.Collections.Generic;
using UnityEngine;

namespace Cultivate
{
    // Plays the child tweens of one group (Equal) or of that group and the lower ones (Less).
    public class UITweenAnimator : MonoBehaviour
    {
        public enum IgnoreTweenGroupType
        {
            Equal,
            Less
        }

        public bool resetOnPlay;
        public IgnoreTweenGroupType ingoreTweenGroupType;
        public int tweenGroup;
        public List<EventDelegate> onFinished = new List<EventDelegate>();

        private List<UITweener> playing = new List<UITweener>();
        private bool forward;

        public void Play(bool forward)
        {
            this.forward = forward;
            playing.Clear();
            foreach (UITweener tween in GetComponentsInChildren<UITweener>(true))
            {
                // With tweenGroup 2 and Less, tweens in groups 2, 1, 0 and lower play; with Equal,
                // only group 2 plays.
                if (tween.tweenGroup == tweenGroup || (ingoreTweenGroupType == IgnoreTweenGroupType.Less && tween.tweenGroup < tweenGroup))
                {
                    tween.Play(forward);
                    if (resetOnPlay)
                    {
                        // Called after Play so the tween restarts from its start instead of from
                        // its current factor.
                        tween.ResetToBeginning();
                    }
                    playing.Add(tween);
                }
            }
            // Checked right away, so an empty selection fires the waiting callbacks at once.
            Update();
        }

        public void Clear()
        {
            onFinished.Clear();
        }

        private void Update()
        {
            // Forward waits for factor 1 and backward for 0. With nothing recorded as playing, a
            // callback added later runs on the next frame.
            if (onFinished.Count == 0 || playing.Exists(t => forward ? t.tweenFactor < 1f : t.tweenFactor > 0f))
            {
                return;
            }
            // Copied and cleared before running, so a callback that adds another one waits for the
            // next finish.
            List<EventDelegate> finished = new List<EventDelegate>(onFinished);
            onFinished.Clear();
            EventDelegate.Execute(finished);
        }
    }
}
