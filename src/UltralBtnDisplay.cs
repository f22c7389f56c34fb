using UnityEngine;
using DG.Tweening;
using System.Collections.Generic;

public class UltralBtnDisplay : MonoBehaviour {

	public List<UI2DSprite> WaterSprite;
	public GameObject ShanBai;
	public GameObject Pic;

	private SkillBtnBehaviorBase _skillBtnBehavior;

	private float _paramA;
	private float _paramB;

	private float _coolDown;

	private bool _shanBai;
	private float _shanBaiTiming;
	private float _shanBaiTime;

	public List<PanelEffect> PanelEffect_NuDisappear;

	private float _curValue = -1f;

	public void Init(SkillBtnBehaviorBase skillBtnBehavior ){

		_skillBtnBehavior = skillBtnBehavior;

		if( FightManager.Instance.CurFightMode != null )
		{
			_coolDown = FightManager.Instance.CurFightMode.GetSkillDataCoolDown(_skillBtnBehavior.SkillData);
		}else{
			_coolDown = _skillBtnBehavior.SkillData.CoolDown;
		}

		_paramA = (float)( MaxSpriteSize - MinSpriteSize )/1f ;
		_paramB = (float)( MaxSpriteSize - 1f * _paramA );

		ShanBai.gameObject.SetActive(false);
		Pic.gameObject.SetActive(true);

		_curValue = -1f;

		//怒气进来先暗下去
		if (_curValue < _skillBtnBehavior.MaxValue) {
			for(int i=0;i<PanelEffect_NuDisappear.Count;i++)
			{
				PanelEffect_NuDisappear[i].Trans.DOKill(false);
				PanelEffect_NuDisappear[i].Do(0f,true);
			}
		}

	}


	public int MaxSpriteSize = 72;
	public int MinSpriteSize = 14;
	// Update is called once per frame
	public void Update () {
		if( _curValue != _skillBtnBehavior.CurValue )
		{
            TriggerUpper();
            _curValue = _skillBtnBehavior.CurValue;
			TriggerShanBai(0.1f);


            //cd over
            if (_coolDown == 0f || (_curValue / _coolDown) == 1f)
            {
                CDOver();
            }
            else
            {

                //开始cd
                //关闭按钮开启
                if (_skillBtnBehavior.ManagerUI != null && _skillBtnBehavior.ManagerUI.IconTexture != null)
                {
                    _skillBtnBehavior.ManagerUI.IconTexture.gameObject.SetActive(false);
                }

                //cd开始--图片消失
                if (_curValue == 0f)
                {
                    for (int i = 0; i < PanelEffect_NuDisappear.Count; i++)
                    {
                        PanelEffect_NuDisappear[i].Do(0f, true);
                    }
                }
            }
		}

		ShanBaiLogic ();

#if UNITY_EDITOR || UNITY_STANDALONE_WIN
		if( Input.GetKeyDown(KeyCode.U))
		{
			TriggerShanBai(0.1f);
		}
#endif
	}

	public void CDOver(){
		//关闭cd打开按钮
		if (_skillBtnBehavior.ManagerUI != null && _skillBtnBehavior.ManagerUI.IconTexture != null) {
			
			_skillBtnBehavior.ManagerUI.IconTexture.transform.DOKill(false);
			_skillBtnBehavior.ManagerUI.IconTexture.gameObject.SetActive(true);
			_skillBtnBehavior.ManagerUI.IconTexture.transform.localScale = Vector3.zero;
			_skillBtnBehavior.ManagerUI.IconTexture.transform.DOScale(new Vector3(0.46f,0.46f,0.46f),0.15f).SetEase(Ease.OutBack);
		}
		
		//CD完毕--图片出现
		for (int i = 0; i < PanelEffect_NuDisappear.Count; i++) {
			
			PanelEffect_NuDisappear [i].Do (0f, false);
		}
	}

	public void TriggerUpper(){
		//涨水圆
		
		for (int i = 0; i < WaterSprite.Count; i++) {
			//最大高度72最小高度14
			if( _coolDown == 0 )
			{
				continue;
			}
			WaterSprite[i].height = (int)(_paramA * (_skillBtnBehavior.CurValue/_coolDown) + _paramB);
		}
	}

	public void TriggerShanBai(float time)
	{
		_shanBaiTime = time;
		_shanBaiTiming = 0f;

		_shanBai = true;
		ShanBai.gameObject.SetActive (true);
		Pic.gameObject.SetActive (false);

		this.transform.DOKill (false);

		this.transform.transform.localScale = Vector3.one;
		this.transform.DOScale (new Vector3 (0.9f, 0.9f, 0.9f), 0.1f).SetLoops (2, LoopType.Yoyo);
	}

	public void ShanBaiLogic()
	{
		if (_shanBai) {
			_shanBaiTiming += Time.deltaTime;
			if( _shanBaiTiming >= _shanBaiTime )
			{
				ShanBai.gameObject.SetActive (false);
				Pic.gameObject.SetActive (true);
				_shanBai = false;
				_shanBaiTiming = 0f;
			}
		}
	}

}
