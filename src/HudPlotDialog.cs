/*
 * Plays a plot as a sequence of dialog entries: TriggerPlot stores the entries and end callback,
 * and each step types the text through TextContentPlayer, places portraits with names, starts
 * shakes, a mask colour tween and a voice clip. A tap first finishes the typing and only a second
 * tap advances; after the last entry EndPlot runs the callback, ends the plot and either triggers
 * the next plot named by the last entry or closes this HUD. Skip stops the voice and ends at once
 * without chaining. TriggerPlot must run before any other step, since every step reads the stored
 * entries.
 */
using System.Collections.Generic;
using UnityEngine;

public class HudPlotDialog : HudBase
{
    public TextContentPlayer TextContentPlayer;
    public List<UI2DSprite> Pics;
    public List<UILabel> NameLbls;
    public List<TransformShake> Shakes;
    public GameObject Mask;
    public GameObject SkipBtn;
    public UI2DSprite MaskEffectSprite;

    private ColorTween _maskEffect;

    private PlotDialog _plotDialog;

    private List<PlotDialogData> _datas;

    private Callback _endCallback;

    /// <summary>
    /// -1 means no entry shown yet; TriggerNextDialog increments before reading, so the first entry
    /// shown is index 0.
    /// </summary>
    private int _progressIndex = -1;

    private bool _clickEnable = true;

    /// <summary>
    /// Voice state: Update counts _timming up to the clip length _length, and while _isPlaying is
    /// set a new entry or a skip stops the sound still playing.
    /// </summary>
    private bool _isPlaying;
    private float _length;
    private float _timming;

    //For MaskEffect
    private float _playMaskDuration;
    private int _playMaskLoopTime;
    private bool _playMaskCanSetStartColor;
    private Color _playMaskStartColor;
    private Color _playMaskEndColor;

    public override void Init()
    {
        base.Init();

        foreach (var pic in Pics)
        {
            pic.gameObject.SetActive(false);
        }

        foreach (var nameLbl in NameLbls)
        {
            nameLbl.gameObject.SetActive(false);
        }

        // Progress is reset and the mask sprite made fully transparent, so no mask effect shows
        // until an entry asks for one.
        _progressIndex = -1;

        MaskEffectSprite.color = new Color(1, 1, 1, 0);

        SetMaskActive();
        SetClickEnable();
    }

    public void TriggerPlot(PlotDialog plotDialog)
    {
        _plotDialog = plotDialog;
        _datas = new List<PlotDialogData>();
        foreach (var data in _plotDialog.PlotDatas)
        {
            // Entries that are not PlotDialogData become null through the as cast.
            _datas.Add(data as PlotDialogData);
        }
        _endCallback = plotDialog.EndCallback;
        _progressIndex = -1;

        TriggerNextDialog();
    }

    public void SetMaskActive(bool active = true)
    {
        Mask.SetActive(active);
    }

    public void SetClickEnable(bool clickEnable = true)
    {
        _clickEnable = clickEnable;
        SkipBtn.SetActive(clickEnable);
    }

    public void TriggerNextDialog()
    {
        _progressIndex++;
        // With three entries the index runs 0, 1, 2, and the fourth call sees 3 > 2 and ends the
        // plot.
        if (_progressIndex > _datas.Count - 1)
        {
            EndPlot();

            return;
        }

        PlayDialog();
    }

