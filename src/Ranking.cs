/*
 * Shows a ranking panel by instantiating a GoEraserRanking prefab under this object, at most one
 * at a time, and replaces it when today's or yesterday's ranking is chosen. updateInterval is a
 * cooldown counted down each frame; every click handler is ignored while it is above zero, and
 * Show sets it to 0.8 seconds. showOkFlg blocks repeated Show calls until HideInvoke resets it,
 * 0.3 seconds after Hide.
 */
using UnityEngine;

// Rankingの表示とボタン処理
public class Ranking : MonoBehaviour {
	
	[SerializeField, Header("ランキングダイアログ")]
	private GoEraserRanking goEraserRanking;

	private GoEraserRanking instanceGoEraserRanking = null;
	
	private bool showOkFlg = true;

	private float updateInterval = 1.0f;

	// Use this for initialization
	void Start () {
	}
	
	// Update is called once per frame
	void Update () {
		if(updateInterval > 0.0f){
			updateInterval -= Time.deltaTime;
		}else{
			updateInterval = 0.0f;
		}
	}

	void CreateRanking( bool _today ){
		if(instanceGoEraserRanking == null){
			instanceGoEraserRanking = (GoEraserRanking)Instantiate(goEraserRanking);
			instanceGoEraserRanking.transform.parent = transform;
			instanceGoEraserRanking.transform.localPosition = Vector3.zero;
			instanceGoEraserRanking.ranking = this.GetComponent<Ranking>();
			instanceGoEraserRanking.today = _today;
		}
	}

	void DeleteRanking(){
		if(instanceGoEraserRanking != null){
			Destroy(instanceGoEraserRanking.gameObject);
			instanceGoEraserRanking = null;
		}
	}

	// デイリーランキング
	public void ClickToDayDaily(){
		if(updateInterval > 0.0f)
			return;

		// Deleting first is what lets CreateRanking build a fresh panel, because it does nothing
		// while one exists.
		DeleteRanking();
		CreateRanking(true);
	}

	public void ClickYesterdayDaily(){
		if(updateInterval > 0.0f)
			return;

		DeleteRanking();
		CreateRanking(false);
	}

	public void ClickClose(){
		if(updateInterval > 0.0f)
			return;

		DeleteRanking();
		Hide ();
	}

	public void Show(float time=0){
		if(showOkFlg == false)
			return;

		CreateRanking(true);
		
		showOkFlg = false;
		updateInterval = 0.8f;

		Invoke("ShowInvoke", time);
	}

	public void ShowInvoke(){
		Invoke("DeleteOk", 0.2f);
	}

	public void Hide(){
		Invoke("HideInvoke", 0.3f);
	}

	public void HideInvoke(){
		showOkFlg = true;
	}
}
