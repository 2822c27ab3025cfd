/*
 * Plays a highlight sound when the pointer enters this UI element and a select sound when it
 * becomes selected, both at half volume through an AudioSource added in Awake. Both clips are
 * loaded from Resources by path.
 */
using UnityEngine;
using UnityEngine.EventSystems;

public class MenuSound : MonoBehaviour, ISelectHandler, IPointerEnterHandler
{
	AudioClip highlightClip;
	AudioClip selectedClip;
	AudioSource audio;
	void Start()
	{
	}

	void Awake()
	{
		audio = gameObject.AddComponent<AudioSource>();
		
		highlightClip = (AudioClip)Resources.Load("Sounds/sfx/menus/highlight", typeof(AudioClip));
		selectedClip = (AudioClip)Resources.Load("Sounds/sfx/menus/select", typeof(AudioClip));
	}

	public void OnPointerEnter(PointerEventData eventData)
	{
		audio.clip = highlightClip;
		audio.PlayOneShot(highlightClip, 0.5f);
	}

	public void OnSelect(BaseEventData eventData)
	{
		audio.clip = selectedClip;
		audio.PlayOneShot(selectedClip, 0.5f);
	}

	void Update()
	{

	}
}
