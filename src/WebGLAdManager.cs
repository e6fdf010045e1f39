/*
 * A MonoBehaviour with no members beyond an empty constructor.
 */
using UnityEngine;

public class WebGLAdManager : MonoBehaviour
{
    public WebGLAdManager()
    {
    }
}
