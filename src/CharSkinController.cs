/*
 * Chooses the model name a character uses. Init starts from the character data's model and
 * switches to the fashion entry's model when a non-zero skin id finds one. EquipSkin only compares
 * names: it returns true when the given skin's model differs from the stored one and leaves the
 * stored name unchanged.
 */
using UnityEngine;

public class CharSkinController
{
    private CharacterBase _character;
    private string _modelName;
    public CharSkinController()
    {
    }
    public string ModelName
    {
        get { return _modelName; }
    }
    public  void Init(CharacterBase character, int skinId=0)
    {
        _character = character;
        _modelName = character.CharacterData.ModelName;
        if (skinId != 0)
        {
            FashionData fData = DataManager.GetFashionDataByFashionId(ItemType.Skin, skinId);
            if (fData != null)
            {
                _modelName = fData.ModelName;
            }
        }
    }

    public bool EquipSkin(SkinData data)
    {
        if (data == null)
        {
            return false;
        }
        if (data.ModelName != _modelName)
        {
            return true;
        }
        return false;
    }
}
