/*
 * Sends a fixed sample message through the game manager's message callback.
 */
using UnityEngine;

public class TestMessage : MonoBehaviour
{
    public void Test() 
    {
        // Nothing is invoked when OnMessageReceived has no handler assigned.
        GameManager.instance.OnMessageReceived?.Invoke(new Message("Test name", "Test description"));
    }
}
