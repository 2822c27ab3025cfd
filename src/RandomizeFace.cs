using UnityEngine;

public class RandomizeFace : MonoBehaviour 
{

    public SpriteRenderer SpriteRender;
    public Sprite[] Faces;
	// Use this for initialization
	void Start () 
    {
        if ( Faces.Length > 1 )
        {
            // Integer Random.Range excludes the maximum, so every index stays in bounds.
            SpriteRender.sprite = Faces[Random.Range( 0, Faces.Length )];
        }
        else if ( Faces.Length > 0 )
        {
            SpriteRender.sprite = Faces[0];
        }
	}
	
	// Update is called once per frame
	void Update () 
    {
	
	}
}