    /// <summary>
    /// 播放剧情对话
    /// </summary>
    public void PlayDialog()
    {
        //part1
        var plotDialogData = _datas[_progressIndex];

        // When the server switch CardName is nonzero the normal Content is used; when it is 0,
        // NoIPContent takes over if the entry has one.
        if (ProxyUser.Instance.RecServerControl.SwitchControl.CardName != 0)
        {
            TextContentPlayer.Init(plotDialogData.Content, null);
        }
        else
        {
            if (string.IsNullOrEmpty(plotDialogData.NoIPContent))
                TextContentPlayer.Init(plotDialogData.Content, null);
            else
                TextContentPlayer.Init(plotDialogData.NoIPContent, null);
        }
          

        //part2
        var pics = Util.GetStringArrayFromString(plotDialogData.CharPic, '|');
        // Per-character fields are parallel '|' lists: position "x;y;z", scale, colour "r;g;b;a"
        // and name, all indexed like the picture list, so each needs at least as many items as
        // CharPic.
        var poss = Util.GetStringArrayFromString(plotDialogData.CharPos, '|');
        var posList = new List<Vector3>();
        for (int i = 0; i < poss.Length; i++)
        {
            var posStrs = Util.GetFloatArrayFromString(poss[i], ';');
            var pos = new Vector3(posStrs[0], posStrs[1], posStrs[2]);
            posList.Add(pos);
        }

        var scales = Util.GetFloatArrayFromString(plotDialogData.CharScale, '|');
        var colors = Util.GetStringArrayFromString(plotDialogData.CharColor, '|');
        var colorList = new List<Color>();
        for (int i = 0; i < colors.Length; i++)
        {
            var colorStr = Util.GetFloatArrayFromString(colors[i], ';');
            var color = new Color(colorStr[0], colorStr[1], colorStr[2], colorStr[3]);
            colorList.Add(color);
        }
        var nameStrs = Util.GetStringArrayFromString(Common.GetNameByIp(plotDialogData.CharName), '|');
        // Slots past the entry's picture count are hidden together with their name labels.
        for (int i = 0; i < Pics.Count; i++)
        {
            if (i <= pics.Length - 1)
            {
                Pics[i].gameObject.SetActive(true);
                Pics[i].transform.localPosition = posList[i];
                Pics[i].color = colorList[i];
                // A sprite is loaded only when the name changes; a failed load keeps the previous
                // sprite.
                if (Pics[i].sprite2D.name != pics[i])
                {
                    var tempSprite = Common.GetSpriteFromResources(ResourceType.Textures + "/CharUpperBody/" + pics[i]);
                    if (tempSprite != null)
                    {
                        Pics[i].sprite2D = tempSprite;
                    }
                }

                // MakePixelPerfect resets the size before scaling; x keeps the sign to mirror the
                // portrait while y uses the absolute value, e.g. scale -1 gives (-1, 1, 1).
                Pics[i].MakePixelPerfect();
                Pics[i].transform.localScale = new Vector3(scales[i], Mathf.Abs(scales[i]), 1);

                // A scale of 0 hides the name; a portrait tinted away from pure white gets the
                // darker name colour, otherwise the light one.
                if (scales[i] != 0)
                {
                    NameLbls[i].gameObject.SetActive(true);
                    NameLbls[i].transform.localScale = new Vector3(scales[i], Mathf.Abs(scales[i]), 1);
                    NameLbls[i].text = Common.GetNameByIp(nameStrs[i]);
                    if (Pics[i].color != new Color(1, 1, 1, 1))
                    {
                        NameLbls[i].color = new Color(0.34588233f, 0.30333334f, 0.22098039f);
                    }
                    else
                    {
                        NameLbls[i].color = new Color(252 / 255f, 221 / 255f, 161 / 255f);
                    }
                }
                else
                {
                    NameLbls[i].gameObject.SetActive(false);
                }
            }
            else
            {
                Pics[i].gameObject.SetActive(false);
                NameLbls[i].gameObject.SetActive(false);
            }
        }

        //part3
        var shakeData = Util.GetStringArrayFromString(plotDialogData.Shake, '|');
        // Each shake entry is "a;b;c" with the third value cast to int; entries beyond the Shakes
        // list or with fewer than three values are ignored.
        if (shakeData != null && shakeData.Length != 0)
        {
            for (int i = 0; i < shakeData.Length; i++) 
            {
                if (i <= Shakes.Count - 1)
                {
                    var shakes = Util.GetFloatArrayFromString(shakeData[i], ';');
                    if (shakes != null && shakes.Length >= 3)
                    {
                        Shakes[i].Shake(shakes[0], shakes[1], (int)shakes[2]);
                    }
                }
            }
        }
        //part4
        PlayMaskEffect(plotDialogData.MaskEffect);

        //part5
        if (_isPlaying)
        {
            // Stops the previous entry's voice if its timer had not yet run out.
            if (AudioManager.SoundAudioSource != null)
            {
                AudioManager.SoundAudioSource.Stop();
            }
        }

        // A missing clip gives a length of 0, so Update clears _isPlaying on the next frame.
        var clip = GameRunningData.Instance.Load(plotDialogData.SoundClip) as AudioClip;
        if (clip != null)
        {
            _length = clip.length;
        }
        else
        {
            _length = 0;
        }

        AudioManager.PlaySoundOnlyOne(plotDialogData.SoundClip, _length);

        _isPlaying = true;
        _timming = 0;
    }

