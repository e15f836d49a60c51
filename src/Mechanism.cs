/*
 * Empty component base type that mechanism behaviours derive from.
 */
using UnityEngine;

public class Mechanism : MonoBehaviour
{
}
