/*
 * A UIBaseScreen subtype that adds nothing, behaving exactly as its base.
 */
using UnityEngine;

public class UIBackgroundScreen : UIBaseScreen
{
}
