/*
 * The same singleton as MonoSingleton under the name GameServiceManager uses.
 */
using UnityEngine;

public class Singleton<T> : MonoSingleton<T> where T : MonoBehaviour
{
}
