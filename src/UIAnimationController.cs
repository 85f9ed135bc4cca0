/*
 * A MonoBehaviour exposing OnEnter and OnExit alongside a serialized Animator reference.
 */
using UnityEngine;

public class UIAnimationController : MonoBehaviour
{
    [SerializeField]
    private Animator animator;

    public void OnEnter()
    {
    }

    public void OnExit()
    {
    }
}
