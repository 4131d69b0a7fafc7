/*
 * Drives the player through a one-tap endless ride: FixedUpdate slides the object toward the
 * snowmover target, Update turns taps into at most two jumps between landings, and collisions
 * reset the jumps, end the run or extend the track. The terrain is built piece by piece: Start
 * places one random pattern near the object named firstgen, and each changeline trigger the player
 * enters spawns the next pattern ahead of it. The dead flag is set on the first deadline or stone
 * hit. It freezes movement and taps, shows the dead panel, updates the best coin count in
 * PlayerPrefs and queues the interstitial prepared in Start.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;


public class snowman : MonoBehaviour
{
    public float speed = 7.0f;
    public float JumpSpeed = 600.0f;
    public Transform snowmover;
    private int jumpcounter;
	public AudioClip jumpsound;
	public AudioClip gameover;
	private bool dead;
	public GameObject fullflipguy;
	private bool started;
	public GameObject[] terrainpatterns;
	public GameObject deadpanel;
	public GameObject collectedcoins;
	public GameObject bestcollectedcoins;
	public GameObject coinstext;
	
	
	
	
	
	// Use this for initialization
	void Start ()
	{
		// Prepares the interstitial that showad later displays after a death.
		EasyGoogleMobileAds.GetInterstitialManager().PrepareInterstitial("ca-app-pub-XXXXXXXXXXXXXXXX/XXXXXXXXXX");
		
		StartCoroutine(startdelay());
		// Resets the stored coin count to 0 at the start of each run.
		PlayerPrefs.SetInt("coincount", 0);
		// Integer Random.Range excludes the upper bound, so pattern is 0 to 5 and terrainpatterns needs
		// at least six entries. Patterns n and n+3 share the same placement offset.
		int pattern = Random.Range(0, 6);
		if (pattern == 0 || pattern == 3)
		{
			// Placement is relative to the object named firstgen, which must exist in the scene,
			// or Find returns null and this line throws. Pattern 0 or 3 goes 4 units below it, so
			// firstgen at (0, 0) gives (0, -4).
			Instantiate(terrainpatterns[pattern], new Vector3(GameObject.Find("firstgen").transform.position.x, GameObject.Find("firstgen").transform.position.y - 4, GameObject.Find("firstgen").transform.position.z), Quaternion.identity);
		}
		else if (pattern == 1 || pattern == 4)
		{
			Instantiate(terrainpatterns[pattern], new Vector3(GameObject.Find("firstgen").transform.position.x, GameObject.Find("firstgen").transform.position.y + 14, GameObject.Find("firstgen").transform.position.z), Quaternion.identity);
		}
		else if (pattern == 2 || pattern == 5)
		{
			// Patterns 2 and 5 also shift one unit left, so firstgen at (0, 0) gives (-1, 26).
			Instantiate(terrainpatterns[pattern], new Vector3(GameObject.Find("firstgen").transform.position.x - 1, GameObject.Find("firstgen").transform.position.y + 26, GameObject.Find("firstgen").transform.position.z), Quaternion.identity);
		}
	}
	
	void FixedUpdate ()
	{
		// Inside FixedUpdate, Time.deltaTime returns the fixed timestep, so speed 7 with the
		// default 0.02 s step moves at most 0.14 units per physics step. MoveTowards never
		// overshoots snowmover.
		float step = speed * Time.deltaTime;
		if (!dead){ transform.position = Vector3.MoveTowards(transform.position, snowmover.position, step);}
		
	}
	void Update()
	{
		if(Input.GetKeyDown(KeyCode.Escape))
		{
			// Escape returns to the Intro scene at any time, dead or alive.
			Application.LoadLevel("Intro");
		}
		
		if(Input.GetMouseButtonDown(0) && !dead)
		{
			// jumpcounter is 0 after a landing. The first tap makes it 1 and the second makes it
			// 2, which the block below raises to 3. Any further tap fails this test until a ground
			// contact resets the counter to 0.
			if (jumpcounter < 2)
			{
				AudioSource aud=GetComponent<AudioSource>();
				aud.clip = jumpsound;
				aud.Play();
				print("dd");
				gameObject.GetComponent<Animator>().SetBool("jump", true);
				jumpcounter++;
				
				// Random.Range with equal bounds returns 1000, so each jump adds the same upward
				// force to the Rigidbody2D.
				gameObject.GetComponent<Rigidbody2D>().AddForce(new Vector3(0,1,0) * Random.Range(1000f, 1000f));
 
    
			}

		}
		
		// The second jump swaps the separate body sprites for fullflipguy. afterdoublejump swaps
		// them back after 0.5s. The counter then goes on to 3, so the swap runs once a double jump.
		if (jumpcounter == 2)
		{
			GameObject.Find("snowboarder/head").GetComponent<SpriteRenderer>().enabled = false ;
			GameObject.Find("snowboarder/head/snowball").GetComponent<SpriteRenderer>().enabled = false;
			GameObject.Find("snowboarder/body").GetComponent<SpriteRenderer>().enabled = false;
			GameObject.Find("snowboarder/upperlegs").GetComponent<SpriteRenderer>().enabled = false;
			GameObject.Find("snowboarder/leftleg").GetComponent<SpriteRenderer>().enabled = false;
			GameObject.Find("snowboarder/rightleg").GetComponent<SpriteRenderer>().enabled = false;
			GameObject.Find("snowboarder/snowboard").GetComponent<SpriteRenderer>().enabled = false;
			GameObject.Find("snowboarder/body/rightarm").GetComponent<SpriteRenderer>().enabled = false;
			GameObject.Find("snowboarder/body/leftarm").GetComponent<SpriteRenderer>().enabled = false;
			fullflipguy.SetActive(true);
			StartCoroutine(afterdoublejump());
			jumpcounter++;
			
			
		}
	}
	
	IEnumerator afterdoublejump()
	{
		// If the player lands within the 0.5 s, OnCollisionEnter2D has already restored these
		// sprites, and this just sets them to the same state again.
		yield return new WaitForSeconds(0.5f);
		GameObject.Find("snowboarder/head").GetComponent<SpriteRenderer>().enabled = true;
		GameObject.Find("snowboarder/head/snowball").GetComponent<SpriteRenderer>().enabled = true;
		GameObject.Find("snowboarder/body").GetComponent<SpriteRenderer>().enabled = true;
		GameObject.Find("snowboarder/upperlegs").GetComponent<SpriteRenderer>().enabled = true;
		GameObject.Find("snowboarder/leftleg").GetComponent<SpriteRenderer>().enabled = true;
		GameObject.Find("snowboarder/rightleg").GetComponent<SpriteRenderer>().enabled = true;
		GameObject.Find("snowboarder/snowboard").GetComponent<SpriteRenderer>().enabled = true;
		GameObject.Find("snowboarder/body/rightarm").GetComponent<SpriteRenderer>().enabled = true;
		GameObject.Find("snowboarder/body/leftarm").GetComponent<SpriteRenderer>().enabled = true;
		fullflipguy.SetActive(false);
	
	
		
	}
	
	IEnumerator startdelay()
	{
		
		
		yield return new WaitForSeconds(1.5f);
		started = true;

	}

	
	IEnumerator waitme()
	{
		yield return new WaitForSeconds(.7f);
	
	}
	
	IEnumerator waitmelong()
	{
		yield return new WaitForSeconds(2.5f);
	
	}
	//IMPORTANT COLLISIONS

	void OnCollisionEnter2D(Collision2D coll)
	{
		if(coll.gameObject.tag == "ground")
		{
			print("GROUNDDDDDDDDDDDDDDDDDDDDDDED");
			// A ground contact ends the jump sequence. Resetting to 0 allows two jumps again, and
			// the sprites and Animator return to the grounded look even if afterdoublejump has not
			// fired yet.
			jumpcounter = 0;
			GameObject.Find("snowboarder/head").GetComponent<SpriteRenderer>().enabled = true;
			GameObject.Find("snowboarder/head/snowball").GetComponent<SpriteRenderer>().enabled = true;
			GameObject.Find("snowboarder/body").GetComponent<SpriteRenderer>().enabled = true;
			GameObject.Find("snowboarder/upperlegs").GetComponent<SpriteRenderer>().enabled = true;
			GameObject.Find("snowboarder/leftleg").GetComponent<SpriteRenderer>().enabled = true;
			GameObject.Find("snowboarder/rightleg").GetComponent<SpriteRenderer>().enabled = true;
			GameObject.Find("snowboarder/snowboard").GetComponent<SpriteRenderer>().enabled = true;
			GameObject.Find("snowboarder/body/rightarm").GetComponent<SpriteRenderer>().enabled = true;
			GameObject.Find("snowboarder/body/leftarm").GetComponent<SpriteRenderer>().enabled = true;
			fullflipguy.SetActive(false);
			gameObject.GetComponent<Animator>().SetBool("jump", false);
		}
		
		
		
		// The !dead guard makes the death sequence run only once. Setting dead also stops
		// FixedUpdate's movement and Update's tap handling.
		if((coll.gameObject.tag == "deadline" || coll.gameObject.tag == "stone") && !dead)
		{
			dead = true;
			deadpanel.SetActive(true);
			
			collectedcoins.GetComponent<TextMesh>().text = "Now: " + coinstext.GetComponent<TextMesh>().text;
			AudioSource aud=GetComponent<AudioSource>();
			aud.pitch = 1;
			aud.clip = gameover;
			GameObject.Find("Main Camera").GetComponent<AudioSource>().Stop();
			aud.Play();
			
			
			// coinstext must hold a plain integer for int.Parse. PlayerPrefs.GetInt returns 0 when
			// best was never saved, so the first run with any coins stores its count. For example,
			// a best of 12 and a text of 15 store 15, while a text of 15 against a best of 20
			// leaves 20.
			if(PlayerPrefs.GetInt("best") < int.Parse(coinstext.GetComponent<TextMesh>().text))
			{
				PlayerPrefs.SetInt("best", int.Parse(coinstext.GetComponent<TextMesh>().text));
				
			}
			
			bestcollectedcoins.GetComponent<TextMesh>().text = "Best: " + PlayerPrefs.GetInt("best");
			
			// showad waits 0.6 s after the death sequence and then shows the interstitial prepared
			// in Start.
			StartCoroutine(showad());
		}
	}
	
	IEnumerator showad()
	{
		yield return new WaitForSeconds(.6f);
		EasyGoogleMobileAds.GetInterstitialManager().ShowInterstitial();
	}
	
	
	
	void OnTriggerEnter2D( Collider2D other )
	{
			
			if (other.gameObject.tag == "changeline")
			{
				
				print("lineeee");
				
				// Each "changeline" trigger spawns the next piece ahead of itself. With the
				// trigger at (100, 10) and pattern = 1, the piece lands at (135, 24).
				int pattern = Random.Range(0, 6);
				if (pattern == 0 || pattern == 3)
				{
					// Here pattern 0 or 3 sits 5 units below the trigger, one unit lower than the
					// offset of 4 used for the first piece in Start.
					Instantiate(terrainpatterns[pattern], new Vector3(other.gameObject.transform.position.x + 35, other.gameObject.transform.position.y - 5, other.gameObject.transform.position.z), Quaternion.identity);
				}
				else if (pattern == 1 || pattern == 4)
				{
					Instantiate(terrainpatterns[pattern], new Vector3(other.gameObject.transform.position.x + 35, other.gameObject.transform.position.y + 14, other.gameObject.transform.position.z), Quaternion.identity);
				}
				else if (pattern == 2 || pattern == 5)
				{
					// Patterns 2 and 5 go 32 units ahead rather than 35, so a trigger at (100, 10)
					// puts them at (132, 36).
					Instantiate(terrainpatterns[pattern], new Vector3(other.gameObject.transform.position.x + 32, other.gameObject.transform.position.y + 26, other.gameObject.transform.position.z), Quaternion.identity);
				}
			}
	
	}
	
}
