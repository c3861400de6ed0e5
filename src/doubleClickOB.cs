/*
 * Detects a double click on this object's collider and passes Id to ThreeDManager.Click_Items.
 */
using UnityEngine;

public class doubleClickOB : MonoBehaviour
{
	private bool firstClick; 
	private float firstClickTime;
    public int Id;
    public bool Dou = false;
	public int douCont;
    public float doubeClickDelay = 0.4f;
	void Start () {
	
	}
	
	void OnMouseUp()
	{

	
		// A second release counts only if Update has not cleared firstClick, which it does once
		// doubeClickDelay passes. With the 0.4 s default, releases 0.5 s apart start a new pair
		// instead.
		if(!firstClick) 

		{
			firstClick = true;  
			firstClickTime = Time.time; 
		}   //记录第一次点击的时间，并且表示第一次点击按钮 
		else
		{
			
			if(firstClick)
			{
				Dou = true;
				douCont += 1;
				firstClick = false;
				ThreeDManager.Self.Click_Items(Id);
			}
		} 
	}

	void Update() 

	{
		//如果手离开鼠标点击则恢复正常 
		if (Input.GetMouseButtonDown(0)) 
		{ 
			// Dou stays true only until the next left-button press.
			Dou = false;
		} 

		//如果第一次点击后，如果用户在设定的时间范围内没有完成双击，则停止双击计时 
		if (Time.time - firstClickTime > doubeClickDelay) 
		{ 
			firstClick = false; 
		}  
	}  
}