    private void Update()
    {
        if (_isPlaying && _timming < _length)
        {
            _timming += Time.deltaTime;
        }
        else
        {
            _isPlaying = false;
        }
    }

    /// <summary>
    /// The callback runs once and is cleared before the plot ends. The next plot id is read from
    /// the last entry only; a nonzero id chains through PlotManager unless forceEnd, which
    /// Invoke_Skip passes, so a skip always closes this HUD.
    /// </summary>
    public void EndPlot(bool forceEnd = false)
    {
        if (_endCallback != null)
        {
            _endCallback();
            _endCallback = null;
        }

        _plotDialog.End();
        _plotDialog = null;

        var nextPlotID = _datas[_datas.Count - 1].NextPlotId;
        if (nextPlotID != 0 && !forceEnd)
        {
            PlotManager.Instance.TriggerPlot(nextPlotID);
        }
        else
        {
            HudManager.Instance.CloseHud(HudType);
        }
    }

    // MaskEffect :: Duration;LoopTimes;StartColorRGBA;EndColorRGBA
    public void PlayMaskEffect(string param)
    {
        // Expects ten ';' fields, e.g. "1;2;0;0;0;0;0;0;0;1" gives duration 1, LoopTimes 2, start
        // (0,0,0,0) and end (0,0,0,1); an empty or short string returns and leaves the tween as it
        // was.
        if (string.IsNullOrEmpty(param))
        {
            return;
        }

        var strs = Util.GetStringArrayFromString(param, ';');
        if (strs == null || strs.Length < 10)
        {
            return;
        }

        // Floats parse with the invariant culture so "0.5" reads the same under every device
        // locale.
        _playMaskDuration = float.Parse(strs[0], System.Globalization.CultureInfo.InvariantCulture);
        _playMaskLoopTime = int.Parse(strs[1]);
        _playMaskStartColor = new Color(float.Parse(strs[2], System.Globalization.CultureInfo.InvariantCulture), float.Parse(strs[3], System.Globalization.CultureInfo.InvariantCulture), float.Parse(strs[4], System.Globalization.CultureInfo.InvariantCulture), float.Parse(strs[5], System.Globalization.CultureInfo.InvariantCulture));
        _playMaskEndColor = new Color(float.Parse(strs[6], System.Globalization.CultureInfo.InvariantCulture), float.Parse(strs[7], System.Globalization.CultureInfo.InvariantCulture), float.Parse(strs[8], System.Globalization.CultureInfo.InvariantCulture), float.Parse(strs[9], System.Globalization.CultureInfo.InvariantCulture));

        if (_maskEffect == null)
        {
            // The ColorTween is looked up once and reused for later entries.
            _maskEffect = MaskEffectSprite.GetComponent<ColorTween>();
        }

        _maskEffect.LoopTimes = _playMaskLoopTime;
        _maskEffect.Start = _playMaskStartColor;
        _maskEffect.End = _playMaskEndColor;
        _maskEffect.Duration = _playMaskDuration;
        _maskEffect.SetStartColorWhenPlay = false;
        _maskEffect.NeedRewind = true;
        _maskEffect.Play();
    }

    /// <summary>
    /// Two-stage tap: while text is still typing it is shown in full, and only the next tap
    /// advances.
    /// </summary>
    public void Invoke_NextDialog()
    {
        if (TextContentPlayer.Playing == true)
        {
            TextContentPlayer.DisplayAll();
        }
        else
        {
            TriggerNextDialog();
        }
    }

    /// <summary>
    /// Stops any voice still timing, then ends with forceEnd so no next plot is triggered.
    /// </summary>
    public void Invoke_Skip()
    {
        if (this._isPlaying)
        {
            if (AudioManager.SoundAudioSource != null)
            {
                AudioManager.SoundAudioSource.Stop();
            }
        }

        EndPlot(true);
    }

    public override void Invoke_Close()
    {
        base.Invoke_Close();
    }
}
