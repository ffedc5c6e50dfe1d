/*
 * Holds the dialog of each mission (indexed by PlayerData.selectedLevel) and shows it line by line.
 * A line's texts are localization keys. After the last line the right portrait is cleared, which
 * makes DialogPanel close.
 */
using System;
using UnityEngine;
using UnityEngine.UI;

public class DialogsController : MonoBehaviour
{
    [Serializable]
    public class Line
    {
        public Sprite rightSprite;
        public Sprite leftSprite;
        public string rightText;
        public string leftText;
    }

    [Serializable]
    public class Dialog
    {
        public Sprite background;
        public Line[] lines;
    }

    public Dialog[] dialogs;

    private int step;

    public void NextStep(Image rightImage, Image leftImage, Text rightText, Text leftText, Image backgroundImage)
    {
        int mission = PlayerData.instance.selectedLevel;
        Dialog dialog = mission >= 0 && mission < dialogs.Length ? dialogs[mission] : null;

        if (dialog == null || dialog.lines == null || step >= dialog.lines.Length)
        {
            rightImage.sprite = null;
            return;
        }

        Line line = dialog.lines[step++];
        rightImage.sprite = line.rightSprite;
        leftImage.sprite = line.leftSprite;
        rightText.text = LocalizationService.Instance.GetTextByKey(line.rightText);
        leftText.text = LocalizationService.Instance.GetTextByKey(line.leftText);
        backgroundImage.sprite = dialog.background;
    }
}
