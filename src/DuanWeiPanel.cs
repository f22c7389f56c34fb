/*
 * Lists every tier award row of m_type in a scrolling grid and borrows row prefabs from
 * PoolManager at a path that depends on the type. UpdateUI returns the current rows, reloads the
 * tier data and path, then borrows, sets up and collects one DuanWeiAwardItem per tier. The grid
 * and scroll view are reset after a short delay so layout sees the new rows.
 */
using System;
using System.Collections.Generic;
using UnityEngine;

public class DuanWeiPanel : MonoBehaviour
{
    public PARAGRAPH_TYPE m_type;
    public UIScrollView m_scrollview;
    public UIGrid m_grid;

    List<ParagraphData> m_data;

    private List<DuanWeiAwardItem> m_itemlists = new List<DuanWeiAwardItem>();

    public GameObject SelectIcon;

    public Vector3 m_scale = new Vector3(0.8f, 0.8f, 1.0f);

    private string m_path = string.Empty;

    public void Init()
    {
        UpdateUI();
    }

    public void UpdateUI()
    {
        // With type None nothing runs, and any rows already shown stay in place.
        if (m_type.Equals(PARAGRAPH_TYPE.None))
        {
            return;
        }

        // Existing items go back to the pool under the old m_path before SelectData picks the new one.
        ReturnResource();
        SelectData();
        UpdateItemLists();
    }

    private void SelectData()
    {
        m_data = DataManager.GetParagraphDatasByType(m_type);
        // Types other than PVP and INTEGRAL leave m_path at its previous value.
        switch (m_type)
        {
            case PARAGRAPH_TYPE.PVP:
                m_path = ResourceType.Hud.ToString() + "/DuanWeiAward/" + "DuanWeiAwardItem_PVP";
                break;
            case PARAGRAPH_TYPE.INTEGRAL:
                m_path = ResourceType.Hud.ToString() + "/DuanWeiAward/" + "DuanWeiAwardItem_INTEGRAL";
                break;
        }
    }

    private void UpdateItemLists()
    {
        for (int i = 0; i < m_data.Count; i++)
        {
            GameObject instance = PoolManager.Instance.BorrowResource(m_path);
            instance.transform.parent = m_grid.transform;
            instance.transform.localPosition = Vector3.zero;
            instance.transform.localScale = m_scale;

            DuanWeiAwardItem ins = instance.GetComponent<DuanWeiAwardItem>();
            // The type is set before Init because Init renders straight away and reads m_type to
            // scale the rewards.
            ins.m_type = m_type;
            ins.Init(m_data[i]);
            m_itemlists.Add(ins);
        }

        // Invoke looks the method up by name, so renaming Reposition requires changing this string
        // too.
        this.Invoke("Reposition", 0.02f);
    }

    public void Reposition()
    {
        m_grid.repositionNow = true;
        m_scrollview.ResetPosition();
        m_scrollview.enabled = false;
        m_scrollview.enabled = true;
    }

    public void ReturnResource()
    {

        foreach (var item in m_itemlists)
        {
            // Rows are returned under the current m_path, which is the path they were borrowed
            // with.
            PoolManager.Instance.ReturnResource(m_path, item.gameObject);
        }
        m_itemlists.Clear();
    }
}
