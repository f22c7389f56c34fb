/*
 * Plays the rank-change popup. ChangeDuanWei builds the rank icon, scales it in and shows an up,
 * down or new-season title. Update then walks two timed steps: it slides the icon to the centre,
 * then calls Change on it with the new rank data. _index, _newTiming and _changeDuanWei form a
 * small state machine shared by Update and the tween callback. Init1 resets that state and hides
 * all flags before each use.
 */
using UnityEngine;
using DG.Tweening;
using System.Collections.Generic;

public class HudDuanWeiChange : HudBase
{
    public Transform Parent;

    private DuanWeiItem OldDuanWeiItem;
    private DuanWeiItem NewDuanWeiItem;
    private ParagraphData _newData;
    private ParagraphData _oldData;

    private bool _newSeason;

    public GameObject TitleRoot;
    public PanelEffect TitlePanelEffect;

    public UI2DSprite TitleBac;

    public GameObject DuanWeiDownFlag;
    public GameObject DuanWeiUpFlag;
    public GameObject NewSeasonFlag;

    private int _index;
    private float _newTiming;
    private bool _changeDuanWei;

    /// <summary>
    /// Duration for each step: 0.5 seconds for the scale-in, then 0.25 seconds for the slide.
    /// </summary>
    private List<float> _indexTimings = new List<float>() { 0.5f, 0.25f };

    public override void Init1()
    {
        base.Init1();
        _index = 0;
        _newTiming = 0.0f;
        _newSeason = false;
        _changeDuanWei = false;
        DuanWeiDownFlag.SetActive(false);
        DuanWeiUpFlag.SetActive(false);
        NewSeasonFlag.SetActive(false);
        TitleRoot.SetActive(false);
    }

    public void ChangeDuanWei(ParagraphData oldData, ParagraphData newData, bool newSeason = false)
    {
        _newData = newData;
        _oldData = oldData;
        _newSeason = newSeason;
        // The icon is created from oldData into NewDuanWeiItem through the ref argument, and it
        // starts at zero scale before the OutBack tween grows it.
        Common.CreateDuanWeiIcon(oldData, Parent,ref NewDuanWeiItem, true);
        NewDuanWeiItem.transform.localScale = Vector3.zero;
        NewDuanWeiItem.transform.DOScale(Vector3.one, _indexTimings[0]).SetEase(Ease.OutBack);
        _index = 0;
        _newTiming = 0.0f;
        _changeDuanWei = true;

        TitleRoot.SetActive(true);
        TitlePanelEffect.Do();
        UpdateTitleUI();
        AudioManager.PlaySound(AudioManager.YiJianUpgradePath);
    }

    public void UpdateTitleUI()
    {
        if (_newSeason)
        {
            TitleBac.color = Color.white;
            NewSeasonFlag.SetActive(true);
        }
        else
        {
            // Only the first score entry is compared, and an equal value counts as a rank up.
            if (_newData.scores[0] >= _oldData.scores[0])
            {
                DuanWeiUpFlag.SetActive(true);
                TitleBac.color = Color.white;
            }
            else
            {
                DuanWeiDownFlag.SetActive(true);
                TitleBac.color = Color.black;
            }
        }
    }

    public override void Update()
    {
        base.Update();

        // Step 0: after 0.5 seconds the slide starts and the machine pauses until the slide
        // completes, which resets the timer and moves to step 1. Step 1 fires once _timing reaches
        // 0.25, calls Change and moves _index to 2, which ends the loop because the list has two
        // entries.
        if (_changeDuanWei && _index < _indexTimings.Count)
        {
            _newTiming += Time.deltaTime;
            if (_newTiming >= _indexTimings[_index] && _index == 0)
            {
                _changeDuanWei = false;
                NewDuanWeiItem.transform.DOLocalMoveX(0.0f, _indexTimings[_index + 1], false).OnComplete(() => {
                    _newTiming = 0.0f;
                    _index++;
                    _changeDuanWei = true;
                }); 
            }
            else if (_timing >= _indexTimings[_index] && _index == 1)
            {
                _changeDuanWei = false;

                NewDuanWeiItem.Change(_newData, ChangeDuanWeiCallback);
                _newTiming = 0.0f;
                _index++;
            }
        }
    }

    /// <summary>
    /// Called by the rank item when Change finishes; it keeps the step machine stopped.
    /// </summary>
    public void ChangeDuanWeiCallback()
    {
        _changeDuanWei = false;
    }

    public override void Invoke_Close()
    {
        // Closing is ignored until _timing passes 2 seconds, so the popup cannot be dismissed
        // during the animation.
        if (_timing > 2.0f)
        {
            base.Invoke_Close();
        }
    }
}
