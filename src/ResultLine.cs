/*
 * Holds one row of the result list: ResultManager fills its label and value texts, later animates
 * the value through GetValueText, and tints the row black at alpha 0.3 or 0.4.
 */
using UnityEngine;
using UnityEngine.UI;

public class ResultLine : MonoBehaviour
{
    [SerializeField]
    private Text mTextLabel;

    [SerializeField]
    private Text mTextValue;

    public void SetInfo(string label , string value)
    {
        mTextLabel.text = label;
        mTextValue.text = value;
    }

    public void SetColorAlphaType(bool alphaFlg)
    {
        float alpha = alphaFlg ? 0.3f : 0.4f;
        GetComponent<Image>().color = new Color(0f, 0f, 0f, alpha);
    }

    public void SetValue(string value)
    {
        mTextValue.text = value;
    }

    public Text GetValueText()
    {
        return mTextValue;
    }
}
