/*
 * Holds the event name string ConfigInitComplete as a static field.
 */
using UnityEngine;

class GameEvent
{
    public static string ConfigInitComplete = "ConfigInitComplete";
}
