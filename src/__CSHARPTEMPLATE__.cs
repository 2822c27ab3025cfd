using UnityEngine;

/// <summary>
/// Blank skeleton of Unity message methods and placeholder functions; none does anything.
/// </summary>
public class __CSHARPTEMPLATE__ : MonoBehaviour
{
    // Use this for initialization
    void Awake()
    {
		
	}

	// Use this for initialization
	void Start()
    {
		
	}
	
	// Update is called once per frame
	void Update()
    {
		
	}

	void func1()
	{

	}

	void func2()
	{

	}

	void func3()
	{

	}

	void func4()
	{

	}

	void func5()
	{

	}
}
