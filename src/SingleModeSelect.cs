/*
 * Slides a dialog along X when the object is enabled and slides it back when the return button is
 * clicked, then deactivates the object. OnEnable resets the dialog to the start anchor and hands
 * StateInButtonInit to SetState; that state starts the slide-in and then passes null. The return
 * button sets StateOutButtonInit and StateOutButton, and the latter hides the object once
 * mStateTime reaches the move time.
 */
using UnityEngine;


public class SingleModeSelect : StateBaseClass {
	private const float	BUTTON_MOVE_TIME	=	0.5f;//ボタン移動時間

	//ダイアログ
	public GameObject mDialogObject;
	public Transform  mInitDialogPosAnchor;  //演出前の展開位置
	public Transform  mMoveDialogPosAnchor;  //演出終了後位置

	void OnEnable(){
		
		
		//座標の初期化
		mDialogObject.transform.localPosition = mInitDialogPosAnchor.localPosition;

		SetState( StateInButtonInit, true );
	}
	void StateInButtonInit(){
		//	ランキングダイアログを動かす
		iTween.MoveTo( mDialogObject, iTween.Hash( iTween.PARAM_LIST.X, mMoveDialogPosAnchor.position.x, iTween.PARAM_LIST.TIME, BUTTON_MOVE_TIME, iTween.PARAM_LIST.EASE_TYPE, iTween.EaseType.easeOutBack ) );


		SetState( null, true );
	}

	void StateOutButtonInit(){
		//randankingダイアログを動かす
		iTween.MoveTo( mDialogObject.gameObject, iTween.Hash( iTween.PARAM_LIST.X, mInitDialogPosAnchor.position.x, iTween.PARAM_LIST.TIME, BUTTON_MOVE_TIME, iTween.PARAM_LIST.EASE_TYPE, iTween.EaseType.easeInBack ) );
	}
	void StateOutButton(){
		// Waiting for BUTTON_MOVE_TIME, the same length as the slide-out tween, lets the slide
		// finish before the object is hidden.
		if( mStateTime >= BUTTON_MOVE_TIME ){
			//非表示にする
			gameObject.SetActive(false);
		}
	}
	public void ClickReturnButton(){
		SetState( StateOutButtonInit, StateOutButton, false );
	}
}
