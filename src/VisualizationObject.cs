/*
 * Declares a PauseMonoBehaviour subclass with no members of its own.
 */
using UnityEngine;

namespace Garveto
{
    public class VisualizationObject : PauseMonoBehaviour
    {
    }
}
