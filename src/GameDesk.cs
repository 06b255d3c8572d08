/*
 * Empty MonoBehaviour with no fields or methods; it only gives a scene object this component type.
 */
using UnityEngine;

public class GameDesk : MonoBehaviour
{
}
