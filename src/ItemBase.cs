/*
 * A serializable item record: the private fields are set together through initData and read
 * through virtual getters that subclasses may override, while type, quality and coin type are
 * public fields set directly.
 */
using UnityEngine;

[System.Serializable]
public class ItemBase
{
    private int id;		//物品ID
    private string name;	//名称
    private int iconID;	//图标
    private float price;	//价格
    private string comment;	//描述
    private int num;	//数量

    /// <summary>
    /// 物品类型
    /// </summary>
    public ItemType itemtype;

    /// <summary>
    /// 物品品质
    /// </summary>
    public QUALITY_EMUM itemquality;
    
    /// <summary>
    /// 物品的货币类型
    /// </summary>
    public COIN_TYPE cointype;
    
    /// <summary>
    /// Overwrites every private field at once; setIcon is the only single-field setter.
    /// </summary>
    public virtual void initData(int _id, string _name, int _iconID, float _price, string _comment, int _num)
    {
        id = _id;
        name = _name;
        iconID = _iconID;
        price = _price;
        comment = _comment;
        num = _num;
    }


    virtual public int getId()
    {
        return id;
    }

    virtual public string getName()
    {
        return name;
    }

    virtual public int getIconID()
    {
        return iconID;
    }

    virtual public float getPrice()
    {
        return price;
    }

    virtual public string getComment()
    {
        return comment;
    }

    virtual public void setIcon(int _icon)
    {
        iconID = _icon;
    }

    public virtual int GetNum()
    {
        return num;
    }

    /// <summary>
    /// Unit price times count; for example, 2.5 × 4 gives 10, and a count of 0 gives 0.
    /// </summary>
    public virtual float getTotalPrice()
    {
        return price * num;
    }
}
