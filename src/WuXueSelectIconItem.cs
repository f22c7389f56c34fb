/// <summary>
/// 武学升阶时选中的图标
/// </summary>
using UnityEngine;

/// <summary>
/// One slot showing a martial-art icon, its name and a 1-based index. Passing null data clears the
/// icon and the name.
/// </summary>
public class WuXueSelectIconItem : MonoBehaviour
{
    public UILabel IndexLbl;
    public UILabel WuGongNameLbl;
    public GameObject WuGongIconRoot;
    private GameObject WuGongIcon;

    private WuGongData _wuGongData;
    private int _index;

    public void SetData(WuGongData wuGongData, int index)
    {
        _wuGongData = wuGongData;
        _index = index;
        // Refreshes immediately, so the slot reflects the new data at once.
        UpdateUI();
    }

    public void UpdateUI()
    {
        //无武功则清空
        if (_wuGongData == null)
        {
            // With null data the slot is emptied, and the name and colour updates below are
            // skipped.
            if (WuGongIcon != null)
            {
                Destroy(WuGongIcon.gameObject);
            }

            WuGongIcon = null;
            WuGongNameLbl.text = string.Empty;
        }

        ///武功Icon
        if (WuGongIcon != null && (_wuGongData == null || WuGongIcon.name != _wuGongData.Icon))
        {
            Destroy(WuGongIcon.gameObject);
            WuGongIcon = null;
        }

        if (WuGongIcon == null && _wuGongData != null)
        {
            // Spawns the "_1" variant of the icon prefab but names it with the base Icon value, so
            // the change check above compares base names.
            WuGongIcon =
                (GameObject)Instantiate(
                    GameRunningData.Instance.Load(ResourceType.Fx + "/WuGong/Icon/" + _wuGongData.Icon + "_1"));
            WuGongIcon.transform.parent = WuGongIconRoot.transform;
            WuGongIcon.transform.localScale = new Vector3(1, 1, 1);
            WuGongIcon.transform.localPosition = Vector3.zero;

            WuXueIcon wuXueIcon = WuGongIcon.GetComponent<WuXueIcon>();
            // Raises sorting by 8 above the prefab's originals.
            wuXueIcon.SetLayer(8);

            WuGongIcon.name = _wuGongData.Icon;
            // The effect root shows only when the user owns this exact id, and is set only when
            // the icon is spawned.
            if (ProxyUser.Instance.RecLogin.UserInfo.WuGong.ContainsKey(_wuGongData.Id) == true)
            {
                wuXueIcon.FxRoot.SetActive(true);
            }
            else
            {
                wuXueIcon.FxRoot.SetActive(false);
            }
        }

        // _index is 0-based, and the label shows index + 1, so 0 shows "1". The label is set even
        // when the slot is empty.
        IndexLbl.text = (_index + 1).ToString();

        //名字
        if (_wuGongData != null)
        {
            WuGongNameLbl.text = _wuGongData.Name;
        }
        //名字颜色
        if (_wuGongData != null)
        {
            WuGongNameLbl.color = Common.GetQualityColor((QUALITY_EMUM) _wuGongData.Quality);
        }
    }
}
