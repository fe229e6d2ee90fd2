/*
 * Declares no members of its own; all of its behaviour comes from PauseMonoBehaviour.
 */
using UnityEngine;

namespace Garveto
{
    public class UiPauseController : PauseMonoBehaviour
    {
    }
}
