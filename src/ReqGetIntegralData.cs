/*
 * Fetches the integral ranking, flagged MustWebServer. The reply's ranklist holds IntegralRankData
 * rows with player level, hero lineup, points, combat power, rank and stats.
 */
using System.Collections.Generic;
using BestHTTP;

public class ReqGetIntegralData : ReqWebBase {

	public override void HttpRequest() {
        this.WebMsgType = WEB_MSG_TYPE.REQ_GET_INTEGRAL_DATA;
        this.MustWebServer = true;
		base.HttpRequest ();
	}
}

public class RecGetIntegralData : RecWebBase {
	public List<IntegralRankData> ranklist;
}

public class IntegralRankData{
	public int uid;
	public int lv; //等级
	public string chars; //英雄组合情况
	public int point;
	public int cp;
	public string name; //名字
	public int rank; //排名
	public int attack; //攻击力
	public int defence; //防御力
	public int health; //体力
}
