/*
 * A component with no members, so attaching it adds no behaviour.
 */
using UnityEngine;

namespace Doozy.Integrations.Playmaker
{
    public class PlaymakerEventDispatcher : MonoBehaviour
    { }
}
