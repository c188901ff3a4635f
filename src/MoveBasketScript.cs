/*
 * Moves the basket to follow touches and switches the basket between a normal and a burning look.
 * A touch that begins on an area not covered by UI starts a round through StartGame. While the
 * round runs, each touch that begins or moves is raycast into the scene and the basket is placed
 * at the hit point plus an offset. StopGame resets the balls and blocks input for half a second,
 * until LateRepos puts the basket back at the position saved in Awake.
 */
using UnityEngine;

public class MoveBasketScript : MonoBehaviour 
{
	public Transform basketTrans;
	public Vector3 offset;
	int savTouch;
	public float speed = 1;
	Vector3 newPos;
	
	bool newClick;

	bool gameStarted;
	
	public Material basketMaterial;
	public Material netMaterial;
	public Material backgroundMaterial;
	public Material torusMaterial;
	public Material torusGOLD;
	public MeshRenderer torusMesh;
	
	public Texture normalBall;
	public Texture burningBall;
	public Texture normalNet;
	public Texture burningNet;
	
	public ParticleSystem particlesShiny;

	public Texture normalBasket;
	public Texture burningBasket;
	
	Vector3 savPos;
	public Animator canvasAnim;
	
	bool firstTime;

	public Color newColor;

	public BallScript[] allBalls;

	public GameObject noAds;

	/// <summary>
	/// While false, Update ignores all input; StopGame clears it and LateRepos sets it again.
	/// </summary>
	bool protectRestart = true;
	bool bannerShow;

	public ParticleSystem particlesSystem;

	public BallManagerScript ballManager;

	private float startTime = 0;

    void Awake()
	{
		Application.targetFrameRate = 60;
		// Kept so LateRepos can return the basket here after each round.
		savPos = basketTrans.position;
		NormalBasket();

	}
	// Use this for initialization
	void Start () 
	{
	}
	
	public void StopGame()
	{
		protectRestart = false;
		gameStarted = false;
		firstTime = false;
		ballManager.Reset();
		// The 0.5 s delay also blocks touches during that time, so the tap that ended a round
		// cannot start a new one at once.
		Invoke("LateRepos",0.5f);
		startTime = Time.realtimeSinceStartup;
	}

	void LateRepos()
	{
		basketTrans.position = savPos;
		protectRestart = true;
	}

	public void ContinueGame()
	{
		Debug.LogError("--MoveBasketScript_ContinueGame--");
		gameStarted = true;
		newClick = true;
		speed = 8;
		// firstTime limits the ball start to once per round; StopGame clears it. This path plays a
		// different panel animation and also adapts the level.
		if (!firstTime)
		{
			Debug.LogError("--MoveBasketScript_ContinueGame2--");
			firstTime = true;
			canvasAnim.Play("idlePanel");
			ballManager.StartBall(false);
			ballManager.AdaptLevel();
		}
	}

	public void StartGame(bool stars)
	{
		gameStarted = true;
		newClick = true;
		speed = 8;
		if (!firstTime)
		{
			firstTime = true;
			
			canvasAnim.Play("tweenIdle");
			noAds.SetActive(false);
			ballManager.StartBall(stars);
			// bannerShow is only ever set to true here and is not read anywhere else in this code.
			if(!bannerShow)
			{
				bannerShow = true;
			}
		}
		startTime = Time.realtimeSinceStartup;
    }

    public void StartGameStars()
    {
        StartGame(true);
    }
	// Update is called once per frame
	void Update () 
	{
		if(!protectRestart)
		{
			return;
		}
		if(Input.touchCount > 0)
		{
			Touch firstTouch = Input.GetTouch(0);
			if(firstTouch.phase == TouchPhase.Began)
			{
				// A touch on a UI element starts nothing, so buttons stay usable; this check runs
				// even before a round starts.
				if(!UnityEngine.EventSystems.EventSystem.current.IsPointerOverGameObject(Input.GetTouch(0).fingerId))
				{
					StartGame(false);
				}
			}
		}
		if(!gameStarted)
		{
			return;
		}
		
		if(Input.GetButton("Fire1"))
		{
			
			// Every touch is handled in index order, so when several touches move in the same
			// frame, the last one sets the basket's position.
			for (int i = 0; i < Input.touchCount; ++i) 
			{
				if( Input.touchCount > 0) 
				{
					Touch touch = Input.GetTouch(i);
					
					if(touch.phase ==  TouchPhase.Began) 
					{
						savTouch = i;
						RaycastHit hit;
						Ray ray = Camera.main.ScreenPointToRay(Input.GetTouch(i).position);
						// Layer mask 256 means only colliders on layer 8 are hit, within 200
						// units; a touch that hits nothing leaves the basket where it is.
						if (Physics.Raycast(ray, out hit, 200f,256))
						{
							newPos = hit.point +offset ;
							basketTrans.position =  newPos ;	
						}
					}
				}
				
				if( Input.touchCount > 0) 
				{
					Touch touch = Input.GetTouch(i);
					
					if(touch.phase ==  TouchPhase.Moved) 
					{
						RaycastHit hit;
						Ray ray = Camera.main.ScreenPointToRay(Input.GetTouch(i).position);
						if (Physics.Raycast(ray, out hit, 200f,256))
						{
							newPos = hit.point + offset;
							basketTrans.position =  newPos ;	
						}
						
					}
				}
			}
		}
	}
	
	/// <summary>
	/// Reverses BurnBasket: normal net texture, white background, normal torus material, shine
	/// particles stopped and fire stopped on every ball.
	/// </summary>
	public void NormalBasket()
	{
		netMaterial.mainTexture = normalNet;
		
		backgroundMaterial.color = Color.white;
		
		torusMesh.material = torusMaterial;
		
		if(particlesShiny.isPlaying)
		{
			particlesShiny.Stop();
		}
		for(int i = 0;i<allBalls.Length;i++)
		{
			allBalls[i].StopFire();
		}
	}
	
	public void BurnBasket()
	{
		netMaterial.mainTexture = burningNet;
		
		backgroundMaterial.color = newColor;
		
		torusMesh.material = torusGOLD;
		
		if(!particlesShiny.isPlaying)
		{
			particlesShiny.Play();
		}

		// particlesSystem is started here, and NormalBasket does not stop it.
		particlesSystem.Play();
		
		for(int i = 0;i<allBalls.Length;i++)
		{
			allBalls[i].PlayFire();
		}
	}
	
}
