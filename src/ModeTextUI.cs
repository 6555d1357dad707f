/*
 * Shows a fixed label for each ModeType on a TextMeshPro text on the same object.
 */
using TMPro;
using UnityEngine;

public class ModeTextUI : MonoBehaviour
{
    private TMP_Text _text;
    

    void Start()
    {
        _text = transform.GetComponent<TMP_Text>();
    }

    /// <summary>
    /// Requires Start to have set _text; other modes leave the text as it is.
    /// </summary>
    public void UpdateText(ModeType mode) {
        switch (mode) {
            case ModeType.Eat:
                _text.text = "Поедание";
                break;
            case ModeType.Transport:
                _text.text = "Транспортировка";
                break;
            case ModeType.Division:
                _text.text = "Деление";
                break;
        }
    }
}
