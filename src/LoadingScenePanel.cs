/*
 * Fills the loading page with a character picture and a tip line. Init sizes the background from
 * the UIRoot. LoadPic, called once for each load by HudLoading, picks a tips row and a character,
 * starts an image load and writes the tip text; the callback puts the finished texture on the
 * background. Update unloads unused assets once, 0.2 seconds after Init, and OnClose drops the
 * textures.
 */
using UnityEngine;
using System.Collections.Generic;

public class LoadingScenePanel : MonoBehaviour
{

    public LoadImageController LoadImageCtrl;
    public UILabel TipsLbl;
    public UITexture mainBg;
    private float _timing;
    CharacterData _characterData;
    HudLoading _manager;
    LoadingSceneTipsData _data;
    bool _collect;

    public void Init(HudLoading manager)
    {
        _manager = manager;

        UIRoot uiroot = GameObject.FindObjectOfType<UIRoot>();
        if (uiroot != null)
        {
            // For example, an activeHeight of 720 on a 1920x1080 screen gives a ratio of 0.667, so
            // the size becomes 1344x756: the screen in UI units plus 5%, which overfills the
            // edges.
            float ratio = (float)uiroot.activeHeight / Screen.height;
            int ch = Mathf.CeilToInt(Screen.height * ratio * 1.05f);
            int cw = Mathf.CeilToInt(Screen.width * ratio * 1.05f);
            mainBg.width = cw;
            mainBg.height = ch;
        }

        _timing = 0f;
        _collect = false;
    }

    public void LoadPic()
    {
        _characterData = null;
        // With no appointed id, a random tips row is used; a CardId of -1 then picks the character
        // of a random card.
        if (_manager.AppointCGId == 0)
        {
            _data = DataManager.LoadingSceneTipsData.Objects[Random.Range(0, DataManager.LoadingSceneTipsData.Objects.Count)];
            if (_data.CardId == -1)
            {
                _characterData = DataManager.CharacterData.GetObject((byte)(DataManager.CardData[Random.Range(0, DataManager.CardData.Objects.Count)].ID), true);
            }
            else
            {
                _characterData = DataManager.CharacterData.GetObject((byte)_data.CardId, true);
            }
        }
        else
        {
            _characterData = DataManager.CharacterData.GetObject(_manager.AppointCGId, true);

            List<LoadingSceneTipsData> loadingSceneTipsData = DataManager.GetLoadingSceneTipsData(_manager.AppointCGId);
            // The list for the appointed id must be non-empty, since index 0 is read even when
            // Count is 0.
            _data = loadingSceneTipsData[Random.Range(0, loadingSceneTipsData.Count)];
        }

        // When the CG switch is 0, both earlier choices are replaced by a random id from
        // Common.ManCardIds.
        if (ProxyUser.Instance.RecServerControl.SwitchControl.CG == 0)//临时屏蔽风格图片
        {
            int manCardId = Common.ManCardIds[Random.Range(0, Common.ManCardIds.Count)];

            List<LoadingSceneTipsData> loadingSceneTipsData = DataManager.GetLoadingSceneTipsData(manCardId);
            _data = loadingSceneTipsData[Random.Range(0, loadingSceneTipsData.Count)];

            _characterData = DataManager.CharacterData.GetObject((byte)manCardId, true);
        }

        // The image is requested as the character's model name plus "_Small.zip" under the Card
        // resource path.
        LoadImageCtrl.LoadImage(Common.GetResourcePath(ResourceSystemType.Card) + _characterData.ModelName + "_Small.zip", "Card", "Card_" + _characterData.ModelName + "_Small",
            TextureFormat.ETC_RGB4, false, DownLoadSmallCardFinished);

        // A non-zero CardName switch always uses Tips; otherwise TipsNoIp is used when it is
        // non-empty, with Tips as the fallback.
        if (ProxyUser.Instance.RecServerControl.SwitchControl.CardName != 0)
        {
            TipsLbl.text = _data.Tips;
        }
        else
        {
            if (string.IsNullOrEmpty(_data.TipsNoIp))
            {
                TipsLbl.text = _data.Tips;
            }
            else
            {
                TipsLbl.text = _data.TipsNoIp;
            }
        }
    }

	void Update(){
		_timing += Time.deltaTime;

		// _collect limits the unload to one call after each Init.
		if (_timing >= 0.2f && !_collect) {
			Resources.UnloadUnusedAssets ();
			_collect = true;
		}

	} 

    private void DownLoadSmallCardFinished()
    {
        mainBg.mainTexture = LoadImageCtrl.Texture;
    }

    public void OnClose()
    {
        LoadImageCtrl.Texture = null;
        mainBg.mainTexture = null;
    }
}
