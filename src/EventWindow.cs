/*
 * Message window. Each message received through GameManager pauses the game, fills the name and
 * description texts and opens the window; closing the window unpauses the game.
 */
using TMPro;
using UnityEngine;

public class EventWindow : GameWindow
{
    [SerializeField]
    private TMP_Text _nameTxt;
    
    [SerializeField]
    private TMP_Text _descriptionTxt;

    private void Start()
    {
        GameManager.instance.OnMessageReceived?.AddListener(Init);
    }

    private void Init(Message message)
    {
        GameManager.instance.OnGamePaused?.Invoke(true);
        _nameTxt.text = message.name;
        _descriptionTxt.text = message.description;
        Open();
    }

    public override void Close()
    {
        base.Close();
        GameManager.instance.OnGamePaused?.Invoke(false);
    }
}
