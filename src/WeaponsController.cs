/*
 * HUD panel that shows the current weapon's name and tint. Awake looks up the weapon image and
 * text by child path, so those children must exist under this object before Start runs. Start
 * applies the serialized colour and upper-cased name after the HUDBase setup. UpdateWeapon is the
 * public entry point for a weapon change and sets the text.
 */
using UnityEngine;
using UnityEngine.UI;

public class WeaponsController : HUDBase {
	
	[Header("WEAPONS")]
	[SerializeField]
	private GameObject currentWeapon_obj;
	private Image currentWeapon_image;
	private Text currentWeapon_text;
	[SerializeField]
	private string currentWeapon_name;
	[SerializeField]
	private Color currentWeapon_imageColor;
	[SerializeField]
	private Sprite[] weaponIcons;
	
	[Header("UI SPECIFIC")]
	[SerializeField]
	private Image border;
	
	[Header("ANIMATIONS")]
	[SerializeField]
	private UIAnimationBase InitializeAnimation;
	[SerializeField]
	private UIAnimationBase SwitchWeaponAnimation;		
	
	void Awake() {
		// The inspector value of currentWeapon_obj is replaced here by the child found at this
		// path.
		currentWeapon_obj = transform.Find("Background/PrimaryWeapon").gameObject;
		currentWeapon_image = currentWeapon_obj.GetComponent<Image>();
		currentWeapon_text = transform.Find("PrimaryWeaponText").GetComponent<Text>();
	}
	
	protected override void Start() {
		base.Start ();
		
		currentWeapon_image.color = currentWeapon_imageColor;
		// Names are always shown in upper case, both here and in UpdateWeaponText.
		currentWeapon_text.text = currentWeapon_name.ToUpper();
	}
	
	public void UpdateWeapon(string _currentWeaponName) {
		UpdateWeaponText(_currentWeaponName);		
		UpdateWeaponIcon(_currentWeaponName);		
	}
	
	void UpdateWeaponText(string _currentWeaponName) {
	
		currentWeapon_text.text = _currentWeaponName.ToUpper();
	
	}
	void UpdateWeaponIcon(string _currentWeaponName) {
	
		switch (_currentWeaponName) {
			case "Projectile Beam":
				break;
			
		}
	
	}
	
	void Animate_Initialize() {
		Debug.Log ("Animate_Initialize");
	}
	
	void Animate_WeaponSwitch() {
		Debug.Log ("Animate_WeaponSwitch");
	}
	
	
}
