/*
 * Loads weapon models onto a character's weapon mount points. Init tries the requested weapon id
 * first, then the character's default weapon if no id has been recorded yet. EquipWeapon clears
 * each mount, puts one model on each mount from the data's model list, and reports the new id to
 * the character.
 */
using UnityEngine;

public class CharWeaponController
{
    private CharacterBase _character;
    private WeaponBase _weapon;
    private int _weaponId;
    private string _tempStr = string.Empty;
    public CharWeaponController()
    {
    }
    public WeaponBase Weapon
    {
        get { return _weapon; }
    }

    public int WeaponId
    {
        get { return _weaponId; }
    }

    public void Init(CharacterBase character, int weaponId = 0)
    {
        _character = character;
        // A weapon id equal to the current one is skipped, and _weaponId changes only when
        // equipping succeeds.
        if (weaponId != 0 && _weaponId != weaponId)
        {
            if (this.EquipWeapon(DataManager.WeaponData.GetObject(weaponId) as WeaponData))
            {
                _weaponId = weaponId;
            }
        }
        if (_weaponId == 0 && _character.CharacterData.DefaultWeapon != 0)
        {
            if (this.EquipWeapon(DataManager.WeaponData.GetObject(_character.CharacterData.DefaultWeapon) as WeaponData))
            {
                _weaponId = _character.CharacterData.DefaultWeapon;
            }
        }
    }

    public bool EquipWeapon(WeaponData data)
    {
        // Re-equipping the weapon already held, or equipping on a character without mount points,
        // returns false and changes nothing.
        if (_weapon != null && _weapon.Data.Id == data.Id)
        {
            return false;
        }
        if (_character.WeaponRoots == null || _character.WeaponRoots.Count == 0)
        {
            return false;
        }
        string[] tempZhuangbei = Util.GetStringArrayFromString(data.ModelName);
        for (int i = 0; i < _character.WeaponRoots.Count; ++i)
        {
            //将原来的武器销毁
            _character.WeaponRoots[i].DestroyAllChild();

            //装备武器
            GameObject model = null;
            // When there are fewer model names than mounts, the last name is reused: two names
            // across three mounts give name 0, name 1, name 1.
            if(tempZhuangbei.Length >= (i+1))
            {
                model = GameRunningData.Instance.Load(ResourceType.Model.ToString() + "/Weapon/" + tempZhuangbei[i], 0) as GameObject;
            }
            else
            {
                model = GameRunningData.Instance.Load(ResourceType.Model.ToString() + "/Weapon/" + tempZhuangbei[tempZhuangbei.Length-1], 0) as GameObject;
            }
            if (model != null)
            {
                WeaponBase weap = (GameObject.Instantiate(model.gameObject) as GameObject).GetComponent<WeaponBase>();
                weap.Init(data);
                weap.transform.parent = _character.WeaponRoots[i];
                weap.transform.localScale = Vector3.one;
                weap.transform.localPosition = Vector3.zero;
                weap.transform.localEulerAngles = Vector3.zero;
                // With several mounts, _weapon ends up as the one on the last mount that loaded a
                // model.
                _weapon = weap;
            }
        }
        _character.OnEquipWeapon(data.Id);
        return true;
    }
}
