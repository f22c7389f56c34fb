/*
 * Builds one street scene. Init clears the children, plays the street's music and creates layer
 * objects. If StreetDatas has rows for this id, it makes one StaticObjectRandomGenerator per
 * distinct layer type. Otherwise it groups StaticStreetData placements by the type of their
 * referenced row into StaticObjectGenerator children, which then place their props. It finally
 * caches every child SpriteRenderer, inactive ones included, for ChangeStreetColor to tint.
 */
using UnityEngine;
using System.Collections.Generic;
using DG.Tweening;

public class Street : MonoBehaviour
{
    public int StreetId;

    SpriteRenderer[] _allSpriteRenderer;
    Tweener _colorTweener;

    public void Init(StreetControl manager, int streetId = 0)
    {
        this.StreetId = streetId;
        TransformExtension.DestroyAllChild(transform);
        CreateStreet(streetId);
        _allSpriteRenderer = GetComponentsInChildren<SpriteRenderer>(true);
    }

    /// <summary>
    /// Every sprite of the street goes from startColor to endColor over duration seconds.
    /// </summary>
    public void ChangeStreetColor(Color startColor, Color endColor, float duration)
    {
        // Kills any running tint so that two tweens never write to the sprites at once.
        if (_colorTweener != null)
        {
            _colorTweener.Kill();
        }
        Color color = startColor;
        // The tween drives a local color copy and writes each step to every cached sprite,
        // skipping destroyed ones, so Init must have filled the cache first.
        _colorTweener = DOTween.To(() => color, c =>
        {
            color = c;
            foreach (SpriteRenderer sr in _allSpriteRenderer)
            {
                if (sr != null)
                {
                    sr.color = c;
                }
            }
        }, endColor, duration);
    }

    /// <summary>
    /// 播放音乐
    /// </summary>
    /// <param name="streetId"></param>
    public void PlayMusic(int streetId)
    {
        if (!Application.isPlaying)
        {
            return;
        } 
            

        string _music = string.Empty;
        // Music is looked up under the id from GetOriginalID, and the first matching row with
        // non-empty Music wins.
        int _originalID = Util.GetOriginalID(streetId);
        foreach (var _data in DataManager.StreetDatas.Objects)
        {
            if (_data.StreetId == _originalID && !string.IsNullOrEmpty(_data.Music))
            {
                _music = _data.Music;
                break;
            }
        }

        AudioManager.Instance.PlayMusic("Music/" + _music, 0.5f);
    }
	void CreateStreet(int streetId = 0)
	{
        // Uses the StreetId field, which Init sets before calling here, rather than the parameter.
        PlayMusic(StreetId);
        TransformExtension.DestroyAllChild(transform);
		
		{
			//1:backRoad2;2:backRoad1;3:backStage2;4:backStage1;5:frontRoad;
			
			List<StreetData> _datalist = new List<StreetData>();
			List<StaticStreetData> _staticDatalist = new List<StaticStreetData>();
		    foreach (StreetData _data in DataManager.StreetDatas.Objects)
		    {
			    if (_data.StreetId == StreetId)
			    {
				    _datalist.Add(_data.Clone());	
			    }
		    }
		    if( _datalist.Count > 0)
		    {
			    List<int> _typeList = new List<int>();
			    _typeList.Clear();//防止出现两个背景
			    foreach(StreetData _data in _datalist)
			    {
				    // Each layer type gets one generator, and repeat rows of a type are skipped
				    // because that generator's Init gathers all rows of its type itself.
				    if(!_typeList.Contains(_data.Type))
				    {
					    _typeList.Add (_data.Type);
					    
					    GameObject _go = new GameObject();
					    _go.name = "street" + _data.Type;
					    _go.transform.parent = transform;
					    StaticObjectRandomGenerator _generate = _go.AddComponent<StaticObjectRandomGenerator>();
					    // TYPE must be set before Init, which filters rows by it.
					    _generate.TYPE = _data.Type;
					    _generate.Init(StreetId);
				    }
			    }
		    }
		    else
		    {		    
			    foreach (StaticStreetData _data in DataManager.StaticStreetData.Objects)
			    {
				    if (_data.StreetId == StreetId)
				    {
					    _staticDatalist.Add(_data);	
				    }
			    }
			    List<int> _typeList = new List<int>();
			    Dictionary<int, StaticObjectGenerator> _itemsDict = new Dictionary<int, StaticObjectGenerator>();
			    _typeList.Clear();//防止出现两个背景
			    foreach(StaticStreetData _data in _staticDatalist)
			    {
				    StreetData _sdata = DataManager.StreetDatas.GetObject (_data.StreetObjId);
				    StaticObjectGenerator _streetItem = null;
				    // The dictionary groups placements by layer type, so each type gets one
				    // StaticObjectGenerator holding all its records.
				    if(!_itemsDict.ContainsKey (_sdata.Type))
				    {
					    _typeList.Add (_sdata.Type);
					    GameObject _go = new GameObject();
					    _go.name = "street" + _sdata.Type;
					    _go.transform.parent = transform;
					    _streetItem = _go.GetComponent<StaticObjectGenerator>();
					    if (_streetItem == null)
					    {
						    _streetItem = _go.AddComponent<StaticObjectGenerator>();
						    _streetItem.RandomSeed = Random.Range(0, 65535);
					    }
					    else
					    {
						
					    }
					    _streetItem.Init(StreetId);
					    _streetItem.moveSpeed = _sdata.MoveSpeed;
					    _streetItem.moveSpeedY = _sdata.MoveSpeedY;
					    _streetItem.TYPE = _sdata.Type ;
					    _itemsDict.Add (_streetItem.TYPE, _streetItem);
				    }
				    else
				    {
					    _streetItem = _itemsDict[_sdata.Type];
					    _streetItem.Init( StreetId);
				    }
				    _streetItem.InitStreetData(_data);
			    }
			    // Props are placed only after all records are queued, with each generator
			    // borrowing one pooled object per record.
			    foreach(StaticObjectGenerator _item in _itemsDict.Values)
			    {
				    _item.StaticGenrate ();
			    }
		    }
		}
	}
}
