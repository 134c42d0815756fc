/*
 * Shows a one-message popup. Awake stores the single instance and caches the label and both
 * buttons; callers set text with SetTipsLabel, then activate TipsViewGameObject. Either button
 * clears the text and hides the panel, so the next message never starts with stale text.
 */
using UnityEngine;

namespace Assets.Scripts.View 
{
	public class TipsView : MonoBehaviour 
	{
		/// <summary>
		/// Set in Awake; Instance is null until this component has awoken.
		/// </summary>
		private static TipsView _instance;

		//填写号了，下面是关于提示的界面相关-------------
		private GameObject _tipsView;

		private UIButton _closeButton;
		private UIButton _comfirmButton;

		private UILabel _tipsLabel;
				
		//Accessors-----------------
		public GameObject TipsViewGameObject { get { return _tipsView; } set { _tipsView = value; } }
		
		private void Awake()
		{
			_instance = this;
			Init();
		}
		
		public static TipsView Instance
		{
			get { return _instance; }
		}
		
		private void Init()
		{
			InitView();
			InitClick();
		}	

		private void InitView()
		{
			_tipsView = gameObject;
			_closeButton = transform.FindChild ("closeButton").gameObject.GetComponent<UIButton> ();
			_comfirmButton = transform.FindChild ("comfirmButton").gameObject.GetComponent<UIButton> ();
			_tipsLabel = transform.FindChild ("tipsLabel").gameObject.GetComponent<UILabel> ();
		}

		private void InitClick()
		{
			UIEventListener.Get(_closeButton.gameObject).onClick = onCloseClick;
			UIEventListener.Get(_comfirmButton.gameObject).onClick = onCloseClick;
		}

		private void onCloseClick(GameObject go)
		{
			_tipsLabel.text = string.Empty;
			_tipsView.SetActive (false);
		}

		public void SetTipsLabel(string tips)
		{
			// Only sets the text; callers activate TipsViewGameObject themselves.
			_tipsLabel.text = tips;
		}
	}
}
