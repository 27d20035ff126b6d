/*
 * A search dialog: confirm sends the label's text to GuildManager.GetGuildInfo and hides the view,
 * and close only hides it. An empty label sends nothing and leaves the view open.
 */
using UnityEngine;

public class GuildSearchView : MonoBehaviour {

	private GameObject _startSearchButton;
	private GameObject _closeButton;
	private UILabel _searchLabel;

	private void OnEnable ()
	{
		// Lookups re-run on each enable; the handlers are replaced, not added.
		InitComponet ();
	}
	
	private void InitComponet ()
	{
		_startSearchButton = transform.FindChild ("btnConfirm").gameObject;
		_searchLabel = transform.FindChild ("lbSearchContent").GetComponent<UILabel> ();
		_closeButton = transform.FindChild ("btnClose").gameObject;

		UIEventListener.Get (_startSearchButton).onClick = HandlerSearchClick;
		UIEventListener.Get (_closeButton).onClick = HandlerCloseClick;
	}

	private void HandlerCloseClick (GameObject go)
	{
		CloseView();
	}

	private void HandlerSearchClick (GameObject go)
	{
		string searchText = _searchLabel.text;

		if (searchText != null && searchText.Length > 0) {
			Fentedor.Guild.GuildManager.GetInstance ().GetGuildInfo (searchText);
			CloseView();
		}
	}

	private void CloseView(){
		gameObject.SetActive (false);
	}
}
