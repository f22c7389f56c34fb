/*
 * One row in the rank-tier award list, filled from an IntegralDuanWeiAwardsData: tint, name, score
 * range, gem count and points.
 */
using UnityEngine;

public class IntegralDuanWeiItem : MonoBehaviour {
	public Color[] m_colors;
	public UI2DSprite m_sprite;
	public UILabel m_name;
	public UILabel m_score;
	public UILabel m_gemnum;
	public UILabel m_integrialnum;

	private IntegralDuanWeiAwardsData m_data;
	public void Init(IntegralDuanWeiPanel manager, IntegralDuanWeiAwardsData data) {
		m_data = data;
		UpdateUI();
	}

	public void UpdateUI() {
		if (m_data==null) return;
		// Groups stars in fives: LevelStar 1–5 gives 0 and 6–10 gives 1. m_colors must have an
		// entry for every group in use.
		int type = (m_data.LevelStar - 1) / 5;
		m_sprite.color = m_colors[type];
		m_name.text = m_data.AwardName;
		// One score is shown as a threshold ("X分以上"), two as a range. Any other length leaves the
		// old text.
		if (m_data.scores.Length == 1) {
			m_score.text = string.Format("{0}分以上", m_data.scores[0]);		
		} else if (m_data.scores.Length == 2) {
			m_score.text = string.Format("{0}-{1}分", m_data.scores[0], m_data.scores[1]);		
		}
		m_gemnum.text = m_data.Gemnum.ToString();
		m_integrialnum.text = m_data.Points.ToString();
	}
}
