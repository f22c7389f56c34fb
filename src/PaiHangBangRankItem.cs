/*
 * One row of the rank list. Init stores the row data, the owning PaiHangBangRank and whether the
 * row can be liked, then UpdateUI sets the like button state, fills the labels, picks the rank
 * icon and background, and chooses a title from ZhanLiRankAwardData ranges. CompareTo orders rows
 * by ranknum. Invoke_OnClick sends a like request unless the day's limit is reached.
 */
using UnityEngine;
using System;
public class PaiHangBangRankItem : MonoBehaviour, IComparable
{
    public UILabel name;
    public UILabel Lv;
    public UILabel ChengHao;
    string _chengHao;

    ZhanLiRankAwardData _awardData;
    public UI2DSprite[] RankIcons;
    public UI2DSprite rankbg;
    public UI2DSprite Zan;
    public UI2DSprite BtnSprite;
    public GameObject BtnRoot;
    public UILabel rank;
    [HideInInspector]
    public int ranknum;
    public UILabel ZhanLi;
    public UILabel Popularity;


    /// <summary>
    /// True when this row can still be liked. It is set by Init and by the manager through ZZan.
    /// </summary>
    bool _Zan;
    PaiHangBangRank _manager;

    public bool ZZan
    {
        set { _Zan = value; }
        get { return _Zan; }
    }

    CombatPowerRankInfo m_data;

    public void Init(PaiHangBangRank manager, CombatPowerRankInfo data, bool keZan = true)
    {
        m_data = data;

        _manager = manager;
        _Zan = keZan;
        UpdateUI();
    }



    public void UpdateUI()
    {
        if (m_data == null)
        {
            return;
        }
        OnPraise();
        UpdateOther();

    }
    /// <summary>
    /// 处理是否显示赞的按钮
    /// </summary>
    public void OnPraise()
    {
        // There are three states. If the row can be liked and the limit is not reached, the button
        // is white. If it can be liked but the limit is reached, the button stays visible but
        // black. If it is already liked, the Zan sprite replaces the button.
        if (_Zan && _manager.DianZanLst.Count < Common.DianZanCiShu)
        {
            BtnRoot.SetActive(true);
            Zan.gameObject.SetActive(false);

            BtnSprite.color = Color.white;
        }
        else if (_Zan)
        {
            BtnRoot.SetActive(true);
            Zan.gameObject.SetActive(false);
            BtnSprite.color = Color.black;
        }
        else
        {
            BtnRoot.SetActive(false);
            Zan.gameObject.SetActive(true);
        }
    }

    void UpdateOther()
    {
        name.text = m_data.name;
        Lv.text = m_data.lv.ToString();
        ZhanLi.text = m_data.cp.ToString();
        Popularity.text = m_data.cnt.ToString();

        ranknum = (int)m_data.rank;

        // Ranks 1 to 3 show RankIcons[rank - 1] and hide the number label; for example, rank 2
        // turns on index 1 only.
        if (m_data.rank <= 3)
        {
            for (int i = 0; i < RankIcons.Length; i++)
            {
                if (i == m_data.rank - 1)
                {
                    RankIcons[i].gameObject.SetActive(true);
                }
                else
                {
                    RankIcons[i].gameObject.SetActive(false);
                }
            }
            if (m_data.rank == 1)
            {
                rankbg.sprite2D = Common.GetSpriteFromResources(ResourceType.Textures + "/BG/BianKuang1", false);
                rankbg.type = UIBasicSprite.Type.Advanced;
                rankbg.border = new Vector4(132.2f,59.2f,151.3f,5f);
            }
            else if (m_data.rank == 2)
            {
                rankbg.sprite2D = Common.GetSpriteFromResources(ResourceType.Textures + "/BG/BianKuang2", false);
                rankbg.type = UIBasicSprite.Type.Advanced;
				rankbg.border = new Vector4(132.2f,55.61f,151.3f,9.1f);
            }
            else if (m_data.rank == 3)
            {
                rankbg.sprite2D = Common.GetSpriteFromResources(ResourceType.Textures + "/BG/BianKuang3", false);
                rankbg.type = UIBasicSprite.Type.Advanced;
				rankbg.border = new Vector4(132.2f,55.61f,151.3f,9.1f);
            }
            rank.gameObject.SetActive(false);
        }
        else
        {
            // Every rank above 3 uses the plain frame and the number label, with all icons hidden.
            rankbg.sprite2D = Common.GetSpriteFromResources(ResourceType.Textures + "/BG/BianKuang", false);
            rankbg.type = UIBasicSprite.Type.Advanced;
			rankbg.border = new Vector4(21.1f,47.2f,7.38f,16.01f);

            rank.gameObject.SetActive(true);
            rank.text = m_data.rank.ToString();
            foreach (UI2DSprite v in RankIcons)
            {
                v.gameObject.SetActive(false);
            }
        }
        // Scans all award rows, and each match overwrites the last one, so the last matching row
        // sets the title. A two-value range is inclusive, so a range of [4, 10] matches ranks 4
        // through 10.
        foreach (ZhanLiRankAwardData v in DataManager.ZhanLiRankAwardData.Objects)
        {
            if (v.RankRange.Length == 2)
            {
                if (v.RankRange[0] <= ranknum && v.RankRange[1] >= ranknum)
                {
                    _chengHao = v.OtherName;
                }
            }
            else if (v.RankRange.Length == 1)
            {
                // A single-value range is an exact match, except on the table's last row, where it
                // acts as a lower bound; a last row of [50] matches rank 50 and everything below
                // it in the list.
                if (v.RankRange[0] == ranknum && v != DataManager.ZhanLiRankAwardData.Objects[DataManager.ZhanLiRankAwardData.Objects.Count - 1])
                {
                    _chengHao = v.OtherName;
                }
                else if (v.RankRange[0] <= ranknum && v == DataManager.ZhanLiRankAwardData.Objects[DataManager.ZhanLiRankAwardData.Objects.Count - 1])
                {
                    _chengHao = v.OtherName;
                }
            }
        }
        // If no award row has matched, _chengHao still holds the title from this row's previous
        // Init, and that title is shown.
        if (!string.IsNullOrEmpty(_chengHao))
        {
            ChengHao.text = _chengHao;
        }
        else
        {
            ChengHao.text = string.Empty;
        }


    }

    public int CompareTo(object obj)
    {
        PaiHangBangRankItem e = obj as PaiHangBangRankItem;
        // An obj that is not a PaiHangBangRankItem becomes null here, and reading e.ranknum then
        // throws a NullReferenceException.
        return ranknum.CompareTo(e.ranknum);
    }
    /// <summary>
    /// 点赞按钮事件
    /// </summary>
    public void Invoke_OnClick()
    {
        // The limit is checked locally against today's stored liked list before anything is sent.
        // The row's uid and current cnt go into the request.
        if (_manager.DianZanLst.Count >= Common.DianZanCiShu)
        {
            Debug.LogError("点赞次数已用完");
            HudTips.Instance.PlayTip("今天次数已用完", 1f);
            return;
        }

        ProxyUser.Instance.ReqOnPraise((int)m_data.uid, (int)m_data.cnt);
    }

}
