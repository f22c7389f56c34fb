/*
 * Generates random street props for one layer type. Init copies spacing, Y range, start x, initial
 * count and speeds from the street's rows of that type, with the last matching row winning for
 * each value. It then collects their prefabs and spawns initGenerates props. Update keeps spawning
 * ahead of the camera as it moves right, placing each prop a random gap past the previous one.
 */
using UnityEngine;
using System;
using System.Collections.Generic;

public class StaticObjectRandomGenerator : StaticObjectGenerator
{
	public List<String> prefabs;
	public float maxSpacing; 
	public float initX = 0;
	public int initGenerates; 	
	public float minY = 0; 
	public float maxY = 0; 
	
	private float _lastX = 0; 
	private float _heroMaxX = 0; 
	
    public override void Init(int streetId)
    {
        Debug.LogError("StaticObjectRandomGenerator");
        
        base.Init(streetId);

        List<StreetData> _dataList = new List<StreetData>();
        foreach(StreetData _data in DataManager.StreetDatas.Objects)
        {
            if (_data.StreetId == StreetId && _data.Type == TYPE)
            {
                _dataList.Add(_data);
            }
        }
        prefabs = new List<string>();
        foreach(StreetData _data in _dataList)
        {
            prefabs.Add(_data.Prefab);
            this.minSpacing = _data.MinSpacing;
            this.maxSpacing = _data.MaxSpacing;
            this.initX = _data.InitX;
            this.initGenerates = _data.InitGenerates;
            this.minY = _data.MinY;
            this.maxY = _data.MaxY;
            this.moveSpeed = _data.MoveSpeed;
            this.moveSpeedY = _data.MoveSpeedY;
        }

		_lastX = initX;
		for(var i = 0; i < initGenerates; i++)
		{
			GenerateOne();
		}
	}
	
	void ChangeToBossScene()
	{
	    List<string> _removeFronts = new List<string>();
        foreach (string prefab in prefabs)
        {
            if (prefab.Contains("Foreground"))
            {
                _removeFronts.Add(prefab);
            }
        }

        foreach(string front in _removeFronts)
        {
            prefabs.Remove(front);
            prefabs.Add(front + "_Boss");
        }	    
	}
	
	public void GenerateOne()
	{
		// Needs at least one prefab; with an empty list, index 0 is out of range.
		var _prefab = prefabs[UnityEngine.Random.Range(0, this.prefabs.Count)];
		GameObject _go = PoolManager.Instance.BorrowResource(_prefab);
        _go.transform.parent = transform;
        
        // With _lastX at 10 and spacing 2 to 5, the prop lands between x 12 and 15, and the next
        // gap is measured from there.
        float _x = _lastX + UnityEngine.Random.Range(minSpacing, maxSpacing);
        _go.transform.localPosition = new Vector3(_x, UnityEngine.Random.Range(minY, maxY), _x * -0.01f);
		_lastX = _x;
	}
	
    protected override void Update()
    {
        base.Update();		
		
		if(
		(CameraManager.Instance.Camera.transform.position.x + 4) > _heroMaxX 
		)
		{		    
		    // _heroMaxX trails camera x + 4 but advances by at most minSpacing per frame, and each
		    // frame spawns at most one prop.
		    if(CameraManager.Instance.Camera.transform.position.x + 4 - _heroMaxX > minSpacing)
		    {
        		    _heroMaxX = _heroMaxX + minSpacing;
		        
		    }
		    else
		    {
        		    _heroMaxX = CameraManager.Instance.Camera.transform.position.x + 4;		        
		    }		    
		    		    
		    // Spawns when the tracked point passes the last prop's x, shifted by the layer offset
		    // (camera x times moveSpeed) and less one minSpacing.
		    if(_heroMaxX > _lastX + CameraManager.Instance.Camera.transform.position.x * moveSpeed - minSpacing)
		    {
			    GenerateOne();
			}
		}
    }
}
