/*
 * Shows prices in gold, gem and an optional money label. The parameterless UpdatePrice writes the
 * global static sizes without changing visibility. The PriceItem overload shows only the labels
 * whose amounts are above zero and writes every label's text.
 */
using UnityEngine;

public class PriceIcon : MonoBehaviour
{
    public UILabel goldLabel;
    public UILabel gemLabel;
    public UILabel moneyLabel;

    public void UpdatePrice()
    {
        goldLabel.text = GameStaticData.Instance.GoldSize.ToString();
        gemLabel.text = GameStaticData.Instance.GemSize.ToString();
    }
    public void UpdatePrice(PriceItem _price)
    {
        // A value of 0 or less hides the label, but its text is still written below.
        goldLabel.gameObject.SetActive(_price.GoldSize >0 );
        gemLabel.gameObject.SetActive(_price.GemSize > 0);

        goldLabel.text = _price.GoldSize.ToString();
        gemLabel.text = _price.GemSize.ToString();

        if (moneyLabel != null)
        {
            moneyLabel.gameObject.SetActive(_price.Money > 0 );
            moneyLabel.text = _price.Money.ToString();
        }
    }

    public void Hide()
    {
        TransformExtension.SetChildActive(transform, string.Empty);
    }
}

/// <summary>
/// 代表这一个价格项目,作为价格通用参数,本类不实现任意接口
/// </summary>
[System.Serializable]
public class PriceItem
{
    public int GoldSize;
    public int GemSize;
    public float Money;
    public PriceItem(int goldSize,int gemSize,float moneySize)
    {
        this.GoldSize = goldSize;
        this.GemSize = gemSize;
        this.Money = moneySize;
    }
}
