/*
 * Serializable component holding a display name and a multi-line description edited in the
 * Inspector.
 */
using System;
using UnityEngine;

[Serializable]
public class Message  : MonoBehaviour {
    public string name;
    [TextArea] public string description;

    public Message(string name, string description) {
        this.name = name;
        this.description = description;
    }
}
