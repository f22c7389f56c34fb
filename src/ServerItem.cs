/*
 * One entry in the server list. It shows the server name, a number looked up in ProxyUser's
 * RecServerIdDict, a status colour and label, a new flag and a town image, and tells its
 * ServerPanel when clicked. SetData stores the server info and derives the status, new flag and
 * town sprite name. UpdateUI then redraws and moves or hides the panel's selection marker
 * depending on whether this item's info is the selected one.
 */
using UnityEngine;
using DG.Tweening;


public class ServerItem : MonoBehaviour
{
    public UILabel NameLbl;
    public UILabel IndexLbl;
    public UI2DSprite StatusSp;
    public UILabel StatusLbl;
    public GameObject NewFlag;
    public UI2DSprite TownSprite;

    public UIDragScrollView _dragScrollView;

    private RegServerInfo _info;
    private ServerStatusType _statusType;
    private bool _isNew;

    private string _townName;

    private ServerPanel _manager;

    public RegServerInfo Info
    {
        get
        {
            return _info;
        }
    }


    public void Init(UIScrollView scrollView, ServerPanel manager)
    {
        _dragScrollView.scrollView = scrollView;
        _manager = manager;
    }
    public void SetData(RegServerInfo info)
    { 
        _info = info;
        // The raw status number is cast straight to ServerStatusType.
        _statusType = (ServerStatusType)info.status;
        if (_statusType == ServerStatusType.Smooth)
        {
            // The new flag shows only for Smooth servers.
            _isNew = true;
        }
        else
        {
            _isNew = false;
        }
        // The town image cycles through four sprites by id modulo 4; for example, id 6 gives
        // "S_2".
        _townName = "S_" + (_info.id % 4).ToString();
        UpdateUI();
    }

    private void UpdateUI()
    {
        //依照策划案需求,如果名字长度为2,则需要加空格"   "

        if (_info.name.Length == 2)
        {
            // A two-character name gets three spaces between its characters, so "AB" shows as "A
            // B".
            NameLbl.text = _info.name[0] + "   " + _info.name[1];
        }
        else
        {
            NameLbl.text = _info.name;
        }

        if (ProxyUser.Instance.RecServerIdDict.ContainsKey(_info.id))
        {
            IndexLbl.text = (ProxyUser.Instance.RecServerIdDict[_info.id] ).ToString();
        }
        else
        {
            // Servers missing from RecServerIdDict show "-".
            IndexLbl.text = "-";
        }
        StatusSp.color = GetStatusColor(_statusType);
        StatusLbl.text = GetStatusName(_statusType);
        NewFlag.SetActive(_isNew);

        // The sprite's GameObject name records the loaded sprite, so a reused item reloads only
        // when the town changes.
        if (TownSprite.name != _townName)
        {
            TownSprite.sprite2D = Common.GetSpriteFromResources(ResourceType.Textures.ToString() + "/ServerPanel/" + _townName);
            TownSprite.name = _townName;
            TownSprite.MakePixelPerfect();
        }

        // Selection is compared by reference to the panel's stored info; otherwise UnSelectItem
        // hides the marker only if it sits under this item.
        if (_manager.SelectServerInfo != null && _manager.SelectServerInfo == _info)
        {
            _manager.OnSelectItem(this);
        }
        else
        {
            _manager.UnSelectItem(this);
        }
    }
    /// <summary>
    /// Crowded and Full share one label, and Close shares its label with any unlisted status.
    /// </summary>
    public string GetStatusName(ServerStatusType status)
    {
        if (status == ServerStatusType.Close)
        {
            return "闭关修整";
        }
        else if (status == ServerStatusType.Smooth)
        {
            return "畅意江湖";
        }
        else if (status == ServerStatusType.Crowded)
        {
            return "人满为患";
        }
        else if (status == ServerStatusType.Full)
        {
            return "人满为患";
        }
        else
        {
            return "闭关修整";
        }
    }
    /// <summary>
    /// Close and unlisted statuses are grey (154/255 per channel), Smooth is green, and Crowded and
    /// Full are red.
    /// </summary>
    public Color GetStatusColor(ServerStatusType status)
    {
        if (status == ServerStatusType.Close)
        {
            return new Color(154f / 255f, 154f / 255f, 154f / 255f, 1f);
        }
        else if (status == ServerStatusType.Smooth)
        {
            return new Color(000f / 255f, 255f / 255f, 00f / 255f, 1f);
        }
        else if (status == ServerStatusType.Crowded)
        {
            return new Color(255f / 255f, 000f / 255f, 00f / 255f, 1f);
        }
        else if (status == ServerStatusType.Full)
        {
            return new Color(255f / 255f, 000f / 255f, 00f / 255f, 1f);
        }
        else
        {
            return new Color(154f / 255f, 154f / 255f, 154f / 255f, 1f);
        }
    }
    public void Invoke_Click()
    {
        _manager.OnSelectItem(this);
    }

}
