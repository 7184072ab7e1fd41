/*
 * An empty behaviour with no fields or messages; running it does nothing.
 */
using UnityEngine;

public class DigitalLock : MonoBehaviour
{
}
