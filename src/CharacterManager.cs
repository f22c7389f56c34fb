using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// The fight's character registry: every live fighter by user id, the controlled role, and the
/// creation and removal of fighters from their model prefabs (Model/&lt;ModelName&gt;, pooled).
/// </summary>
public class CharacterManager
{
    private static CharacterManager _instance;
    public static CharacterManager Instance
    {
        get
        {
            if (_instance == null)
            {
                _instance = new CharacterManager();
            }
            return _instance;
        }
    }

    private Dictionary<int, List<CharacterBase>> _allCharacters = new Dictionary<int, List<CharacterBase>>();
    private Dictionary<CharacterBase, string> _prefabPaths = new Dictionary<CharacterBase, string>();
    private List<CharacterBase> _partners = new List<CharacterBase>();
    private CharacterBase _role;

    public Dictionary<int, List<CharacterBase>> AllCharacters
    {
        get { return _allCharacters; }
    }

    /// <summary>
    /// The controlled character; when unset, destroyed or hidden (the duel's heroes off stage) the first active
    /// Role-type character.
    /// </summary>
    public CharacterBase Role
    {
        get
        {
            if (_role == null || !_role.gameObject.activeSelf)
            {
                foreach (List<CharacterBase> characters in _allCharacters.Values)
                {
                    foreach (CharacterBase character in characters)
                    {
                        if (character != null && character.gameObject.activeSelf && character.OneCharacterData.SceneCharacterData.CharacterType == CharacterType.Role)
                        {
                            return character;
                        }
                    }
                }
            }
            return _role;
        }
        set { _role = value; }
    }

    /// <summary>
    /// Loads (or borrows) the model of the character's skin and initialises it; Init registers it
    /// through AddCharacter. Null when the model is missing.
    /// </summary>
    public CharacterBase CreateCharacter(OneCharacterData oneCharacterData, bool isBoss = false, int attack = 0, int defence = 0, int health = 0,
        LevelCharSpawner spawner = null, bool editor = false, bool appear = true, int advanceLv = 0, Dictionary<PassiveSkillType, string> passiveSkills = null,
        int weaponId = 0, int skinId = 0, bool needFight = true)
    {
        CharacterData characterData = DataManager.CharacterData.GetObject(oneCharacterData.SceneCharacterData.CharacterId);
        if (characterData == null)
        {
            Debug.LogError("CreateCharacter: no CharacterData " + oneCharacterData.SceneCharacterData.CharacterId);
            return null;
        }
        string modelName = characterData.ModelName;
        if (skinId != 0)
        {
            FashionData fashionData = DataManager.GetFashionDataByFashionId(ItemType.Skin, skinId);
            if (fashionData != null)
            {
                modelName = fashionData.ModelName;
            }
        }
        string path = ResourceType.Model + "/" + modelName;

        GameObject obj = null;
        if (DontDestroyOnLoadScript.Instance != null)
        {
            obj = DontDestroyOnLoadScript.Instance.BorrowPreLoadCharacters(modelName);
        }
        if (obj == null)
        {
            obj = PoolManager.Instance.BorrowResource(path, true, advanceLv);
        }
        if (obj == null)
        {
            Debug.LogError("CreateCharacter: no model " + path);
            return null;
        }
        CharacterBase character = obj.GetComponent<CharacterBase>();
        if (character == null)
        {
            Debug.LogError("CreateCharacter: no CharacterBase on " + path);
            return null;
        }
        obj.transform.parent = null;
        _prefabPaths[character] = path;
        // A character given no figures takes its user's measurements (the local user's from the
        // profile, any other user's from its level) at the rates of the spawner that made it; the
        // duel's fighters keep health 0, the duel's own maximum (CharacterBase.Init).
        if (attack == 0 && defence == 0 && health == 0 && !(FightManager.Instance.CurFightMode is FightModeKOF))
        {
            Vector3 measurements = Vector3.Scale(ProxyUser.Instance.CalculateMeasurements(oneCharacterData.UserId, oneCharacterData.UserLevel), oneCharacterData.SpawnMeasurementRate);
            attack = (int)measurements.x;
            defence = (int)measurements.y;
            health = (int)measurements.z;
        }
        character.Init(oneCharacterData, attack, defence, health, isBoss, spawner, appear, needFight, passiveSkills, weaponId, skinId);
        return character;
    }

    public void AddCharacter(CharacterBase character)
    {
        int userId = character.OneCharacterData.UserId;
        if (!_allCharacters.ContainsKey(userId))
        {
            _allCharacters.Add(userId, new List<CharacterBase>());
        }
        if (!_allCharacters[userId].Contains(character))
        {
            _allCharacters[userId].Add(character);
        }
        CharacterType characterType = character.OneCharacterData.SceneCharacterData.CharacterType;
        if (characterType == CharacterType.Role)
        {
            _role = character;
        }
        else if (characterType == CharacterType.Partner && !_partners.Contains(character))
        {
            _partners.Add(character);
        }
    }

