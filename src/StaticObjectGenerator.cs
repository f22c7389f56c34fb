/*
 * Places fixed street props and scrolls their layer. Init sets the street id, InitStreetData
 * queues placement records, and StaticGenrate borrows one pooled prefab per record as a child.
 * Each frame, Update moves the layer either by camera x times moveSpeed, or, when moveSelf is set,
 * by stepping itself.
 */
using UnityEngine;
using System.Collections.Generic;

public class StaticObjectGenerator : MonoBehaviour
{
    public float minSpacing; //越小，刷新越密集
    public float moveSpeed;
	public float moveSpeedY;
    public int TYPE ; //1:backRoad2;2:backRoad1;3:backStage2;4:backStage1;5:frontRoad;
	public bool moveSelf;
	private float deltaOnceMove = 0;

    public int StreetId;

    public float RandomSeed;
   
    List<StaticStreetData> staticStreetDatas = new List<StaticStreetData>();
	List<GameObject> streetObjs = new List<GameObject>();
	
    public virtual void Init(int streetId)
    {
        StreetId = streetId;
    }

    public void InitStreetData(StaticStreetData _staticData)
    {
        staticStreetDatas.Add(_staticData);
    }

    public void StaticGenrate()
    {
        foreach (StaticStreetData _staticData in staticStreetDatas)
        {
            StreetData _data = DataManager.StreetDatas.GetObject(_staticData.StreetObjId);
            GameObject _go = PoolManager.Instance.BorrowResource(_data.Prefab);
            _go.transform.parent = transform;
            // Depth follows x: a prop at x = 100 gets z = -1.
            _go.transform.localPosition = new Vector3(_staticData.SpawnX, _staticData.SpawnY, _staticData.SpawnX * -0.01f);

			moveSelf = _data.MoveSelf;
			minSpacing = _data.MinSpacing;
			if(moveSelf)
			{
				streetObjs.Add (_go);
			}
        }
    }

    protected virtual void Update()
    {                        	                
		float x = CameraManager.Instance.Camera.transform.position.x * moveSpeed;
		
		if(moveSelf)
		{
		    x = transform.localPosition.x + moveSpeed;
		    deltaOnceMove += moveSpeed;
		    
		    // A self-moving layer drifts by moveSpeed each frame and jumps back once the drift
		    // reaches minSpacing. With speed -0.5 and spacing 2, x goes -0.5, -1, -1.5, then back
		    // to 0 on the fourth frame.
		    if(Mathf.Abs(deltaOnceMove) >= minSpacing)
		    {
		        x -= deltaOnceMove;
		        deltaOnceMove = 0;
		    }	    
		}
		
		transform.localPosition = new Vector3(x, -CameraManager.Instance.Camera.transform.position.y * moveSpeedY, 0);		
    }

	public void OnDestroy()
    {
	}
}
