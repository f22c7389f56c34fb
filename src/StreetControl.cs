/*
 * Singleton holder of Street objects keyed by street id. Instance finds the controller by tag,
 * then by name, and otherwise instantiates the prefab from resources. Awake clears the children
 * and the dictionary. CreateStreet reuses or builds a street, shows it and hides the others, and
 * ChangeStreetColor forwards a tint to every stored street.
 */
using UnityEngine;
using System.Collections.Generic;

public class StreetControl : MonoBehaviour
{
	private static StreetControl _instance;

    public Dictionary<int, Street> Streets = new Dictionary<int, Street>();
    
    private void Awake()
    {
        TransformExtension.DestroyAllChild(transform);
        Streets.Clear();
    }
    
    public static StreetControl Instance
    {
        get
        {
            if (_instance== null)
            {
                const string _name = "StreetControl";

                GameObject _go = GameObject.FindGameObjectWithTag(_name);
                if (_go == null)
                {
                    _go = GameObject.Find(_name);
                }    

                if (_go == null)
                {
                    GameObject _prefab = GameRunningData.Instance.Load(ResourceType.Other + "/" + _name) as GameObject;
                    _go = (GameObject)Instantiate(_prefab.gameObject);
                    _go.name = _name;
                }

                if (_go == null)
                {
                    Debug.LogError("怎么都没有街道控制器");
                    return null;
                    
                }    
                
                _instance =  _go.GetComponent<StreetControl>();
            }
            return _instance;
        }
    }

    /// <param name="editor">是否是编辑器状态</param>
    public Street CreateStreet(bool show = true, int streetId = 0, bool editor = false)
    {
        Street _street = null;
        // Editor mode always builds a new street and overwrites the entry. At runtime a stored
        // street is reused, and Unity's null check counts destroyed streets as missing.
        if (Streets.ContainsKey(streetId) && Streets[streetId] != null && !editor)
        {
            _street = Streets[streetId];
        }
        else
        {
            GameObject _go = new GameObject(streetId.ToString());
            _street = _go.AddComponent<Street>();
            _street.Init(this, streetId);
            Streets[streetId] = _street;
        }

        if (editor)
        {

        }
        else
        {
            // Runtime only: the requested street takes the show flag and each other stored street
            // is deactivated, matching by StreetId, which Init sets to the key.
            foreach (var _item in Streets)
            {
                if (_item.Value.StreetId == streetId)
                {
                    _item.Value.gameObject.SetActive(show);
                }
                else
                {
                    _item.Value.gameObject.SetActive(false);
                }
            }
        }

        return _street;
    }

    public void ChangeStreetColor(Color startColor, Color endColor, float duration)
    {
        foreach (var _item in Streets)
        {
            _item.Value.ChangeStreetColor(startColor, endColor, duration);
        }
    }
}
