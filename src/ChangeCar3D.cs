/*
 * Shows the looked-at car as a 3D model under carOject and lets swipes step through the catalogue.
 * A swipe goes through MovePreCar or MoveNextCar, which ask CarDataManager for the neighbouring
 * car, store it as the looked-at car and rebuild the model through SetCarObject. tempCarObject
 * holds the one live model, while nowCar, nextCar and preCar are static and shared by every
 * instance. SetNowCarRight and SetNowCarLeft drive tween slides gated by flag.
 */
using UnityEngine;

public class ChangeCar3D : MonoBehaviour {
	/// <summary>
	/// Points at the most recently enabled component and is cleared on disable, so callers must
	/// check it for null.
	/// </summary>
	public static ChangeCar3D instance;
	public GameObject carOject;
	private static GameObject nowCar,nextCar,preCar;
	private GameObject tempCarObject;
	/// <summary>
	/// A value of 0 means no slide is running. The slide methods set it to 1 and do nothing while
	/// it stays 1.
	/// </summary>
	[HideInInspector]
	public int flag = 0;
	

	void Awake(){
		instance = this;
	}

	// Use this for initialization
	void Start ()
	{
		InitCar();
	}

    void OnEnable()
    {
        instance = this;
    }

    void OnDisable()
    {
        instance = null;
    }
	
	public void SetNowCar(CarItem car)
	{
		for (int i=0;i<nowCar.transform.childCount;i++)
		{
			Destroy(nowCar.transform.GetChild(i).gameObject);
		}
		GameObject carPrefab = Resources.Load<GameObject>(car.resPath);
		tempCarObject = xlNGUITools.AddChild(nowCar,carPrefab);
	}
	
	/// <summary>
	/// Slides the current holder from x 0 to 20 and brings the new model in on nextCar from -20 to
	/// 0. The handler is removed from the outgoing tween and attached to the incoming one, so
	/// changeNowCar runs once, when the new car arrives.
	/// </summary>
	public bool SetNowCarRight(CarItem car)
	{
		bool canScroll = false;
		if(flag == 0)
		{
			flag=1;
			TweenPosition t = nowCar.GetComponent<TweenPosition>();
			t.from = new Vector3(0f, 0f, 0f);
			t.to = new Vector3(20f, 0f, 0f);
			t.ResetToBeginning();
			EventDelegate ed = new EventDelegate(this,"changeNowCar");
			t.RemoveOnFinished(ed);
			t.PlayForward();
			
			GameObject carPrefab = Resources.Load<GameObject>(car.resPath);
			
			NGUITools.AddChild(nextCar,carPrefab);
			
			TweenPosition t2 = nextCar.GetComponent<TweenPosition>();
			t2.from = new Vector3(-20f, 0f, 0f);
			t2.to = new Vector3(0f, 0f, 0f);
			t2.ResetToBeginning();
			t2.SetOnFinished(ed);
			t2.PlayForward();
			canScroll = true;
		}
		return canScroll;
	}
	
	
	/// <summary>
	/// Runs the same slide in the opposite direction: out to -20, in from 20.
	/// </summary>
	public bool SetNowCarLeft(CarItem car)
	{
		bool canScroll = false;
		if(flag == 0)
		{
			flag=1;
			TweenPosition t = nowCar.GetComponent<TweenPosition>();
			t.from = new Vector3(0f, 0f, 0f);
			t.to = new Vector3(-20f, 0f, 0f);
			t.ResetToBeginning();
			EventDelegate ed = new EventDelegate(this,"changeNowCar");
			t.RemoveOnFinished(ed);
			t.PlayForward();

			GameObject carPrefab = Resources.Load<GameObject>(car.resPath);

			NGUITools.AddChild(nextCar,carPrefab);

			TweenPosition t2 = nextCar.GetComponent<TweenPosition>();
			t2.from = new Vector3(20f, 0f, 0f);
			t2.to = new Vector3(0f, 0f, 0f);
			t2.ResetToBeginning();
			t2.SetOnFinished(ed);
			t2.PlayForward();
			canScroll = true;
		}
		return canScroll;
	}
	/// <summary>
	/// A right swipe shows the previous car and a left swipe the next.
	/// </summary>
	void OnSwipe(SwipeGesture gesture)
	{
		if(gesture.Direction == FingerGestures.SwipeDirection.Right)
		{
			MovePreCar();
		}
		if(gesture.Direction == FingerGestures.SwipeDirection.Left)
		{
			MoveNextCar();
		}
	}
	/// <summary>
	/// Destroys the GameObject of every component found on carOject and its children, carOject's
	/// own components included.
	/// </summary>
	private void DestoryCarChildren()
	{
		Component[] c = carOject.GetComponentsInChildren<Component>();
		foreach (Component t in c) 
		{
			Destroy(t.gameObject);
		}
	}
	
	public void MovePreCar()
	{
		CarItem ci = CarDataManager.GetLookPreCarItem();
		if(ci == null)
		{
			return;
		}
		CarDataManager.SetLookCar(ci);
		SetCarObject(ci);
	}

	public void MoveNextCar()
	{
		CarItem ci = CarDataManager.GetLookNextCarItem();
		if(ci == null)
		{
			return;
		}
		CarDataManager.SetLookCar(ci);
		SetCarObject(ci);
	}
	
	public void MoveNowCar()
	{
		SetCarObject(DataManager.GetLookCarItem());
	}
	
	/// <summary>
	/// Redraws only when the used car differs from the looked-at one. The looked-at car id in user
	/// data stays unchanged.
	/// </summary>
	public void SetUseCar()
	{
		if(DataManager.GetUseCarItem().id != DataManager.GetLookCarItem().id)
		{
			SetCarObject(DataManager.GetUseCarItem());
		}
	}

	/// <summary>
	/// nowCar is the holder of the shown car, not the prefab asset. tempCarObject is the only
	/// live instance, and destroying it first keeps exactly one car on screen.
	/// </summary>
	public void SetCarObject(CarItem carItem)
	{
		Destroy(tempCarObject);
		nowCar = carOject;
		tempCarObject = NGUITools.AddChild(carOject,Resources.Load<GameObject>(carItem.resPath));
		// Turns the new model -150 degrees about Y, the same pose InitCar gives.
		tempCarObject.transform.Rotate(new Vector3(0f,-150f,0f));
	}
	
	private void AddCarRotationAnim()
	{
		// Turns the model one full turn about Y every 15 seconds, looping.
		TweenRotation tr = UITweener.Begin<TweenRotation>(tempCarObject,15f);
		tr.from = Vector3.zero;
		tr.to = new Vector3(0,360,0);
		tr.style = UITweener.Style.Loop;
		tr.PlayForward();
	}
	
	private void InitCar()
	{
		// Called from Start, so the looked-at car in user data must resolve before the first
		// frame.
		nowCar = carOject;
		tempCarObject = xlNGUITools.AddChild(carOject,Resources.Load<GameObject>(DataManager.GetLookCarItem().resPath));
		tempCarObject.transform.Rotate(new Vector3(0f,-150f,0f));
	}
}
