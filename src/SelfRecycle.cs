/*
 * Lets the game object's Recycle extension be called as an instance method.
 */
using UnityEngine;

public class SelfRecycle : MonoBehaviour
{
    public void Recycle()
    {
        gameObject.Recycle();
    }
}