    public CharacterBase GetCharacter(int userId, int characterId)
    {
        List<CharacterBase> characters;
        if (_allCharacters.TryGetValue(userId, out characters))
        {
            for (int i = 0; i < characters.Count; i++)
            {
                if (characters[i] != null && characters[i].CharacterData != null && characters[i].CharacterData.Id == characterId)
                {
                    return characters[i];
                }
            }
        }
        return null;
    }

    /// <summary>
    /// The index-th partner still alive, in the order they joined.
    /// </summary>
    public CharacterBase GetPartnerCharacter(int index)
    {
        _partners.RemoveAll(c => c == null);
        return index >= 0 && index < _partners.Count ? _partners[index] : null;
    }

    /// <summary>
    /// The nearest fighting opponent of the character (random picks any of them); obstacles are
    /// scenery, not opponents.
    /// </summary>
    public CharacterBase GetNearestCharacter(CharacterBase character, bool random = false)
    {
        List<CharacterBase> opponents = new List<CharacterBase>();
        CharacterBase nearest = null;
        float minDistance = float.MaxValue;
        CharacterType selfType = character.OneCharacterData.SceneCharacterData.CharacterType;
        foreach (List<CharacterBase> characters in _allCharacters.Values)
        {
            foreach (CharacterBase other in characters)
            {
                if (other == null || other == character || !other.gameObject.activeSelf
                    || (other.OneCharacterData.CharacterState != CharacterState.Fighting && other.OneCharacterData.CharacterState != CharacterState.Reaady)
                    || (other.CharacterData != null && other.CharacterData.IsObstacle)
                    || !Common.IncludeCharacterType(EffectTargetType.Enemy, selfType, other.OneCharacterData.SceneCharacterData.CharacterType))
                {
                    continue;
                }
                opponents.Add(other);
                float distance = Vector2.Distance(character.GetPosition2D(), other.GetPosition2D());
                if (distance < minDistance)
                {
                    minDistance = distance;
                    nearest = other;
                }
            }
        }
        if (random && opponents.Count > 0)
        {
            return opponents[Random.Range(0, opponents.Count)];
        }
        return nearest;
    }

    /// <summary>
    /// Removes the character; returnCharacter puts its model back in the pool, else it is destroyed.
    /// </summary>
    public void DestroyCharacter(CharacterBase character, bool returnCharacter)
    {
        if (character == null)
        {
            return;
        }
        Remove(character);
        string path;
        if (returnCharacter && _prefabPaths.TryGetValue(character, out path))
        {
            PoolManager.Instance.ReturnResource(path, character.gameObject);
        }
        else
        {
            Object.Destroy(character.gameObject);
        }
        _prefabPaths.Remove(character);
    }

    /// <summary>
    /// Removes every enemy (a scene change inside a level).
    /// </summary>
    public void DestroyEnemy()
    {
        List<CharacterBase> enemies = new List<CharacterBase>();
        foreach (List<CharacterBase> characters in _allCharacters.Values)
        {
            foreach (CharacterBase character in characters)
            {
                if (character != null && character.OneCharacterData.SceneCharacterData.CharacterType == CharacterType.Enemy)
                {
                    enemies.Add(character);
                }
            }
        }
        for (int i = 0; i < enemies.Count; i++)
        {
            DestroyCharacter(enemies[i], true);
        }
    }

    /// <summary>
    /// Before a scene load: the player's own fighters (role and partners) are handed to the
    /// preload holder so the next scene borrows them; the registry is emptied.
    /// </summary>
    public void DontDestroyCharacters()
    {
        if (DontDestroyOnLoadScript.Instance != null)
        {
            foreach (List<CharacterBase> characters in _allCharacters.Values)
            {
                foreach (CharacterBase character in characters)
                {
                    if (character == null)
                    {
                        continue;
                    }
                    CharacterType characterType = character.OneCharacterData.SceneCharacterData.CharacterType;
                    if (character.DontDestroy || characterType == CharacterType.Role || characterType == CharacterType.Partner)
                    {
                        DontDestroyOnLoadScript.Instance.ReturnPreLoadCharacters(character);
                    }
                }
            }
        }
        ClearCharacter();
    }

    public void ClearCharacter()
    {
        _allCharacters.Clear();
        _prefabPaths.Clear();
        _partners.Clear();
        _role = null;
    }

    private void Remove(CharacterBase character)
    {
        foreach (List<CharacterBase> characters in _allCharacters.Values)
        {
            characters.Remove(character);
        }
        _partners.Remove(character);
        if (_role == character)
        {
            _role = null;
        }
    }
}
