/*
 * Declares an assembly-internal delegate type that takes nothing and returns a string.
 */
using UnityEngine;


namespace ObveZa.MonoBehaviour.Profiler
{
    internal delegate string DrawScreen();
}
