/*
 * Declares two enums, AnimSetupType with three values and PlayTimeMode with two.
 */
using UnityEngine;
using UnityEngine.Events;

namespace UIAnimatorCore
{
    public enum AnimSetupType
    {
        Intro,
        Loop,
        Outro
    }

    public enum PlayTimeMode
    {
        GAME_TIME,
        REAL_TIME
    }
}
