/*
 * A MonoBehaviour with no members of its own beyond those it inherits.
 */
using UnityEngine;

namespace gartaren.eleven.ludo
{
public class ColorTweener : MonoBehaviour
{
}
}
