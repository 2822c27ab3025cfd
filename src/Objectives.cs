/*
 * Shows one instruction step at a time by setting an image sprite and a text from two parallel
 * arrays.
 */
using UnityEngine;
using UnityEngine.UI;

public class Objectives : MonoBehaviour {

    [SerializeField]
    private GameObject ObjectivesGroup;

    [SerializeField, Header("INSTRUCTION IMAGES")]
    private Image ObjectivesImage;
    [SerializeField]
    private Sprite[] ObjectivesImageArray;

    [SerializeField, Header("TEXT INSTRUCTIONS")]
    private Text ObjectivesText;
    [SerializeField]
    private string[] ObjectivesStringArray;


    // Use this for initialization
    void Awake ()
    {
	
	}

    // Use this for initialization
    void Start ()
    {
	
	}

    /// <summary>
    /// Step N reads index N - 1 of both arrays, so each array needs at least four entries for
    /// ChangeToStep_4, and both must list the steps in the same order.
    /// </summary>
    public void ChangeToStep_1()
    {
        ObjectivesImage.sprite = ObjectivesImageArray[0];
        ObjectivesText.text = ObjectivesStringArray[0];
    }

    public void ChangeToStep_2()
    {
        ObjectivesImage.sprite = ObjectivesImageArray[1];
        ObjectivesText.text = ObjectivesStringArray[1];
    }

    public void ChangeToStep_3()
    {
        ObjectivesImage.sprite = ObjectivesImageArray[2];
        ObjectivesText.text = ObjectivesStringArray[2];
    }

    public void ChangeToStep_4()
    {
        ObjectivesImage.sprite = ObjectivesImageArray[3];
        ObjectivesText.text = ObjectivesStringArray[3];
    }
}
