/*
 * An empty behaviour with no fields or messages; it does nothing when run.
 */
using UnityEngine;

public class ClassLockPicking : MonoBehaviour
{
}
