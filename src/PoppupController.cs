/*
 * Gives every script the scene's popup through PoppupController.instance.poppup.
 */
using UnityEngine;

public class PoppupController : MonoBehaviour
{
    public static PoppupController instance;

    public Poppup poppup;

    void Awake()
    {
        instance = this;
    }
}
